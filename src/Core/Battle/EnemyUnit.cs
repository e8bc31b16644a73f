/*
 * Holds an enemy unit's name and face icon path for battle.
 */
namespace Core.Battle
{
    public class EnemyUnit
    {
        public string name;
        public string face_icon_path;
    }
}
