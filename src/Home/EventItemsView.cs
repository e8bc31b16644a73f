/*
 * Drives a fixed set of item slots assigned in the inspector. Init hands the scene assets to every
 * slot. ShowEventItems fills slots in list order and hides slots past the list's end; items beyond
 * the slot count are not shown.
 */
using Core.VO;
using System.Collections.Generic;
using Core;

namespace Scenes.Home
{
    public class EventItemsView : BaseScript
    {
        [UnityEngine.SerializeField]
        List<EventItemView> eventItemViews;

        public void Init(SceneAssets sceneAssets)
        {
            foreach (EventItemView eventItemView in eventItemViews)
            {
                eventItemView.Init(sceneAssets);
            }
        }
        public void ShowEventItems(List<ItemVO> eventItemVOs)
        {
            for (int i = 0; i < eventItemViews.Count; i++)
            {
                EventItemView eventItemView = eventItemViews[i];
                // With 3 slots and 2 items, slots 0 and 1 are shown and slot 2 is hidden.
                if (i < eventItemVOs.Count)
                {
                    eventItemView.SetItemWithShow(eventItemVOs[i]);
                }
                else
                {
                    eventItemView.Hide();
                }
            }
        }
    }
}
