/*
 * The prefabs the game instantiates by name: the popups under Popups/<name> (their labels and buttons listed in the
 * order the scripts fill and wire them, or set on the script's fields) and the tip under GameTips/Tip.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class Prefabs
    {
        /// <summary>
        /// Registers the popups through Build.Popup and the tip through Host.Player, whose prefab
        /// is also put under GameTips/Tip.
        /// </summary>
        internal static void Register()
        {
            Bubble("Bubble", false);
            // The tutorial bubble differs only by its Skip button.
            Bubble("TutBubble", true);

            Build.Popup("RollingMoney", (go, popup) =>
            {
                PlayerAsset asset = go.Add<PlayerAsset>().Set("money", Build.Text(go, "Money"));
                // The popup reuses PlayerAsset as a money counter with its coin.
                asset.CoinTransform = Build.Child(go, "Coin").transform;
            });

            Build.Popup("OfflineRwd", (go, popup) =>
            {
                go.Add<PopupOfflineRwd>().Set("m_pop", popup);
                // One label, Amount, and two buttons in the order Claim, then Close.
                popup.Label(Build.Text(go, "Amount"));
                popup.Data.Buttons.Add(Build.Button(go, "Claim", null));
                popup.Data.Buttons.Add(Build.Button(go, "Close", null));
            });

            Build.Popup("adtest", (go, popup) =>
            {
                popup.Label(Build.Text(go, "AdTitle"));
                Text countDown = Build.Text(go, "CountDown");
                // CountDown is both the popup's second label and the Ad script's countdown text.
                popup.Label(countDown);
                go.Add<Ad>().Set("countDownUI", countDown);
                popup.Data.Buttons.Add(Build.Button(go, "Close", null));
            });

            Build.Popup("Setting", (go, popup) =>
            {
                PopupSetting setting = go.Add<PopupSetting>();
                setting.Set("open", Build.Art("UI/switch_on")).Set("close", Build.Art("UI/switch_off"))
                    .Set("openColor", "5FB85A").Set("closeColor", "D9534F")
                    .Set("languageText", Build.Text(Build.Button(go, "Language", setting, "OnClickChangeLanguage").gameObject, "LanguageName"))
                    .Set("verison", Build.Text(go, "Version"));
                // Music, Sound and Vibrate each get a switch on the same PopupSetting.
                Switch(go, setting, "Music", "music");
                Switch(go, setting, "Sound", "sound");
                Switch(go, setting, "Vibrate", "vibrate");
                Build.Button(go, "Restore", setting, "OnClickRestorePurchase");
                Build.Button(go, "MoreGame", setting, "OnClickMoreGame");
                // Close calls the popup's own Hide instead of a PopupSetting handler.
                Build.Button(go, "Close", popup, "Hide");
            });

            GameObject tip = Host.Player.MakePrefab("Tip", go =>
            {
                GameObject text = Build.Child(go, "Text");
                go.Add<PopUpTipsUI>().Set("text", text).Set("content", text.Add<Text>());
                Animation show = go.Add<Animation>();
                // The show clip is also the default clip and lasts 1.5 s, ending in a hide event.
                show.clip = show.AddClip("show", 1.5f).Event(1.5f, "hide");
            });
            Host.Player.RegisterResource("GameTips/Tip", tip);
        }

        /// <summary>A settings switch: a button whose image shows on or off, with its On and Off labels.</summary>
        static void Switch(GameObject popup, PopupSetting setting, string name, string field)
        {
            // For name Music and field music this wires OnClickMusic and fills music,
            // musicOpenText and musicCloseText.
            GameObject button = Build.Button(popup, name, setting, "OnClick" + name).gameObject;
            button.Add<Image>();
            setting.Set(field, button.Add<Button>()).Set(field + "OpenText", Build.Text(button, "On", "On"))
                .Set(field + "CloseText", Build.Text(button, "Off", "Off"));
        }

        /// <summary>A speech bubble: its first child holds the message label, which PopUIBubble places beside the character.</summary>
        static void Bubble(string name, bool skip)
        {
            Build.Popup(name, (go, popup) =>
            {
                GameObject content = Build.Child(go, "Content");
                Text message = Build.Text(content, "Message");
                // A RectTransform is added to the message's object and read back for PopUIBubble's
                // message field.
                message.gameObject.Add<RectTransform>();
                PopUIBubble bubble = go.Add<PopUIBubble>().Set("message", message.GetComponent<RectTransform>());
                // The same message text is also the popup's only label.
                popup.Label(message);
                // Only TutBubble passes skip as true.
                if (skip) Build.Button(go, "Skip", bubble, "OnClickSkip");
            });
        }
    }
}
