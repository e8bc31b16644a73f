/*
 * Carries the home screen response: the player, event items, banners, navi, season art and a game
 * alert.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class HomeResVO
    {
        [Serializable]
        public class Season
        {
            public string bg_path;
            public string effect_path;

            public bool HasEffect
            {
                // A null or empty effect_path means the season has no effect.
                get { return !string.IsNullOrEmpty(effect_path); }
            }
        }

        public PlayerVO player;
        public List<ItemVO> event_items;
        public List<BannerVO> banner;
        public NpcVO navi;
        public Season season;
        public GameAlertVO game_alert;
    }
}
