using UnityEngine;

namespace Jalriren.Cri
{
    /// <summary>
    /// Plays cue sheets on a CriAtomSource: the BGM, and a scene's jingles by cue id.
    /// </summary>
    public class CriSoundPlayer : MonoBehaviour
    {
        [SerializeField] CriAtomSource source;

        string lastCueSheet;

        public bool IsPlaying
        {
            get { return source.isPlaying; }
        }

        /// <summary>
        /// Loops the cue sheet's first cue; the sheet played before is kept until unloaded, at once
        /// with unloadLast.
        /// </summary>
        public void CueSheetPlay(string cueSheet, bool unloadLast = false)
        {
            CriJalrirenManager.Instance.AddCueSheet(cueSheet);
            if (source.cueSheet != cueSheet) lastCueSheet = source.cueSheet;
            source.cueSheet = cueSheet;
            source.loop = true;
            source.Play(0);
            if (unloadLast) UnloadLastCueSheet();
        }

        public void UnloadLastCueSheet()
        {
            if (lastCueSheet != null) CriJalrirenManager.Instance.RemoveCueSheet(lastCueSheet);
            lastCueSheet = null;
        }

        public void PlayTitle()
        {
            CueSheetPlay("title", true);
        }

        public void Play(int cueId)
        {
            source.Play(cueId);
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}
