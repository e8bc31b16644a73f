/*
 * Fetches all current login bonuses and loads their assets, then adds one board per bonus cloned
 * from the hidden template. The first board gets the higher title and the rest get the lower. The
 * window itself opens only after every board is built, and it has no close callback.
 */
using System;
using System.Collections;
using Core;
using Core.VO;
using Scenes.Home;
using UnityEngine;

namespace Shared.Modal
{
    /// <summary>
    /// The current login bonus boards, the first with the higher title.
    /// </summary>
    public class LoginBonusWindow : BaseWindow
    {
        [SerializeField] LoginBonusBoard boardBase;

        public void Open(SceneAssets sceneAssets)
        {
            boardBase.SetActive(false);
            App.proxy.Post<LoginBonusListVO>("login_bonus/list")
                .Done(vo => StartCoroutine(ShowBoards(vo, sceneAssets)))
                .Catch(App.layer.modal.ShowError);
        }

        IEnumerator ShowBoards(LoginBonusListVO vo, SceneAssets sceneAssets)
        {
            yield return LoginBonusBoard.LoadAssets(vo.login_bonuses, sceneAssets);
            for (var i = 0; i < vo.login_bonuses.Count; i++)
            {
                var board = AddPrefab<LoginBonusBoard>(boardBase.gameObject);
                board.SetActive(true);
                board.Init(vo.login_bonuses[i], sceneAssets);
                board.Show();
                if (i == 0) board.ShowHigherTitle();
                else board.ShowLowerTitle();
            }
            // The cast picks BaseWindow's Open(Action) overload; an uncast null would not choose
            // it over this class's Open(SceneAssets).
            Open((Action)null);
        }
    }
}
