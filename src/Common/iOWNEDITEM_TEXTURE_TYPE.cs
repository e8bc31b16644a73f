/// <summary>
/// Texture slots of the shared avatar that clothing and hair styles are swapped into.
/// </summary>
public enum iOWNEDITEM_TEXTURE_TYPE
{
    BODY,
    HAIR,
}
