/*
 * Enumerates None, Development and Production, with None as the default zero value.
 */
namespace Core.VO
{
    public enum Environment
    {
        None,
        Development,
        Production,
    }
}
