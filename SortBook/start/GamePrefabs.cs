/*
 * The prefabs of a level: one book prefab per BookUI class at the path the book data names, the money effect, the
 * light frame and the level's account popup.
 */
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    /// <summary>
    /// Builds the level's prefabs and registers the book and money ones under resource paths;
    /// GameSceneBuilder reads Light from here, and Light gets a value only when the LightFrame
    /// prefab's build action runs.
    /// </summary>
    internal static class GamePrefabs
    {
        /// <summary>The layer the books' colliders are on; DetectInput's ray looks only at it.</summary>
        internal const int BookLayer = 8;
        /// <summary>
        /// These are the book's size in world units; half the height, 1.2, is where the ceiling,
        /// top, bottom and light anchors sit above or below the book's centre.
        /// </summary>
        const float BookWidth = 0.58f, BookHeight = 2.4f;

        /// <summary>The light frame a sorted run flashes in (BooksUIManager's prefab); its show ends in OnShowFinish, which removes it.</summary>
        internal static LightFrame Light { get; private set; }

        internal static void Register()
        {
            // One mark prefab is made here and handed to all eight book prefabs below as their
            // Prefab_Mark.
            GameObject mark = Host.Player.MakePrefab("Mark", go => go.Add<SpriteRenderer>().sprite = Build.Art("Effect/mark"));
            // Order books also show a number, placed 1 above the centre; En and Reference books
            // pass null and add nothing.
            Book<OrderBookUI>("OrderBookUI", mark, (go, b, top) => b.Set("name_ID", Build.Child(go, "Number", 0, 1).Add<TextMeshPro>()));
            Book<EnBookUI>("EnBookUI", mark, null);
            Book<ReferenceBookUI>("ReferenceBookUI", mark, null);
            Book<AlbumBookUI>("AlbumBookUI", mark, (go, b, top) => b.Set("color", Build.Child(go, "Color", 0, 1.1f).Add<SpriteRenderer>()));
            Book<ToolBookUI>("ToolBookUI", mark, (go, b, top) => b.Set("toolIcon", Build.Child(go, "Icon", 0, 0.8f).Add<SpriteRenderer>()));
            Book<CountryBookU>("CountryBookU", mark, (go, b, top) => b.Set("icon", Build.Child(go, "Icon", 0, 0.8f).Add<SpriteRenderer>()));
            // The third argument is the ceiling's transform, so the dictionary's ceiling field
            // gets that SpriteRenderer's object, not the Top anchor.
            Book<DicBookUI>("DicBookUI", mark, (go, b, top) => b.Set("ceiling", top));
            Book<JigsawBookUI>("JigsawBookUI", mark, (go, b, top) => b.Set("spriteRenderer", Build.Child(go, "Picture").Add<SpriteRenderer>()));

            LightFramePrefab();
            // The money effect gets its own Animator and is registered under Effect/Money/Money,
            // so it can be loaded by that path.
            GameObject money = Host.Player.MakePrefab("Money", go =>
                go.Add<MoneyEffect>().Set("_v", Build.Child(go, "Value").Add<TextMeshPro>()).Set("_animator", go.Add<Animator>()));
            Host.Player.RegisterResource("Effect/Money/Money", money);

            // Labels are filled in the order Bubble, Money, Fee and buttons wired as MainMenu,
            // Continue, Double; the Money label is also PopupWinUI's money field, and the Double
            // button is its ad button with an AdIcon child.
            Build.Popup("Finished", (go, popup) =>
            {
                popup.Label(Build.Text(go, "Bubble"));
                Text earned = Build.Text(go, "Money");
                popup.Label(earned);
                popup.Label(Build.Text(go, "Fee"));
                UIButton mainMenu = Build.Button(go, "MainMenu", null), again = Build.Button(go, "Double", null);
                popup.Data.Buttons.AddRange(new[] { mainMenu, Build.Button(go, "Continue", null), again });
                go.Add<PopupWinUI>().Set("mainMenuBtn", mainMenu.gameObject).Set("_popup", popup).Set("money", earned)
                    .Set("receiver", Build.Text(go, "Receiver")).Set("_mAnimator", go.Add<Animator>()).Set("adBtnObj", again.gameObject)
                    .Set("adIcon", Build.Child(again.gameObject, "AdIcon")).Set("removedAdText", Build.Text(again.gameObject, "Free", "x2").gameObject);
            });
        }

        static void LightFramePrefab()
        {
            GameObject flash = Host.Player.MakePrefab("Flash", go => go.Add<SpriteRenderer>());
            Host.Player.MakePrefab("LightFrame", go =>
            {
                // The show parameter picks show1 to show3, lasting 0.5 + 0.25 × i seconds (0.75, 1
                // and 1.25), each ending in OnShowFinish.
                go.Add<Animator>().runtimeAnimatorController = GameControllers.LightFrame();
                // The Animator added on the line above is read back with GetComponent for animaer;
                // the flash prefab and the four corner anchors complete the frame.
                Light = go.Add<LightFrame>().Set("animaer", go.GetComponent<Animator>()).Set("frame", Frame(go))
                    .Set("stars", Build.Child(go, "Stars").Add<ParticleSystem>()).Set("flash", flash)
                    .Set("leftTop", Build.Child(go, "LeftTop").transform).Set("leftBottom", Build.Child(go, "LeftBottom").transform)
                    .Set("rightTop", Build.Child(go, "RightTop").transform).Set("rightBottom", Build.Child(go, "RightBottom").transform);
            });
        }

        static SpriteRenderer Frame(GameObject go)
        {
            SpriteRenderer frame = Build.Child(go, "Frame").Add<SpriteRenderer>();
            frame.sprite = Build.Art("Effect/light_frame");
            return frame;
        }

        /// <summary>A book: its collider on the Book layer (as wide as the book), animator, cover with name and title, top
        /// (with a default sprite, which the data's ceiling replaces), light anchor and mark; `extra` adds what its BookUI
        /// class draws besides.</summary>
        static void Book<T>(string name, GameObject mark, System.Action<GameObject, T, Transform> extra) where T : BookUI
        {
            // The prefab is registered as Books/ plus the class name, e.g. Books/DicBookUI.
            GameObject prefab = Host.Player.MakePrefab(name, go =>
            {
                // Layer 8 matches the 1 << 8 = 256 mask DetectInput is given in GameScene; without
                // it the book could not be picked.
                go.layer = BookLayer;
                go.Add<BoxCollider>().size = new Vector3(BookWidth, BookHeight, 0.2f);
                go.Add<Animator>().runtimeAnimatorController = GameControllers.Book();
                GameObject skin = Build.Child(go, "Skin");
                SpriteRenderer ceiling = Build.Child(go, "Ceiling", 0, BookHeight / 2).Add<SpriteRenderer>();
                ceiling.sprite = Build.Art("Books/top");
                // The skin's name text sits 0.2 above and its title 0.8 below the skin's origin;
                // top shares +1.2 with the ceiling, while bottom and light share −1.2.
                T book = go.Add<T>().Set("Prefab_Mark", mark).Set("skin", skin.transform).Set("skinRender", skin.Add<SpriteRenderer>())
                    .Set("ceilingRender", ceiling)
                    .Set("BNameMesh", Build.Child(skin, "Name", 0, 0.2f).Add<TextMeshPro>()).Set("BTitleMesh", Build.Child(skin, "Title", 0, -0.8f).Add<TextMeshPro>())
                    .Set("top", Build.Child(go, "Top", 0, BookHeight / 2).transform).Set("bottom", Build.Child(go, "Bottom", 0, -BookHeight / 2).transform)
                    .Set("_light", Build.Child(go, "Light", 0, -BookHeight / 2).transform);
                // extra is null for En and Reference books, hence the null-conditional call; it
                // runs after the shared fields are set, on the same BookUI.
                extra?.Invoke(go, book, ceiling.transform);
            });
            Host.Player.RegisterResource("Books/" + name, prefab);
        }
    }
}
