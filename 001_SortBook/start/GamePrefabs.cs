/*
 * The prefabs of a level: one book prefab per BookUI class at the path the book data names, the money effect, the
 * light frame and the level's account popup.
 */
namespace SortBook.Start
{
    internal static class GamePrefabs
    {
        internal static void Register()
        {
        }
    }
}
