/*
 * Drives three Spine graphics: the combo effect, the ready-go intro and the end-of-level
 * accounting animation. It also switches the main loop to the gaming and accounting states.
 * PlayCombo maps the combo count to a tier, plays that tier's sound and plays the animation named
 * after the tier. PlayGameEndAnim waits out the first clip's length before it enters
 * AccountingState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SortBook;
using Spine.Unity;

public class ComboEffectCtr : MonoBehaviour
{
    [SerializeField] private SkeletonGraphic comboEffect;
    [SerializeField] private SkeletonGraphic readygoEffect;
    [SerializeField] private SkeletonGraphic accountAnimation;

    /// <summary>
    /// -1 means no combo yet, so the first AddCombo brings it to 0.
    /// </summary>
    private int Combo = -1;

    /// <summary>
    /// PlayCombo passes member names through ToString as Spine animation names, so renaming one
    /// needs a matching animation.
    /// </summary>
    private enum ComboLevel{ None, nice, cool, great, excellent, awesome }

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one used.
    /// </summary>
    public static ComboEffectCtr Instance;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        PlayCombo();
    }

    public void AddCombo()
    {
        Combo++;
    }
    public void ClearCombo()
    {
        Combo = -1;
    }

    internal void SeAnimationIdle()
    {
        comboEffect.AnimationState.SetAnimation(0, "None", false);
    }

    /// <summary>
    /// Thresholds: below 5 is None, 5-7 nice, 8-10 cool, 11-14 great, 15-17 excellent, and 18 and
    /// above awesome. For example, Combo 12 gives great.
    /// </summary>
    ComboLevel GetComboLevel()
    {
        ComboLevel _com = ComboLevel.None;

        if (Combo >= 5 && Combo < 8)
        {
            _com = ComboLevel.nice;
        }
        else if (Combo >= 8 && Combo < 11)
        {
            _com = ComboLevel.cool;
        }
        else if (Combo >= 11 && Combo < 15)
        {
            _com = ComboLevel.great;
        }
        else if (Combo >= 15 && Combo < 18)
        {
            _com = ComboLevel.excellent;
        }
        else if (Combo >= 18)
        {
            _com = ComboLevel.awesome;
        }

        return _com;
    }
    public void PlayCombo()
    {
        ComboLevel _com = GetComboLevel();

        switch (_com)
        {
            case ComboLevel.nice:
                AudioPlayer.instance.PlayCombo(1);
                break;
            case ComboLevel.cool:
                AudioPlayer.instance.PlayCombo(2);
                break;
            case ComboLevel.great:
                AudioPlayer.instance.PlayCombo(3);
                break;
            case ComboLevel.excellent:
                AudioPlayer.instance.PlayCombo(4);
                break;
            case ComboLevel.awesome:
                AudioPlayer.instance.PlayCombo(5);
                break;
            case ComboLevel.None:
                break;
        }

        // The None tier plays an animation called "None", the same one the reset methods use to
        // idle the track.
        comboEffect.AnimationState.SetAnimation(0, GetComboLevel().ToString(), false);
    }

    internal void PlayReady()
    {
        setGamingState();
    }

    internal void PlayGameEndAnim()
    {
     Spine.TrackEntry _t= accountAnimation.AnimationState.SetAnimation(0, "jiesuan", false);
        // Queues the looping follow-up clip after the first one on the same track.
        accountAnimation.AnimationState.AddAnimation(0,"jiesuan2",true,0);
        // Waits only for the first clip's duration, so the state change happens as the looping
        // clip begins.
        StartCoroutine(yieldSeconds(_t.Animation.Duration,change2AccountingState));
    }

    void change2AccountingState()
    {
        GameMainLoop.Instance.ChangeToState(new AccountingState());
    }
    void setGamingState()
    {
       GameMainLoop.Instance.ChangeToState(new GamingState());
    }
    IEnumerator yieldSeconds(float sec, System.Action callBack)
    {
        yield return new WaitForSeconds(sec);
        callBack();
    }

    public void ResetEffect()
    {
        comboEffect.AnimationState.SetAnimation(0, "None", false);
        accountAnimation.AnimationState.SetAnimation(0, "None", false);
        readygoEffect.AnimationState.SetAnimation(0, "None", false);
    }
}
