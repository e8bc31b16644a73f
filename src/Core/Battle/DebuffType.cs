/*
 * Declares an enumeration with no members, so only its default zero value exists.
 */
namespace Core.Battle
{
    public enum DebuffType
    {
    }
}
