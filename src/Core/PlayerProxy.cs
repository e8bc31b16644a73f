/*
 * Wraps the player requests: reading, creating, and the initial title and current tutorial
 * queries. Init and Create store the returned player in App.core.player, while InitialTitles and
 * CurrentTutorial return the raw promise.
 */
using System;
using System.Collections;
using Core.VO;
using Faye.Shared;
using Shared;

namespace Core
{
    public class PlayerProxy
    {
        /// <summary>
        /// Reads the player into App.core.player; a failure rejects the promise.
        /// </summary>
        public IEnumerator Init(SPromise promise)
        {
            // If the promise was already rejected, no request is sent at all.
            if (promise.isRejected) yield break;
            yield return App.proxy.Post<PlayerVO>("player")
                .Done(vo => App.core.player = vo)
                .Catch(promise.Reject);
        }

        public Promise<TitleListVO> InitialTitles()
        {
            return App.proxy.Post<TitleListVO>("titles/initial");
        }

        public Promise<TutorialVO> CurrentTutorial()
        {
            return App.proxy.Post<TutorialVO>("tutorial/current");
        }

        public IEnumerator Create(string playerName, int titleCode, Action onSuccess, Action<Exception> onError)
        {
            // The chosen name and title code are sent as alternating key-value pairs.
            yield return App.proxy.Post<PlayerVO>("player/create", "name", playerName, "title_code", titleCode)
                .Done(vo =>
                {
                    // The player is stored before onSuccess runs, so the callback sees the new
                    // player.
                    App.core.player = vo;
                    onSuccess();
                })
                .Catch(onError);
        }
    }
}
