/*
 * Chooses how LoadScene treats open scenes: RemoveAllScenes fades and disposes them first, while
 * Additional loads additively.
 */
namespace Core
{
    public enum SceneMode
    {
        RemoveAllScenes,
        Additional,
    }
}
