using System.Collections;
using Shared;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The cover a scene fades in from and out to.
    /// </summary>
    public class Fader : BaseScript
    {
        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        public IEnumerator FadeIn()
        {
            SetActive(true);
            Anim.Play("FadeIn");
            yield return null;
            yield return new WaitForAnimation(Anim);
            SetActive(false);
        }

        /// <summary>
        /// Covers the scene; waits for the animation only when asked to.
        /// </summary>
        public IEnumerator FadeOut(bool wait)
        {
            SetActive(true);
            Anim.Play("FadeOut");
            if (!wait) yield break;
            yield return null;
            yield return new WaitForAnimation(Anim);
        }
    }
}
