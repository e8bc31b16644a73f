using UnityEngine;

/// <summary>
/// Holder of the battle icons that a battle scene hands to its views.
/// </summary>
public class IconAssets : MonoBehaviour
{
}
