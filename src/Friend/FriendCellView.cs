/*
 * Fills one row of a friend list from a FriendInfo: name, title icon, last login, rank, deck power
 * and comment, plus a tap handler on the whole panel. The accept and reject buttons are shown only
 * when the info carries the matching callback, and each callback receives the row's friendVO. The
 * label image on each button is chosen from the info type. Accept always gets the approval label.
 * Reject gets remove, cancel or deny for a friend, an application or an approval row.
 */
using UnityEngine;
using UnityEngine.UI;

using Shared;

using Core;
using Core.VO;

using Extension;

namespace Scenes.Friend {
    public class FriendCellView : TableViewCell<FriendInfo> {
        [SerializeField] Text playerName;
        [SerializeField] Text loginAt;
        [SerializeField] Image icon;
        [SerializeField] Number rank;
        [SerializeField] Number power;
        [SerializeField] Text comment;
        [SerializeField] Button panelTap;
        [SerializeField] Button acceptButton;
        [SerializeField] Button rejectButton;
        [SerializeField] Sprite buttonLabelApproval;
        [SerializeField] Sprite buttonLabelRemove;
        [SerializeField] Sprite buttonLabelCancel;
        [SerializeField] Sprite buttonLabelDeny;

        public override void UpdateContent(FriendInfo itemData) {
            // The listener is rebound on each update with this row's data, so the tap reports the
            // friend now shown in the cell.
            panelTap.SetListener(() => itemData.onPanelTap(itemData.friendVO));
            var vo = itemData.friendVO;
            playerName.text = vo.name;

            icon.sprite = itemData.assets.Find<Sprite>(vo.title.icon_path);
            loginAt.text = vo.LoginAtStr;
            rank.SetNum(vo.rank);
            power.SetNum(vo.deck_power);
            comment.text = vo.comment;

            // Each button's label image is the child found under it by the name "Label".
            var acceptLabel = acceptButton.gameObject.FindDeep<Image>("Label");
            var rejectLabel = rejectButton.gameObject.FindDeep<Image>("Label");

            if (itemData.onAccept != null) {
                acceptButton.SetActive(true);
                acceptLabel.sprite = GetAcceptLabel(itemData.infoType);
                // The image is resized to the chosen sprite, since the label sprites can differ in
                // size.
                acceptLabel.SetNativeSize();
                acceptButton.SetListener(() => itemData.onAccept(itemData.friendVO));
            } else {
                acceptButton.SetActive(false);
            }

            if (itemData.onReject != null) {
                rejectButton.SetActive(true);
                rejectLabel.sprite = GetRejectLabel(itemData.infoType);
                rejectLabel.SetNativeSize();
                rejectButton.SetListener(() => itemData.onReject(itemData.friendVO));
            } else {
                rejectButton.SetActive(false);
            }
        }

        /// <summary>
        /// infoType is not read here, so every row type gets the approval label.
        /// </summary>
        Sprite GetAcceptLabel(FriendInfoType infoType) {
            return buttonLabelApproval;
        }

        /// <summary>
        /// A type other than the three listed leaves the label sprite null.
        /// </summary>
        Sprite GetRejectLabel(FriendInfoType infoType) {
            Sprite spr = null;
            switch (infoType) {
                case FriendInfoType.FRIEND: spr = buttonLabelRemove; break;
                case FriendInfoType.APPLY: spr = buttonLabelCancel; break;
                case FriendInfoType.APPROVAL: spr = buttonLabelDeny; break;
            }
            return spr;
        }
    }
}
