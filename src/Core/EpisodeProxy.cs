/*
 * Posts a code to episode/show and returns the promise of the episode and its reward.
 */
using Core.VO;
using Faye.Shared;

namespace Core
{
    public class EpisodeProxy
    {
        public Promise<EpisodeResVO> ShowEpisode(int code)
        {
            return App.proxy.Post<EpisodeResVO>("episode/show", "code", code);
        }
    }
}
