/*
 * Holds the face icon path of an ally unit in battle.
 */
namespace Core.Battle
{
    public class AllyUnit
    {
        public string face_icon_path;
    }
}
