using UnityEngine.Events;
using UnityEngine.UI;

public static class ButtonExtensions
{
    /// <summary>
    /// Replaces the button's click listeners with this one.
    /// </summary>
    public static void SetListener(this Button button, UnityAction action)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    public static void SetInteractable(this Button button, bool interactable)
    {
        button.interactable = interactable;
    }
}
