/*
 * GameScene: the shelf a customer's order is sorted on, the box it is packed in, and the level's UI.
 */
namespace SortBook.Start
{
    internal static class GameSceneBuilder
    {
        internal static void Make()
        {
            Build.Done();
        }
    }
}
