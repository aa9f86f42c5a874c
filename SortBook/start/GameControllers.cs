/*
 * The animator controllers of a level: the paper box's packing steps (PaperBoxBehaviour on the states whose entry moves
 * the game on), the box and the tape (BoxBehaviour/TapBehaviour playing their Spine animations, whose completion sets
 * the next trigger), a book's flip and jump and the light frame's show (ending in OnShowFinish).
 */
using UnityEngine;

namespace SortBook.Start
{
    internal static class GameControllers
    {
        /// <summary>Open (the level starts) -Pack-> Close -closeAnimEnd-> tapeIn -tapeInEnd-> tapeIdle -tapeMoving-> tapeMoving
        /// -PackEnd-> packed -moveOut-> boxOutView -newGame-> Open.</summary>
        internal static RuntimeAnimatorController PaperBox()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            PaperBoxBehaviour step = ScriptableObject.CreateInstance<PaperBoxBehaviour>();
            c.State("empty").To("Open").When("startGame");
            c.State("Open", 1, "", step).To("Close").When("Pack");
            c.State("Close", 1, "", step).To("tapeIn").When("closeAnimEnd");
            c.State("tapeIn", 1, "", step).To("tapeIdle").When("tapeInEnd");
            c.State("tapeIdle").To("tapeMoving").When("tapeMoving");
            c.State("tapeMoving", 1, "", step).To("packed").When("PackEnd");
            c.State("packed").To("boxOutView").When("moveOut");
            c.State("boxOutView", 0.5f, "", step).To("Open").When("newGame");
            return c;
        }

        /// <summary>The box stands open (animation1) until it closes (animation2, whose end brings the tape in).</summary>
        internal static RuntimeAnimatorController Box()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            c.State("open", 1, "", Spine<BoxBehaviour>("animation1", true)).To("close").When("close");
            c.State("close", 1, "", Spine<BoxBehaviour>("animation2", false)).To("open").When("open");
            return c;
        }

        /// <summary>The tape comes in (animation1), waits for the gesture (animation2) and seals the box (animation3).</summary>
        internal static RuntimeAnimatorController Tap()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            c.State("hidden").To("swapIn").When("swapIn");
            c.State("swapIn", 1, "", Spine<TapBehaviour>("animation1", false)).To("idle").When("swapInAnimEnd");
            c.State("idle", 1, "", Spine<TapBehaviour>("animation2", true)).To("swap").When("swap");
            c.State("swap", 1, "", Spine<TapBehaviour>("animation3", false)).To("hidden").When("finish");
            return c;
        }

        static T Spine<T>(string anim, bool loop) where T : StateMachineBehaviour
        {
            T b = ScriptableObject.CreateInstance<T>();
            b.Set("anim", anim).Set("loop", loop).Set("hasAnim", true);
            return b;
        }

        /// <summary>A book stands still, turns upright when a reversed one is picked up, and jumps when the order is done.</summary>
        internal static RuntimeAnimatorController Book()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            c.State("Idle");
            c.State("Flip", 0.3f).Event(0.3f, "OnFlipEnd").To("Idle", true);
            c.State("Jump", 0.5f).To("Idle", true);
            return c;
        }

        /// <summary>The frame around a sorted run: a short, a longer or a starry show by the run's length, then it is removed.</summary>
        internal static RuntimeAnimatorController LightFrame()
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            AnimatorState wait = c.State("wait", 0.1f);
            for (int i = 1; i <= 3; i++)
            {
                wait.To("show" + i).When("show", AnimatorConditionMode.Equals, i);
                c.State("show" + i, 0.5f + 0.25f * i).Event(0.5f + 0.25f * i, "OnShowFinish");
            }
            return c;
        }
    }
}
