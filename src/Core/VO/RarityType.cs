namespace Core.VO
{
    /// <summary>
    /// In order: views index their prefabs by the value.
    /// </summary>
    public enum RarityType
    {
        Normal,
        Common,
        Rare,
        SRare,
        SSRare,
    }
}
