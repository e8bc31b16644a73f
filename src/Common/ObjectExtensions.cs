/// <summary>
/// Compares a value with null by reference, since the operand is typed as object, and is callable
/// as an extension method.
/// </summary>
public static class ObjectExtensions
{
    public static bool IsNull(this object obj)
    {
        return obj == null;
    }
}
