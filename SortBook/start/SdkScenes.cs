/*
 * The SDK's test scenes: the launch screen, the publishing test screen and the native ad test screen. Each is a canvas
 * holding the test script, its log text and a button per handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    /// <summary>
    /// Builds the SDK test scenes, each with a canvas root that carries a RectTransform. Launch and
    /// PubTest put their test script on that canvas, give the script a "Log" text as its logText,
    /// and wire one button to each of its handlers. AdTest instead sizes the canvas to 1080 by 1920
    /// and places a 1000 by 500 native ad container, with an Image, in it; the container's slot id
    /// comes from the NativeAD field of the "MediaConfig" MediationConfiguration resource. Show and
    /// Hide buttons drive the container. Each method calls Build.Done once its last object is made.
    /// </summary>
    internal static class SdkScenes
    {
        internal static void Launch()
        {
            GameObject canvas = Build.Root("Canvas");
            canvas.Add<RectTransform>();
            APSDKLaunch launch = canvas.Add<APSDKLaunch>();
            launch.logText = Build.Text(canvas, "Log");
            Build.Button(canvas, "ADTest", launch.gotoADTestScene);
            Build.Button(canvas, "PubTest", launch.gotoPubTestScene);
            Build.Button(canvas, "WebView", launch.startWebView);
            Build.Done();
        }

        internal static void PubTest()
        {
            GameObject canvas = Build.Root("Canvas");
            canvas.Add<RectTransform>();
            APSDKPubTest test = canvas.Add<APSDKPubTest>();
            test.logText = Build.Text(canvas, "Log");
            Build.Button(canvas, "pay", test.pay);
            Build.Button(canvas, "checkOrder", test.checkOrder);
            Build.Button(canvas, "redeemCode", test.redeemCode);
            Build.Button(canvas, "pauseGame", test.pauseGame);
            Build.Button(canvas, "exitGame", test.exitGame);
            Build.Button(canvas, "clearLog", test.clearLog);
            Build.Button(canvas, "showChannelID", test.showChannelID);
            Build.Button(canvas, "loadIAP", test.loadIAP);
            Build.Done();
        }

        internal static void AdTest()
        {
            GameObject canvas = Build.Root("Canvas");
            RectTransform canvasRect = canvas.Add<RectTransform>();
            canvasRect.sizeDelta = new Vector2(1080, 1920);
            GameObject slot = Build.Child(canvas, "NativeContainer", 0, -660);
            RectTransform slotRect = slot.Add<RectTransform>();
            slotRect.sizeDelta = new Vector2(1000, 500);
            slot.Add<Image>();
            NativeContainer container = slot.Add<NativeContainer>();
            container.slotId = Build.Load<MediationConfiguration>("MediaConfig").NativeAD;
            container.canvas = canvasRect;
            container.rectTransform = slotRect;
            Build.Button(canvas, "Show", () => container.Show());
            Build.Button(canvas, "Hide", () => container.Hide());
            Build.Done();
        }
    }
}
