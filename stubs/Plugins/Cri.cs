// Plug-in stand-in for CRI ADX2, the sound middleware: a sound source that records what it plays
// and the volume of each sound category. No sound is made.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
    public string cueSheet { get; set; }
    public bool playOnStart { get; set; }
    public bool loop { get; set; }

    /// <summary>
    /// The cue last played; -1 before any.
    /// </summary>
    public int cueId { get; private set; } = -1;

    public bool isPlaying { get; private set; }

    public void Play(int cueId)
    {
        this.cueId = cueId;
        isPlaying = true;
        Debug.Log("CRI play " + cueSheet + " #" + cueId);
    }

    public void Stop()
    {
        isPlaying = false;
    }
}

public static class CriAtomExCategory
{
    static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

    public static void SetVolume(string name, float volume)
    {
        volumes[name] = volume;
    }

    public static float GetVolume(string name)
    {
        return volumes.TryGetValue(name, out var volume) ? volume : 1f;
    }
}
