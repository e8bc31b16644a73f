using System.Collections.Generic;

/// <summary>
/// SpriteStudio animation names of a unit, and the labels that episode scripts use for them.
/// </summary>
public static class UnitMotion
{
    public const string wait_l = "wait_l";

    public static readonly Dictionary<string, string> labels = new Dictionary<string, string>
    {
        { "wait", wait_l },
        { "wait_r", "wait_r" },
        { "walk", "walk_l" },
        { "walk_r", "walk_r" },
        { "joy", "joy_l" },
        { "surprise", "surprise_l" },
    };
}
