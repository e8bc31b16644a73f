using UnityEngine;

namespace Shared
{
    /// <summary>
    /// Waits until the animator's current state on the layer reaches the normalized time.
    /// </summary>
    public class WaitForAnimation : CustomYieldInstruction
    {
        readonly Animator animator;
        readonly int layer;
        readonly float normalizedTime;

        public WaitForAnimation(Animator animator, int layer = 0, float normalizedTime = 1f)
        {
            this.animator = animator;
            this.layer = layer;
            this.normalizedTime = normalizedTime;
        }

        public override bool keepWaiting
        {
            get { return animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < normalizedTime; }
        }
    }
}
