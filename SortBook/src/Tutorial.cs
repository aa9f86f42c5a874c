/*
 * Drives the bubble tutorial. step indexes the localized dialog list and rises by one each time a
 * bubble is shown. autoShowBubble shows the next bubble and re-runs itself every autoNextStep
 * seconds; in the main scene it schedules the game start after the last main-scene step. Skip lets
 * the player advance early, but not during the cooldown set when a bubble is shown. The upgrade
 * tutorial is handled separately through static methods that toggle the UI mask and save flags.
 */
using SortBook;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Doozy.Engine.UI;

public class Tutorial : MonoBehaviour
{
    [SerializeField]
    private TutorialDialogSet dialogs;

    /// <summary>
    /// In the main scene, steps 0 to 3 are shown, which is 4 bubbles.
    /// </summary>
    private readonly int mainSceneTutSteps = 3+1;
    private readonly int totalStep = 4+1;
    public float cdTime = 1f;//上次对话发出后的cd
    private float _cdTime;
    public float autoNextStep = 2f;
    int step;


    private UIPopup curBubble;

    public static Tutorial Instance;

    private void Awake()
    {
        Instance = this;
    }


    void Update()
    {
        if (_cdTime > 0)
        {
            _cdTime -= Time.deltaTime;
        }
    }

    public void HideUI()
    {
    }
    public void ShowBubble()
    {
        StartCoroutine(autoShowBubble());
    }
    IEnumerator autoShowBubble()
    {
        // When step is 3 in the main scene, the running coroutines are stopped and enterGame is
        // scheduled to start the game after autoNextStep seconds.
        if (CurSceneIsMainScene() && step == mainSceneTutSteps - 1)
        {
            StopAllCoroutines();
            StartCoroutine(enterGame());
        }
        showNextBubble();
        // step has already been increased here, so the book slides in right after the bubble for
        // step 2 is shown.
        if(step == 3)
        {
            UIRoot.Instance.SlideInBook();
        }
        yield return new WaitForSeconds(autoNextStep);
        if (step >= totalStep) { StopAllCoroutines(); };
        // Stopping all coroutines before restarting keeps only one auto-advance loop running.
        StopAllCoroutines();
        StartCoroutine(autoShowBubble());
    }

    private bool CurSceneIsMainScene()
    {
        return SceneManager.GetActiveScene().name == "MainScene";
    }

    IEnumerator enterGame()
    {
        yield return new WaitForSeconds(autoNextStep);
        UIRoot.Instance.StartGame();
    }

    void showNextBubble()
    {
        if (ExsitBubble())
        {
            getCurBubble().Hide(false);
            // The bubble tutorial is saved as finished when the last bubble is hidden and step has
            // reached totalStep.
            if (step >= totalStep) { SaveData.playerData.FinishedBubbelTut(); };
        }
        // Once step reaches totalStep, no further bubbles are created.
        if (step < totalStep)
        {
            _cdTime = cdTime;
            var popUp = PopUp.Show(PopUpType.TutBubble);
            setCurBubble(popUp);

            PopUIBubble ui = popUp.GetUIController<PopUIBubble>();

            string content = loadContent(step);

            Vector3 pos = BubbleMgr.GetBubblePos(ui.GetContentParent(), 1);
            ui.Init(content,popUp,pos);
            // Incrementing after showing means step is the index of the next dialog.
            step++;
        }
    }


    bool ExsitBubble()
    {
        return getCurBubble() != null;
    }


    void setCurBubble(UIPopup _pop)
    {
        curBubble = _pop;
    }

    public static void FinishUpgrade()
    {
        // The mask is only turned off the first time the upgrade tutorial finishes.
        if (!SaveData.playerData.FinishUpgradeTut)
        {
            SaveData.playerData.FinishUpgradeTut = true;
            UIRoot.Instance.SetTutMaskEnable(false);
        }
    }

    internal static void ShowUpgradeTut()
    {
        UIRoot.Instance.SetTutMaskEnable(true);
    }

    internal static bool IfFinishTut()
    {
        return SaveData.playerData.IfFinishedTut();
    }

    UIPopup getCurBubble()
    {
        return curBubble;
    }

 
    public void Skip()
    {
        // Input during the cooldown after a bubble appears is ignored.
        if (_cdTime > 0) return;
        if (CurSceneIsMainScene())
        {
            // Before the last main-scene bubble, skipping restarts the loop, which shows the next
            // bubble at once.
            if (step < mainSceneTutSteps)
            {
                StopAllCoroutines();
                StartCoroutine(autoShowBubble());
            }
            else if (step == mainSceneTutSteps && !manullyEnterGame)
            {
                // The flag makes StartGame run only once from a skip, and stopping coroutines
                // first cancels any pending enterGame.
                manullyEnterGame = true;
                StopAllCoroutines();
                UIRoot.Instance.StartGame();
            }
        }else 
        {
            // Outside the main scene, skipping advances until step passes totalStep.
            if (step <= totalStep)
            {
                StopAllCoroutines();
                StartCoroutine(autoShowBubble());
            }
        }
    }
    bool manullyEnterGame;

    string loadContent(int step)
    {
        // step is the index into the dialog set; the term is translated through I2 Localization.
        return I2.Loc.LocalizationManager.GetTermTranslation( dialogs.dialog[step].mTerm);
    }
}
