/*
 * Holds the player as the server sends it: status, registration state, title, tutorial, unlocked
 * home buttons, badges and visited scenes. Two helpers answer whether the tutorial is done and
 * whether a scene type was visited.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class PlayerVO
    {
        public enum STATUS
        {
            NORMAL,
            BATTLE,
            DUNGEON_ENTRY,
            BATTLE_RESULT,
        }

        public enum REGISTER_STATUS
        {
            NONE,
            PROGRESS,
            FINISH,
            ERROR,
        }

        /// <summary>
        /// Story progress that unlocks the home buttons.
        /// </summary>
        [Serializable]
        public class Story
        {
            public bool profile_button;
            public bool info_button;
            public bool present_button;
            public bool config_button;
            public bool catalog_button;
            public bool achievement_button;
            public bool item_button;
            public bool login_bonus_button;
            public bool friend_button;
            public bool chat_button;
        }

        /// <summary>
        /// Badges of the home buttons.
        /// </summary>
        [Serializable]
        public class Notification
        {
            public bool present;
            public bool achievement;
            public bool catalog;
            public bool friend_approval;
            public bool unread_chat_group;
        }

        public int id;
        public string name;
        public STATUS status;
        public REGISTER_STATUS register_status;
        public TitleVO title;
        public TutorialVO tutorial;
        public Story story;
        public Notification notification;
        public GameAlertVO game_alert;
        public AchievementVO next_achievement;
        public BattleVO battle;
        public DungeonEntryVO dungeon_entry;
        /// <summary>
        /// Scene type numbers, which HasVisited matches against AppConst.SceneType values.
        /// </summary>
        public List<int> visited_scene_types;

        /// <summary>
        /// Finished when no tutorial step is left.
        /// </summary>
        public bool IsTutorialFinished
        {
            // A missing tutorial counts as finished, the same as a tutorial whose type is None.
            get { return tutorial == null || tutorial.tutorial_type == TutorialVO.TutorialType.None; }
        }

        public bool HasVisited(AppConst.SceneType sceneType)
        {
            // The enum is cast to its number, so Home checks the list for 1; the list must not be
            // null, because Contains is called on it.
            return visited_scene_types.Contains((int)sceneType);
        }
    }
}
