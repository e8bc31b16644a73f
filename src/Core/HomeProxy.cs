/*
 * Fetches the home data in a coroutine that yields the request; the whole response goes to
 * onSuccess, and failures go to onError.
 */
using System;
using System.Collections;
using Core.VO;

namespace Core
{
    public class HomeProxy
    {
        /// <summary>
        /// Reads the home data; its player becomes App.core.player.
        /// </summary>
        public IEnumerator Home(Action<HomeResVO> onSuccess, Action<Exception> onError)
        {
            yield return App.proxy.Post<HomeResVO>("home")
                .Done(vo =>
                {
                    // The player is stored before onSuccess runs, so the callback already sees the
                    // new player.
                    App.core.player = vo.player;
                    onSuccess(vo);
                })
                .Catch(onError);
        }
    }
}
