/*
 * Holds the episode response: the episode and its reward.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class EpisodeResVO
    {
        public EpisodeVO episode;
        public RewardVO reward;
    }
}
