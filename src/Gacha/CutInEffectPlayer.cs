using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
    /// <summary>
    /// Plays a cut-in through its Animator's states, from "Draw" until it is finished.
    /// </summary>
    public class CutInEffectPlayer : BaseScript
    {
        readonly List<Button> buttons = new List<Button>();
        Action onFinish;
        bool finished;

        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        public void Play(Action onFinish)
        {
            this.onFinish = onFinish;
            finished = false;
            SetState("Draw");
        }

        /// <summary>
        /// Plays until the button is pressed.
        /// </summary>
        public void Play(Button nextButton)
        {
            Play((Action)null);
            SetFinishButton(nextButton);
        }

        public void SetNextButton(Button button, Action onNext)
        {
            buttons.Add(button);
            button.SetListener(() => onNext());
        }

        public void SetFinishButton(Button button)
        {
            buttons.Add(button);
            button.SetListener(Finish);
        }

        public bool IsCurrentState(string stateName)
        {
            return Anim.GetCurrentAnimatorStateInfo(0).IsName(stateName);
        }

        public void SetState(string stateName)
        {
            Anim.Play(stateName);
        }

        public void Finish()
        {
            if (finished) return;
            finished = true;
            SetState("End");
            if (onFinish != null) onFinish();
        }

        public IEnumerator Wait()
        {
            yield return new WaitUntil(() => finished);
        }

        /// <summary>
        /// Takes this player's listeners off the buttons it was given.
        /// </summary>
        public void ResetButtons()
        {
            foreach (var button in buttons) button.onClick.RemoveAllListeners();
            buttons.Clear();
        }
    }
}
