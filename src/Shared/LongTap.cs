using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Shared
{
    /// <summary>
    /// Tells of a press held for a while. The release is told on the next frame, after the click
    /// that the release makes.
    /// </summary>
    public class LongTap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        const float LongTapSeconds = 0.5f;

        public Action onLongTap;
        public Action onRelease;

        IEnumerator waiting;

        public void OnPointerDown(PointerEventData eventData)
        {
            waiting = WaitLongTap();
            StartCoroutine(waiting);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (waiting != null) StopCoroutine(waiting);
            waiting = null;
            StartCoroutine(Release());
        }

        IEnumerator WaitLongTap()
        {
            yield return new WaitForSeconds(LongTapSeconds);
            waiting = null;
            if (onLongTap != null) onLongTap();
        }

        IEnumerator Release()
        {
            yield return null;
            if (onRelease != null) onRelease();
        }
    }
}
