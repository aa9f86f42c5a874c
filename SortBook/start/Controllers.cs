/*
 * The animator controllers of the main scene: the day summary's steps (DayAccountBehaviour on each state, joined by the
 * triggers and bools the summary's scripts and popups set) and the character's idle loop (DeskRoleAnimator).
 */
using UnityEngine;

namespace SortBook.Start
{
    internal static class Controllers
    {
        internal static RuntimeAnimatorController DayAccount()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            DayAccountBehaviour step = ScriptableObject.CreateInstance<DayAccountBehaviour>();
            c.State("empty").To("bubble1").When("account");
            AnimatorState bubble1 = c.State("bubble1", 1, "", step);
            bubble1.To("accountIdle").When("firstDay");
            bubble1.To("bubble2").When("clickNextStep");
            bubble1.To("bubble2").When("autoNextStep");
            AnimatorState bubble2 = c.State("bubble2", 1, "", step);
            bubble2.To("eventChoice").When("clickNextStep");
            bubble2.To("eventChoice").When("autoNextStep");
            AnimatorState choice = c.State("eventChoice", 0.1f);
            choice.To("govRwdPop").When("showGov");
            choice.To("upgradePopup").When("showFurniture");
            AnimatorState gov = c.State("govRwdPop", 1, "", step);
            gov.To("accountIdle").When("getGovRwd");
            gov.To("GiveUpRwd").When("closeGovRwd");
            AnimatorState furniture = c.State("upgradePopup", 1, "", step);
            furniture.To("upgradeRwd").When("getUpgrade");
            furniture.To("GiveUpRwd").When("closeUpgrade");
            c.State("upgradeRwd").To("accountIdle").When("upgradeEnd");
            c.State("GiveUpRwd", 2, "", step).To("accountIdle", true);
            c.State("accountIdle", 1, "", step).To("empty").When("nextDay");
            return c;
        }

        internal static RuntimeAnimatorController DeskRole()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            c.State("idle_1", 2, "idle_1", Role("idle", true)).To("idlesEntry").When("Idles");
            AnimatorState entry = c.State("idlesEntry", 0.1f, "IdlesEntry", Role(null, false));
            for (int i = 2; i <= 4; i++)
            {
                entry.To("idle_" + i).When("randomAnim", AnimatorConditionMode.Equals, i - 2);
                c.State("idle_" + i, 2, "idle_" + i, Role("idle" + i, false)).To("idle_1").When("animEnd", AnimatorConditionMode.Greater, 2);
            }
            foreach (string action in new[] { "thumbUp", "newDay", "eventActions" })
            {
                c.anyState.To(action).When(action);
                c.State(action, 1.5f, "", Role(action, false)).To("idle_1", true);
            }
            return c;
        }

        static DeskRoleAnimator Role(string animation, bool loop)
        {
            DeskRoleAnimator b = ScriptableObject.CreateInstance<DeskRoleAnimator>();
            b.hasAnim = animation != null;
            b.animName = animation;
            b.loop = loop;
            return b;
        }
    }
}
