namespace Scenes.Friend
{
    /// <summary>
    /// The friend lists: friends, requests sent and requests received.
    /// </summary>
    public enum FriendInfoType
    {
        FRIEND,
        APPLY,
        APPROVAL,
    }
}
