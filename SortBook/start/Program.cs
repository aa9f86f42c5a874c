/*
 * The start: what Unity's player would do with this game's scenes. It registers the scenes (in build order) and the
 * prefabs, then runs the host's command loop on the standard input from the Loading scene, or from the scene named
 * by the first argument.
 */
using System;

namespace SortBook.Start
{
    public static class Program
    {
        /// <summary>Registers every scene and prefab with the host; tests call this after each Host.Player.Reset.</summary>
        public static void Register()
        {
            Host.Player.RegisterScene("Loading", LoadingSceneBuilder.Make);
            Host.Player.RegisterScene("MainScene", MainSceneBuilder.Make);
            Host.Player.RegisterScene("GameScene", GameSceneBuilder.Make);
            Host.Player.RegisterScene("APSDK_LaunchScene", SdkScenes.Launch);
            Host.Player.RegisterScene("APSDK_PubTestScene", SdkScenes.PubTest);
            Host.Player.RegisterScene("APSDK_ADTestScene", SdkScenes.AdTest);
            Host.Player.RegisterScene("Samples", SamplesScene.Make);
            GamePrefabs.Register();
            Prefabs.Register();
            DayPrefabs.Register();
        }

        public static void Main(string[] args)
        {
            Register();
            Host.Player.Run(Console.In, Console.Out, args.Length > 0 ? args[0] : "Loading");
        }
    }
}
