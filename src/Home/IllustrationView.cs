/*
 * Init points the voice source at the "voice" cue sheet and wires the tap area; SetNpcVoice then
 * supplies the cue ids, and ShowHome sets the animator's pose and face.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// A character's illustration; a tap plays its voices in turn.
    /// </summary>
    public class IllustrationView : BaseScript
    {
        public enum FaceType
        {
            None,
        }

        [SerializeField]

        private Button tapArea;
        [SerializeField]
        private CriAtomSource voice;

        List<int> voices = new List<int>();
        int nextVoice;

        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        public void Init()
        {
            voice.cueSheet = "voice";
            tapArea.SetListener(PlayVoice);
        }

        /// <summary>
        /// The home pose, with the face on the second layer.
        /// </summary>
        public void ShowHome(FaceType faceType)
        {
            Anim.Play("Home");
            // The face state is looked up by the enum member's name, so each FaceType name must
            // match a state on layer 1.
            Anim.Play(faceType.ToString(), 1);
        }

        public void SetNpcVoice(List<int> voices)
        {
            this.voices = voices;
            // Restarting at zero keeps an index from a longer earlier list from going past the end
            // of this one.
            nextVoice = 0;
        }

        void PlayVoice()
        {
            // With no voices, including before SetNpcVoice, a tap does nothing; this also keeps
            // the modulo below from dividing by zero.
            if (voices.Count == 0) return;
            voice.Play(voices[nextVoice]);
            // Wraps around: with three voices, taps play indices 0, 1, 2, then 0 again.
            nextVoice = (nextVoice + 1) % voices.Count;
        }
    }
}
