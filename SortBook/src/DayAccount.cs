/*
 * Starts the end-of-day account sequence and answers the reward buttons by setting triggers on the
 * Animator of the same GameObject. Each public method fires one trigger, and some also make
 * DeskRole speak a line and play a voice clip. The Animator states then carry the sequence
 * forward. Instance is set in Awake, so no caller can use it before this component has woken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SortBook;

public class DayAccount : MonoBehaviour
{
    
    
    /// <summary>
    /// Set in Awake without any check, so if a second DayAccount wakes it replaces the first.
    /// </summary>
    public static DayAccount Instance;
    Animator _animator;
    [SerializeField]
    private float autoNextStep = 2;
    private void Awake()
    {
        Instance = this;
        _animator = GetComponent<Animator>();
    }

    public void Show()
    {
        // Firing "account" starts the account states in the Animator; the view switch and its
        // animation run in the same frame.
        _animator.SetTrigger("account");

        UIRoot.Instance.Switch2AccountView();
        UIRoot.Instance.ShowAccountViewAnim();
    }

    IEnumerator show()
    {
        UIRoot.Instance.Switch2AccountView();

        DeskRole.Instance.Talk(DialogType.account1, -1);
        yield return new WaitForSeconds(autoNextStep);
        DeskRole.Instance.Talk(DialogType.account2, 1);
       
        yield return new WaitForSeconds(autoNextStep);
        

    }

    public void GiveUpGovRwd()
    {
        _animator.SetTrigger("closeGovRwd");
    }

    public void GiveUpUpgradeRwd()
    {
        _animator.SetTrigger("closeUpgrade");
    }

    /// <summary>
    /// Closes the reward with "getGovRwd", then has the desk role speak an end-of-event line with
    /// voice v1; GetUpgradeRwd does the same with "getUpgrade".
    /// </summary>
    public void GetGovRwd()
    {
        _animator.SetTrigger("getGovRwd");
        DeskRole.Instance.Talk(DialogType.endEventDialog, -1);
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v1);
    }
    public void GetUpgradeRwd()
    {
        _animator.SetTrigger("getUpgrade");
        DeskRole.Instance.Talk(DialogType.endEventDialog, -1);
        AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v1);
    }
    
    public void Back2AccountView()
    {
        _animator.SetTrigger("upgradeEnd");
    }
    public void Set2NextDay()
    {
        _animator.SetTrigger("nextDay");
    }
}
