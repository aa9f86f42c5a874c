/*
 * Plays a fade-in, fade-out and idle sequence on a persistent transition object and hands back two
 * callbacks. OnTotalBlack runs the action given for the fully black moment, and FinishAnima runs
 * the end action and sets the finished flag that FadeOutEnd reports.
 */
using System;
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    [SerializeField]
    private Animation m_animation;
    string fadeIn = "SceneTransitionFadeIn";
    string fadeOut = "SceneTransitionFadeOut";
    string idle = "SceneTransitionIdle";
    Action animaFinished;
    Action totalBlack;
    bool finish;


    public static SceneTransition Instance;
    private void Awake()
    {
        Instance = this;
        // The parent is kept across scene loads so the transition survives the scene changes it
        // covers.
        DontDestroyOnLoad(transform.parent);
    }

    public void PlayTransition(Action _totalBlack, Action _animaFinished)
    {
        // Resetting the flag makes FadeOutEnd false until FinishAnima runs for this transition.
        finish = false;
        totalBlack = _totalBlack;
        animaFinished = _animaFinished;
        m_animation.Play(fadeIn);
        // The queued clips play after the fade-in in order: fade-out, then idle.
        m_animation.PlayQueued(fadeOut);
        m_animation.PlayQueued(idle);
    }

    public void FinishAnima()
    {
        animaFinished?.Invoke();
        finish = true;
    }
    public void OnTotalBlack()
    {
        totalBlack?.Invoke();
    }

    internal bool FadeOutEnd()
    {
        return finish;
    }
}
