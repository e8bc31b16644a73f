using UnityEngine;

namespace Scenes.Garden
{
    /// <summary>
    /// The shared avatar that clothing and hair styles are swapped into.
    /// </summary>
    public class GardenAvatarChanger : MonoBehaviour
    {
    }
}
