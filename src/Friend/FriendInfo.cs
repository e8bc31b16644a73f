using System;
using Core.VO;

namespace Scenes.Friend
{
    /// <summary>
    /// Row data for the friend lists; a null action hides its button.
    /// </summary>
    public class FriendInfo
    {
        public FriendVO friendVO;
        public SceneAssets assets;
        public FriendInfoType infoType;
        public Action<FriendVO> onPanelTap;
        public Action<FriendVO> onAccept;
        public Action<FriendVO> onReject;
    }
}
