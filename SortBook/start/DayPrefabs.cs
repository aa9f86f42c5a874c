/*
 * The day summary's reward popups: the mail reward (Popups/shiZhengJiangLi, PopupGovRwd) and the furniture gift
 * (Popups/juanJiaJu, PopupfurnitureUI). Each opens with its Open button and is given up with its GiveUp button.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class DayPrefabs
    {
        internal static void Register()
        {
            Build.Popup("shiZhengJiangLi", (go, popup) =>
            {
                PopupGovRwd gov = go.Add<PopupGovRwd>();
                GameObject closed = Build.Child(go, "Closed"), opened = Build.Child(go, "Opened");
                opened.SetActive(false);
                popup.Label(Build.Text(opened, "Amount"));
                Reward(go, gov, popup, closed, opened, "OnClickAdOpenRwd")
                    .Set("msgText", Build.Text(go, "Message")).Set("titleOpen", Build.Text(opened, "Title"))
                    .Set("titleClose", Build.Text(closed, "Title"));
            });

            Build.Popup("juanJiaJu", (go, popup) =>
            {
                PopupfurnitureUI furniture = go.Add<PopupfurnitureUI>();
                GameObject closed = Build.Child(go, "Closed"), opened = Build.Child(go, "Opened");
                opened.SetActive(false);
                Reward(go, furniture, popup, closed, opened, "OnClickAdRwd")
                    .Set("msgText", Build.Text(go, "Message")).Set("title", Build.Text(go, "Title"));
            });
        }

        /// <summary>What both reward popups hold: the open and give-up buttons, the closed and opened looks, the ad icon.</summary>
        static T Reward<T>(GameObject go, T script, UIPopup popup, GameObject closed, GameObject opened, string openHandler) where T : MonoBehaviour
        {
            GameObject open = Build.Button(go, "Open", script, openHandler).gameObject;
            Image openImage = open.Add<Image>();
            GameObject giveUp = Build.Child(go, "CloseArea");
            popup.Data.Buttons.Add(Build.Button(giveUp, "GiveUp", null));
            ParticleSystem effect = Build.Child(go, "Effect").Add<ParticleSystem>();
            return script.Set("eventRwdMsgs", Build.Load<EventRwdMsg>("ConfigSets/EventRwdMsg")).Set("yellow", Build.Art("UI/button_yellow"))
                .Set("getRwdImage", openImage).Set("close", closed).Set("open", opened).Set("adIcon", Build.Child(open, "AdIcon"))
                .Set("uiPopup", popup).Set("closeObj", giveUp).Set("uiEffect", effect);
        }
    }
}
