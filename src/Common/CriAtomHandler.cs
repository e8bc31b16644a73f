/// <summary>
/// Cue ids of the system sound effects.
/// </summary>
public class CriAtomHandler
{
    public static class SE
    {
        public const int SELECT_CANCEL = 2;
        public const int SELECT_SCREEN_OPEN = 3;
        public const int DUNGEON_MENU = 4;
    }
}
