/*
 * Asks the server for today's login bonus and, when any comes back, loads the board assets, shows
 * the first bonus animated, stamps it half a second later, then waits for a tap before hiding
 * everything. ReceiveIfNeeded is a coroutine, so a caller that yields on it resumes only after
 * that tap, or at once when nothing is due or the request fails.
 */
using System.Collections;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// Receives today's login bonus when one is due and shows it, stamped, until tapped.
    /// </summary>
    public class LoginBonusReceiver : BaseScript
    {
        [SerializeField]
        private LoginBonusBoard board;
        [SerializeField]
        private Button tapArea;

        void Awake()
        {
            // Stays hidden until a bonus actually arrives.
            SetActive(false);
        }

        public IEnumerator ReceiveIfNeeded(SceneAssets sceneAssets)
        {
            LoginBonusListVO received = null;
            yield return App.proxy.Post<LoginBonusListVO>("login_bonus/receive")
                .Done(vo => received = vo)
                .Catch(e => Debug.LogError(e.Message));
            // received stays null unless Done ran with a result, so a failed post, like an empty
            // list, ends the coroutine here.
            if (received == null || received.login_bonuses.Count == 0) yield break;

            yield return LoginBonusBoard.LoadAssets(received.login_bonuses, sceneAssets);
            // Assets are loaded for every bonus in the list, but only the first one is shown.
            board.Init(received.login_bonuses[0], sceneAssets);
            board.ShowHigherTitle();
            SetActive(true);
            board.ShowWithAnimation();
            yield return new WaitForSeconds(0.5f);
            board.PressStamp();

            var tapped = false;
            tapArea.SetListener(() => tapped = true);
            yield return new WaitUntil(() => tapped);
            board.Hide();
            SetActive(false);
        }
    }
}
