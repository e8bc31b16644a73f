// Plug-in stand-in for the AppsFlyer analytics SDK: it only logs the event.
using UnityEngine;

namespace AppsFlyerSDK
{
    public static class AppsFlyerManager
    {
        public static void trackCreatedPlayer()
        {
            Debug.Log("AppsFlyer event: created_player");
        }

        public static void trackTutorial(int storyCode)
        {
            Debug.Log("AppsFlyer event: tutorial " + storyCode);
        }
    }
}
