/*
 * GameScene: the shelf a customer's order is sorted on (BookCaseManager holds the order, BooksUIManager its books,
 * DetectInput the finger on the Book layer), the paper box it is packed in (PaperBox with its Box and Tap, and the Tape
 * gesture), and the level's UI: the customer's request with the stars (GameUI) and the combo and ready effects.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class GameSceneBuilder
    {
        /// <summary>
        /// Builds the scene in creation order; the camera comes first because DetectInput and
        /// SceneScripts.AddToGame are both given it.
        /// </summary>
        internal static void Make()
        {
            Camera cam = Build.Camera();

            Build.Root("BookCase").Add<BookCaseManager>();
            GameObject shelf = Build.Root("BooksUIManager");
            // GamePrefabs.Light must already hold the LightFrame script, so prefab registration
            // has to run before this scene is made.
            shelf.Add<BooksUIManager>().Set("light", GamePrefabs.Light)
                .Set("xiuEffect", Effect(shelf, "Xiu")).Set("GudongEffect", Effect(shelf, "Gudong"));
            // Book is a layer mask: 1 << 8 = 256 selects only layer 8, where each book prefab's
            // collider lies.
            Build.Root("DetectInput").Add<DetectInput>().Set("cam", cam).Set("movingByGrid", false).Book = 1 << GamePrefabs.BookLayer;
            Build.Root("JigSawBooks").Add<JigSawBooksContainner>();

            // The PaperBox root, 5.5 below the origin, drives the packing order; its Box and Tap
            // children each get an Animator and a Spine skeleton of their own.
            GameObject box = Build.Root("PaperBox", 0, -5.5f);
            box.Add<Animator>().runtimeAnimatorController = GameControllers.PaperBox();
            PaperBox paperBox = box.Add<PaperBox>();
            GameObject boxObj = Build.Child(box, "Box");
            boxObj.Add<Animator>().runtimeAnimatorController = GameControllers.Box();
            paperBox.box = boxObj.Add<Box>();
            paperBox.box.spineAnim = Skeleton(boxObj);
            GameObject tapObj = Build.Child(box, "Tap");
            tapObj.Add<Animator>().runtimeAnimatorController = GameControllers.Tap();
            paperBox.tap = tapObj.Add<Tap>();
            paperBox.tap.spineAnim = Skeleton(tapObj);
            // The Tape button calls TapeMoving when pressed; its Gesture parent starts inactive
            // and is handed to PaperBox as gestureDetector.
            GameObject gesture = Build.Child(box, "Gesture");
            Build.Button(gesture, "Tape", paperBox.TapeMoving);
            gesture.SetActive(false);
            paperBox.Set("gestureDetector", gesture);

            GameObject canvas = Build.Root("GameCanvas");
            canvas.Add<RectTransform>();
            GameObject stars = Build.Child(canvas, "Stars", 0, 8);
            Image[] starImages = new Image[5];
            // Five stars spaced 0.6 apart: x = i × 0.6 − 1.2 gives −1.2, −0.6, 0, 0.6 and 1.2,
            // centred on the Stars object.
            for (int i = 0; i < 5; i++) starImages[i] = Build.Child(stars, "Star" + (i + 1), i * 0.6f - 1.2f, 0).Add<Image>();
            StarUICtr star = stars.Add<StarUICtr>().Set("stars", starImages).Set("star", Build.Art("UI/star")).Set("grayStar", Build.Art("UI/star_gray"));
            GameObject tips = Build.Child(canvas, "How2Play", 0, 6.5f);
            Animation how2Play = tips.Add<Animation>();
            // Both tip clips last 0.5 s and play only when called, since automatic play is off.
            how2Play.playAutomatically = false;
            how2Play.AddClip("how2PlayTipsShow", 0.5f);
            how2Play.AddClip("how2PlayTipsHide", 0.5f);
            canvas.Add<GameUI>().Set("info", Build.Text(tips, "Info")).Set("_star", star).Set("how2PlayTips", how2Play);
            GameObject effects = Build.Child(canvas, "ComboEffect");
            // The combo, ready and account shows are SkeletonGraphic, Spine's UI renderer, so they
            // draw on the canvas.
            effects.Add<ComboEffectCtr>().Set("comboEffect", Build.Child(effects, "Combo").Add<SkeletonGraphic>())
                .Set("readygoEffect", Build.Child(effects, "ReadyGo").Add<SkeletonGraphic>())
                .Set("accountAnimation", Build.Child(effects, "Account").Add<SkeletonGraphic>());
            Build.Child(canvas, "PopupCanvas").Add<RectTransform>();

            SceneScripts.AddToGame(cam);
            Build.Done();
        }

        /// <summary>The swish of a picked-up run and the thud of a dropped one.</summary>
        static XiuGudongEffectCtr Effect(GameObject parent, string name)
        {
            GameObject go = Build.Child(parent, name);
            return go.Add<XiuGudongEffectCtr>().Set("skeleton", Skeleton(go));
        }

        /// <summary>
        /// SkeletonAnimation draws through a MeshRenderer on its object, so the renderer is added
        /// first.
        /// </summary>
        static SkeletonAnimation Skeleton(GameObject go)
        {
            go.Add<MeshRenderer>();
            return go.Add<SkeletonAnimation>();
        }
    }
}
