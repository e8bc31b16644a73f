/*
 * Opens at once, then fetches the present list and shows how many presents there are, enabling
 * receive only when there is at least one. Receiving sets the count to zero, clears the player's
 * present notification and passes the server's event items to onReceiveItems.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Shared.Modal
{
    /// <summary>
    /// The player's presents; receiving moves them into the player's items.
    /// </summary>
    public class PresentWindow : BaseWindow
    {
        [SerializeField] Text count;
        [SerializeField] Button receiveButton;

        public void Open(SceneAssets sceneAssets, Action onClose, Action<List<ItemVO>> onReceiveItems)
        {
            Open(onClose);
            App.proxy.Post<RewardListVO>("present/list")
                .Done(vo => ShowCount(vo.rewards.Count))
                .Catch(App.layer.modal.ShowError);
            receiveButton.SetListener(() =>
            {
                App.proxy.Post<RewardListVO>("present/receive")
                    .Done(vo =>
                    {
                        // Set to zero without reading vo.rewards, which also disables the button
                        // until the window is opened again.
                        ShowCount(0);
                        App.core.player.notification.present = false;
                        onReceiveItems(vo.event_items);
                    })
                    .Catch(App.layer.modal.ShowError);
            });
        }

        void ShowCount(int presents)
        {
            count.text = presents.ToString();
            receiveButton.SetInteractable(presents > 0);
        }
    }
}
