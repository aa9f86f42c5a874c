/*
 * MainScene: the shop. The camera, the desk with today's customers (DeskBookMgr and its DeskBooks), the shop's
 * decorations and the character (SceneryUI, UpgradeScenery, DeskRole), the day summary (DayAccount), and the UI views
 * the navigation graph switches between: the main view with its buttons, the upgrade view and the day account view.
 */
using System.Collections.Generic;
using Doozy.Engine.Nody;
using Doozy.Engine.UI;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class MainSceneBuilder
    {
        /// <summary>
        /// Builds the shop's world objects before the canvas, so the UI scripts can be handed the
        /// scenery, desk and account; the camera is shared by the reload key, the character, UIRoot
        /// and SceneScripts.AddToMain.
        /// </summary>
        internal static void Make()
        {
            Camera cam = Build.Camera();

            cam.gameObject.Add<ReloadSceneOnKeyDown>();

            GameObject shop = Build.Root("Shop");
            SceneryUI scenery = shop.Add<SceneryUI>();
            // SceneryUI and UpgradeScenery share the Shop object, and UpgradeScenery reaches the
            // scenery through its sceneryUI field.
            UpgradeScenery upgrade = shop.Add<UpgradeScenery>().Set("sceneryUI", scenery);
            ParticleSystem effect = Build.Child(shop, "UpgradeEffect").Add<ParticleSystem>();
            effect.gameObject.Add<ParticleSystemRenderer>();
            // The character is built before the upgrade lists because it is one of their entries.
            DeskRole role = Role(shop, cam);
            // moneyLvUp runs lamp 100, role, plant 300, role, rug 800, with the role entered twice
            // and holding two items of its own (apron 200, hat 500); furnitrueRwdLvUp holds the
            // clock and painting, IDs 101 and 102, at cost 0 and delivery levels 0 and 2.
            scenery.Set("upgradeEffect", effect).Set("layerInterval", 10)
                .Set("moneyLvUp", new List<UpgradeThing> { Decoration(shop, "Lamp", "Deco/Lamp", 100, 1, 0), role,
                    Decoration(shop, "Plant", "Deco/Plant", 300, 2, 0), role, Decoration(shop, "Rug", "Deco/Rug", 800, 3, 0) })
                .Set("furnitrueRwdLvUp", new List<UpgradeThing> { Decoration(shop, "Clock", "Deco/Clock", 0, 101, 0),
                    Decoration(shop, "Painting", "Deco/Painting", 0, 102, 2) });

            // The desk, one below the origin, holds five customers named Customer1 to Customer5,
            // each built inactive.
            GameObject desk = Build.Root("Desk", 0, -1);
            DeskBookMgr deskBooks = desk.Add<DeskBookMgr>();
            DeskBook[] customers = new DeskBook[5];
            for (int i = 0; i < customers.Length; i++) customers[i] = Customer(desk, i);
            deskBooks.Set("books", customers);

            GameObject account = Build.Root("DayAccount");
            account.Add<Animator>().runtimeAnimatorController = Controllers.DayAccount();
            account.Add<DayAccount>();

            GameObject canvas = Build.Root("Canvas");
            canvas.Add<RectTransform>();
            UIRoot root = canvas.Add<UIRoot>();
            root.UICam = cam;

            GameObject mainView = Build.Child(canvas, "MainView");
            MainUI mainUI = mainView.Add<MainUI>();
            UIView mainUIView = mainView.Add<UIView>();
            // The Start button sits at the bottom centre (0, −3.5), with Upgrade to its right at
            // (2, −3.5).
            UIButton startButton = Build.Button(mainView, "Start", mainUI.OnClickStartGame, 0, -3.5f);
            // The UIButton's own click is switched off and a plain Button is added beside it; that
            // Button is what MainUI receives as startBtn.
            startButton.OnClick.Enabled = false;
            Button start = startButton.gameObject.Add<Button>();
            GameObject upgradeButton = Build.Button(mainView, "Upgrade", mainUI.OnClickUpgradeScenery, 2, -3.5f).gameObject;
            Animator upgradeAnimator = upgradeButton.Add<Animator>();
            // RemoveAd, Rank and Setting form the top row at y = 4, x = −2, 0 and 2; the upgrade
            // button's Animator and its cost and furniture name texts go to MainUI too.
            mainUI.Set("removeAd", Build.Button(mainView, "RemoveAd", mainUI.OnClickRemoveAD, -2, 4).gameObject)
                .Set("upgradeBtn", upgradeButton).Set("upgrade", upgradeAnimator).Set("startBtn", start)
                .Set("UpgradeCost", Build.Text(upgradeButton, "UpgradeCost")).Set("furnitureName", Build.Text(upgradeButton, "FurnitureName"))
                .Set("sceneryUI", scenery).Set("uiView", mainUIView);
            Build.Button(mainView, "Setting", mainUI.OnclickSetting, 2, 4);
            Build.Button(mainView, "Rank", mainUI.OnClickShowRank, 0, 4);

            GameObject upgradeView = Build.Child(canvas, "UpgradeView");
            UIView upgradeUIView = upgradeView.Add<UIView>();
            // The upgrade view has only its UIView and starts hidden.
            upgradeView.SetActive(false);

            GameObject accountView = Build.Child(canvas, "DayAccountView");
            UIView accountUIView = accountView.Add<UIView>();
            GameObject container = Build.Child(accountView, "Container");
            // The Container's Animator is attached to the end of the account view's show
            // behaviour.
            accountUIView.ShowBehavior.OnFinished.AnimatorEvents.Add(new AnimatorEvent { Animator = container.Add<Animator>() });
            DayAccountUI accountUI = accountView.Add<DayAccountUI>();
            // NextDay starts hidden; DayAccountUI receives it as nextDay and the view itself as
            // _pop.
            GameObject nextDay = Build.Button(accountView, "NextDay", accountUI.OnClickNextDay, 0, -3).gameObject;
            nextDay.SetActive(false);
            accountUI.Set("title", Build.Text(container, "Title")).Set("money", Build.Text(container, "DayMoney"))
                .Set("_roleBacklight", Build.Child(container, "RoleBacklight")).Set("nextDay", nextDay).Set("_pop", accountUIView);
            accountView.SetActive(false);

            GameObject assets = Build.Child(canvas, "PlayerAsset", 0, 4.5f);
            PlayerAsset playerAsset = assets.Add<PlayerAsset>().Set("money", Build.Text(assets, "Money")).Set("day", Build.Text(assets, "Day"));
            playerAsset.CoinTransform = Build.Child(assets, "Coin").transform;

            GameObject loading = Build.Child(canvas, "Loading");
            loading.SetActive(false);
            GameObject tutMask = Build.Child(canvas, "TutorialMask");
            tutMask.SetActive(false);
            Build.Child(canvas, "PopupCanvas").Add<RectTransform>();

            // The graph's nodes are None plus the three views; it starts at MainUI, the one view
            // not deactivated above.
            GraphController graph = canvas.Add<GraphController>();
            graph.AddNode("None").AddNode("MainUI", mainUIView).AddNode("UpgradeView", upgradeUIView).AddNode("DayAccount", accountUIView);
            graph.StartNodeName = "MainUI";

            // UIRoot is filled last, once every object it refers to exists.
            root.Set("mainUI", mainUI).Set("_dbMgr", deskBooks).Set("dayAccountUI", accountUI).Set("playerAsset", playerAsset)
                .Set("loading", loading).Set("gh", graph).Set("tutMask", tutMask);
            SceneScripts.AddToMain(cam);
            Build.Done();
        }

        /// <summary>A decoration bought with money (cost &gt; 0) or given as a reward (from the given upgrade level).</summary>
        static UpgradeUIObj Decoration(GameObject shop, string name, string term, int cost, int id, int deliverLevel)
        {
            GameObject go = Build.Child(shop, name);
            SpriteRenderer skin = Build.Child(go, "Skin").Add<SpriteRenderer>();
            // The sprite path comes from the object name while Name takes term; in the five calls
            // above both read Deco/ plus the name.
            skin.sprite = Build.Art("Deco/" + name);
            UpgradeUIObj deco = go.Add<UpgradeUIObj>();
            deco.Cost = cost;
            deco.Name = term;
            return deco.Set("skinsSource", new[] { skin.sprite }).Set("skinsRef", skin).Set("ID", id)
                .Set("deliverRwdLevel", deliverLevel);
        }

        static DeskRole Role(GameObject shop, Camera cam)
        {
            // The character stands one above the shop; its speech bubbles anchor at (−1.5, 1.5)
            // and (1.5, 1.5) around it.
            GameObject go = Build.Child(shop, "DeskRole", 0, 1);
            go.Add<Animator>().runtimeAnimatorController = Controllers.DeskRole();
            GameObject body = Build.Child(go, "Skeleton");
            body.Add<MeshRenderer>();
            // The Spine skeleton lives on a child with its MeshRenderer, while the Animator and
            // DeskRole stay on the parent.
            SkeletonAnimation skeleton = body.Add<SkeletonAnimation>();
            DeskRole role = go.Add<DeskRole>();
            return role.Set("skeletonAnimation", skeleton).Set("_cam", cam)
                .Set("pos1", Build.Child(go, "BubbleLeft", -1.5f, 1.5f).transform).Set("pos2", Build.Child(go, "BubbleRight", 1.5f, 1.5f).transform)
                .Set("upgradeItems", new List<DeskRole.upgradeItem>
                {
                    new DeskRole.upgradeItem { item = "Deco/Apron", cost = 200 },
                    new DeskRole.upgradeItem { item = "Deco/Hat", cost = 500 },
                });
        }

        static DeskBook Customer(GameObject desk, int index)
        {
            GameObject go = Build.Child(desk, "Customer" + (index + 1));
            GameObject stars = Build.Child(go, "Stars", 0, -0.8f);
            SpriteRenderer[] starRenderers = new SpriteRenderer[5];
            // Stars 0.3 apart: x = i × 0.3 − 0.6 gives −0.6, −0.3, 0, 0.3 and 0.6, centred on the
            // Stars object at y −0.8.
            for (int i = 0; i < 5; i++) starRenderers[i] = Build.Child(stars, "Star" + (i + 1), i * 0.3f - 0.6f, 0).Add<SpriteRenderer>();
            StarCtr starCtr = stars.Add<StarCtr>().Set("stars", starRenderers).Set("star", Build.Art("UI/star")).Set("grayStar", Build.Art("UI/star_gray"));
            TextMeshPro info = Build.Child(go, "Order", 0, 0.8f).Add<TextMeshPro>();
            // The customer is deactivated before DeskBook is added, so it stays hidden until
            // something activates it.
            go.SetActive(false);
            // Each customer holds two book objects, BookA and BookB, and a Light child.
            return go.Add<DeskBook>().Set("_light", Build.Child(go, "Light")).Set("_star", starCtr).Set("info", info)
                .Set("bookObjs", new List<GameObject> { Build.Child(go, "BookA"), Build.Child(go, "BookB") });
        }
    }
}
