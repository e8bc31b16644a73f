public static class SpriteStudioExtensions
{
    /// <summary>
    /// Plays the motion the given times (0 loops), then loops the after motion when one is given.
    /// </summary>
    public static void PlayForEpisode(this Script_SpriteStudio_Root root, string motion, int times, string after = null)
    {
        if (after == null)
        {
            root.AnimationPlay(motion, times);
        }
        else
        {
            root.AnimationPlay(motion, times, () => root.AnimationPlay(after, 0));
        }
    }
}
