public static class StringExtensions
{
    /// <summary>
    /// The number the string holds, or 0 when it holds none.
    /// </summary>
    public static int ToInt(this string s)
    {
        int value;
        return int.TryParse(s, out value) ? value : 0;
    }
}
