/*
 * Holds a friend's profile and turns the last login time, given in Unix seconds, into a relative
 * text.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class FriendVO
    {
        public string name;
        public TitleVO title;
        public int rank;
        public int deck_power;
        public string comment;
        public long login_at;

        /// <summary>
        /// How long ago the friend last logged in.
        /// </summary>
        public string LoginAtStr
        {
            get
            {
                // Whole minutes since login; a login_at later than the current clock gives a
                // negative value.
                var minutes = (long)(DateTimeOffset.UtcNow - DateTimeOffset.FromUnixTimeSeconds(login_at)).TotalMinutes;
                // Under an hour, the text shows minutes, with negative values clamped to 0.
                if (minutes < 60) return Math.Max(minutes, 0) + "分前";
                // 90 minutes gives 90 / 60 = 1 with the hour suffix.
                if (minutes < 60 * 24) return minutes / 60 + "時間前";
                // 3000 minutes gives 3000 / 1440 = 2 with the day suffix, because the division
                // truncates.
                return minutes / (60 * 24) + "日前";
            }
        }
    }
}
