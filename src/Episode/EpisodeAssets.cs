/*
 * Holds the emote artwork assigned in the Unity inspector and turns it into string-keyed lookups
 * for the episode player. Init copies each serialized sprite field into a dictionary keyed by that
 * field's own name. There are three balloon backgrounds, and the rest are emote icons. FindEmoteBg
 * and FindEmote resolve the names that EpisodeCharaView.DoEmote passes in. Init must run before
 * either Find method, because both dictionaries are null until then. An unknown name is logged and
 * answered with a fixed fallback sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Episode
{
    public class EpisodeAssets : Core.BaseScript
    {
        /// <summary>
        /// Balloon backgrounds; Init exposes them under "normal", "think" and "cloud", the values
        /// an emote command's bg option can name.
        /// </summary>
        [SerializeField]
        public Sprite emote_bg_normal;

        [SerializeField]
        public Sprite emote_bg_think;

        [SerializeField]
        public Sprite emote_bg_cloud;

        /// <summary>
        /// Emote icons from here to surprise_03; each is looked up by the exact string of its field
        /// name, so renaming a field does not rename its key.
        /// </summary>
        [SerializeField]
        public Sprite anger_01;

        [SerializeField]
        public Sprite anger_02;

        [SerializeField]
        public Sprite fun_01;

        [SerializeField]
        public Sprite fun_02;

        [SerializeField]
        public Sprite fun_03;

        [SerializeField]
        public Sprite fun_04;

        [SerializeField]
        public Sprite fun_05;

        [SerializeField]
        public Sprite fun_06;

        [SerializeField]
        public Sprite love_01;

        [SerializeField]
        public Sprite love_02;

        [SerializeField]
        public Sprite love_03;

        [SerializeField]
        public Sprite misc_batsu;

        [SerializeField]
        public Sprite misc_connect;

        [SerializeField]
        public Sprite misc_maru;

        [SerializeField]
        public Sprite misc_money;

        [SerializeField]
        public Sprite normal_01;

        [SerializeField]
        public Sprite normal_02;

        [SerializeField]
        public Sprite normal_03;

        [SerializeField]
        public Sprite notice_01;

        [SerializeField]
        public Sprite question_01;

        [SerializeField]
        public Sprite question_02;

        [SerializeField]
        public Sprite question_03;

        [SerializeField]
        public Sprite question_04;

        [SerializeField]
        public Sprite sad_01;

        [SerializeField]
        public Sprite sad_02;

        [SerializeField]
        public Sprite sad_03;

        [SerializeField]
        public Sprite sleep_01;

        [SerializeField]
        public Sprite sleep_02;

        [SerializeField]
        public Sprite star_01;

        [SerializeField]
        public Sprite star_02;

        [SerializeField]
        public Sprite star_03;

        [SerializeField]
        public Sprite star_04;

        [SerializeField]
        public Sprite star_05;

        [SerializeField]
        public Sprite surprise_01;

        [SerializeField]
        public Sprite surprise_02;

        [SerializeField]
        public Sprite surprise_03;

        /// <summary>
        /// Filled by Init and null before it; Dispose only clears it, so a Find call after Dispose
        /// takes the fallback path.
        /// </summary>
        Dictionary<string, Sprite> emoteBgs;
        Dictionary<string, Sprite> emotes;
        Dictionary<string, Sprite> serifBgs;

        public void Init()
        {
            // Collection initializers call Add, so a repeated key here would throw
            // ArgumentException in Init; keys must stay unique.
            emoteBgs = new Dictionary<string, Sprite>
            {
                { "normal", emote_bg_normal },
                { "think", emote_bg_think },
                { "cloud", emote_bg_cloud },
            };

            // An inspector slot left empty still gets its key, mapped to a null sprite, and the
            // Find methods return that null instead of the fallback.
            emotes = new Dictionary<string, Sprite>
            {
                { "anger_01", anger_01 },
                { "anger_02", anger_02 },
                { "fun_01", fun_01 },
                { "fun_02", fun_02 },
                { "fun_03", fun_03 },
                { "fun_04", fun_04 },
                { "fun_05", fun_05 },
                { "fun_06", fun_06 },
                { "love_01", love_01 },
                { "love_02", love_02 },
                { "love_03", love_03 },
                { "misc_batsu", misc_batsu },
                { "misc_connect", misc_connect },
                { "misc_maru", misc_maru },
                { "misc_money", misc_money },
                { "normal_01", normal_01 },
                { "normal_02", normal_02 },
                { "normal_03", normal_03 },
                { "notice_01", notice_01 },
                { "question_01", question_01 },
                { "question_02", question_02 },
                { "question_03", question_03 },
                { "question_04", question_04 },
                { "sad_01", sad_01 },
                { "sad_02", sad_02 },
                { "sad_03", sad_03 },
                { "sleep_01", sleep_01 },
                { "sleep_02", sleep_02 },
                { "star_01", star_01 },
                { "star_02", star_02 },
                { "star_03", star_03 },
                { "star_04", star_04 },
                { "star_05", star_05 },
                { "surprise_01", surprise_01 },
                { "surprise_02", surprise_02 },
                { "surprise_03", surprise_03 }
            };
        }

        public override void Dispose()
        {
            // The null checks keep Dispose from throwing when Init never ran.
            if (emoteBgs != null) emoteBgs.Clear();
            if (emotes != null) emotes.Clear();
            base.Dispose();
        }

        public Sprite FindEmoteBg(string name)
        {
            Sprite bg;
            // An unknown name, for example "smile", falls through to the log and returns
            // emote_bg_normal; a null name makes TryGetValue throw ArgumentNullException instead.
            if ( emoteBgs.TryGetValue(name, out bg))
            {
                return bg;
            }
            Debug.LogError("EpisodeEmotion.FindEmoteBg, bg == null, name:" + name);
            return emote_bg_normal;
        }

        public Sprite FindEmote(string name)
        {
            Sprite emote;
            // Same lookup as FindEmoteBg, but the fallback for an unknown label is star_01.
            if (emotes.TryGetValue(name, out emote))
            {
                return emote;
            }
            Debug.LogError("EpisodeEmote.FindEmote, emote == null, name:" + name);
            return star_01;
        }
    }
}
