using Core.VO;
using Scenes.Item;

namespace Core
{
    /// <summary>
    /// What the app keeps while it runs: the signed-in player and the remembered list filters.
    /// </summary>
    public class AppCore
    {
        public PlayerVO player { get; set; }

        public ItemListConditionInfo unitComposeItemListConditionInfo { get; set; }
    }
}
