/*
 * The scene helpers a scene holds beside the game's own objects (screen adapters, background, music, decor).
 */
using UnityEngine;

namespace SortBook.Start
{
    internal static class SceneScripts
    {
        internal static void AddToMain(Camera cam)
        {
        }

        internal static void AddToGame(Camera cam)
        {
        }
    }
}
