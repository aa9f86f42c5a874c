/*
 * The scene helpers a scene holds beside the game's own objects: the screen adapter on the camera, the background that
 * fills the screen, the music source, the shop's decor (a curtain in the wind, a masked window, a poster that shows one
 * of its pictures, a sign whose text loses its line breaks) and the coin generator whose G key flies coins to the money
 * counter.
 */
using TMPro;
using UnityEngine;

namespace SortBook.Start
{
    internal static class SceneScripts
    {
        static CoinRwd coinPrefab;

        internal static void AddToMain(Camera cam)
        {
            cam.gameObject.Add<ScreenAdapter>();
            Background("Background", "BG/Shop");

            GameObject music = Build.Root("Music");
            music.Add<AudioSource>();
            music.Add<SoundCtr>();

            GameObject decor = Build.Root("Decor");
            SpriteRenderer curtain = Build.Child(decor, "Curtain", -3, 6).Add<SpriteRenderer>();
            curtain.sprite = Build.Art("Deco/Curtain");
            curtain.sharedMaterial = Build.Load<Material>("Materials/Wind");
            curtain.gameObject.Add<WindObject>();
            SpriteRenderer window = Build.Child(decor, "Window", 3, 6).Add<SpriteRenderer>();
            window.sprite = Build.Art("Deco/Window");
            window.sharedMaterial = Build.Load<Material>("Materials/SpriteMask");
            window.gameObject.Add<SpriteMaskController>();
            GameObject poster = Build.Child(decor, "Poster", 0, 6);
            GameObject[] pictures = new GameObject[3];
            for (int i = 0; i < pictures.Length; i++)
            {
                pictures[i] = Build.Child(poster, "Picture" + (i + 1));
                pictures[i].Add<SpriteRenderer>().sprite = Build.Art("Deco/Poster" + (i + 1));
            }
            poster.Add<ContentCtr>().Set("childs", pictures);
            TextMeshPro sign = Build.Child(decor, "Sign", 0, 8).Add<TextMeshPro>();
            sign.text = "Book\nShop";
            sign.gameObject.Add<RemoveEscape>();

            GameObject coins = Build.Root("CoinGenerator");
            coins.Add<AudioSource>();
            CoinGenerator generator = coins.Add<CoinGenerator>().Set("dings", new[] { Build.Load<AudioClip>("Audio/ding_coin"), Build.Load<AudioClip>("Audio/ding_gem") });
            if (coinPrefab == null)
                coinPrefab = Host.Player.MakePrefab("CoinRwd", go =>
                {
                    go.Add<SpriteRenderer>().sprite = Build.Art("UI/coin");
                    go.Add<CoinRwd>();
                }).GetComponent<CoinRwd>();
            generator.coinRWDPref = coinPrefab;
        }

        internal static void AddToGame(Camera cam)
        {
            cam.gameObject.Add<ScreenAdapter>();
            Background("Background", "BG/Game");
        }

        static void Background(string name, string art)
        {
            GameObject bg = Build.Root(name);
            bg.Add<SpriteRenderer>().sprite = Build.Art(art);
            bg.Add<BGAdapter>();
        }
    }
}
