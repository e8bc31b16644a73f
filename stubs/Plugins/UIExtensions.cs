// Plug-in stand-ins: Unity UI Extensions' ScrollSnap (a paging scroll view; nothing is drawn),
// WebGLNativeInputField (a text input whose text is cut at maxLength, as typed) and the DOTween
// namespace, which the scripts import but do not call.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
    }
}

namespace DG.Tweening
{
}

public class WebGLNativeInputField : MonoBehaviour
{
    string value = string.Empty;

    public int maxLength { get; set; }

    public string text
    {
        get { return value; }
        set { this.value = maxLength > 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value; }
    }
}
