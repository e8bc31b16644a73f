// Plug-in stand-in for SpriteStudio, the sprite animation player: it records the animation it
// plays and the textures swapped into its table. A play of a set number of times ends at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
    public readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

    public string animationName { get; private set; }
    public int timesPlay { get; private set; }

    public void TextureChangeTableMaterial(int index, Texture2D texture)
    {
        textures[index] = texture;
    }

    /// <summary>
    /// Plays the animation the given times (0 loops); onPlayEnd runs when a counted play ends.
    /// </summary>
    public void AnimationPlay(string animation, int times, Action onPlayEnd = null)
    {
        animationName = animation;
        timesPlay = times;
        if (times > 0 && onPlayEnd != null) onPlayEnd();
    }
}
