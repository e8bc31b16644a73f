// Engine stand-in for Unity: the built-in components that the scripts use. Animator.Play records
// the state, and every state has ended at once (normalized time 1).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public float normalizedTime
        {
            get { return 1f; }
        }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<int, string> states = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>
        /// The normalizedTime argument is ignored, and the new state reads back at once, whereas
        /// Unity shows the change only after the animator next updates.
        /// </summary>
        public void Play(string stateName, int layer = 0, float normalizedTime = 0f)
        {
            states[layer < 0 ? 0 : layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(states.TryGetValue(layerIndex, out var state) ? state : null);
        }
    }

    public class Renderer : Component
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
    }

    public sealed class Camera : Behaviour
    {
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
