using Core;
using UnityEngine;

namespace Scenes.Profile
{
    public class ProfileScene : BaseScene
    {
        [HideInInspector] public int playerId;

        public static void Load(int playerId)
        {
            LoadScene("Profile", baseScene => (baseScene as ProfileScene).playerId = playerId, SceneMode.RemoveAllScenes);
        }
    }
}
