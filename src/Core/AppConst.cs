/*
 * Numbers the scene types; Home is 1, the number HasVisited looks for in the visited list.
 */
namespace Core
{
    public class AppConst
    {
        public enum SceneType
        {
            Home = 1,
        }
    }
}
