/*
 * Kinds of reward content; None is the default zero value.
 */
namespace Core.VO
{
    public enum RewardType
    {
        None,
        Unit,
        UnitPiece,
        Item,
    }
}
