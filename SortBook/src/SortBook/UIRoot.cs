/*
 * Coordinates the scene's UI from a single UIRoot. Start waits until GameMainLoop reports it is
 * initialized and refreshes the main UI. It then picks one opening: the intro tutorial when it is
 * unfinished, the day summary when a day has passed, or otherwise today's level laid out without a
 * slide-in. The other methods move the Doozy graph to named nodes and forward calls to the main
 * UI, the desk books and the day summary, and they always load the level for SaveData's current
 * day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SortBook
{
    public class UIRoot : MonoBehaviour
    {
        [SerializeField] private MainUI mainUI;
        [SerializeField] private DeskBookMgr _dbMgr;
        [SerializeField] private DayAccountUI dayAccountUI;
        [SerializeField] private PlayerAsset playerAsset;
        [SerializeField] private GameObject loading;
        [SerializeField] private Doozy.Engine.Nody.GraphController gh;
        [SerializeField] private GameObject tutMask;

        public static UIRoot Instance;

        public Camera UICam;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Nothing below runs until GameMainLoop is initialized.
        /// </summary>
        IEnumerator Start()
        {
            yield return new WaitUntil(() => 
            {
                return GameMainLoop.Instance.Initialized;
            });

            mainUI.Init();
            UpdateUIData();

            CheckIfPassDay();

            if (!SaveData.playerData.FinishTut)
            {
                //启动初始剧情
                gh.GoToNodeByName("None");
                yield return new WaitUntil(()=>{
                    return SceneTransition.Instance.FadeOutEnd();
                });
                // The bubble appears only after the scene fade-out has finished.
                Tutorial.Instance.ShowBubble();
            }
            else if(CheckIfPassDay())
            {
                DayAccount.Instance.Show();
                // 顯示昨日結算畫面
                _dbMgr.NoneBook();
                // The start button stays disabled while the summary is shown.
                InteractiveStartBtn(false);
            
            }
            else
            {
                // Passing false here, where SlideInBook and enteringNewDay pass true, decides
                // whether the books slide in.
                _dbMgr.Init(GetBigLevelCurDay(), false, null);
            }
        }

        // mainUI 進入遊戲本題
        public void SlideInBook()
        {
            _dbMgr.Init(GetBigLevelCurDay(), true, null);
        }

        // 開始今日的遊戲
        private static BigLevel GetBigLevelCurDay()
        {
            int curBigNum = SaveData.playerData.CurDay;
            return LevelManager.Instance.GetBigLevel(curBigNum);
        }

        internal void Transit2MainUI(System.Action switch2MainUICallBack)
        {
            // 主要功能 開啟今天關卡
            // 進入開始場景
            SceneTransition.Instance.PlayTransition((System.Action)showMainUI + switch2MainUICallBack, enteringNewDay);
        }

        internal void ShowNextDayBtn()
        {
            dayAccountUI.ShowNextDay();
        }

        private void showMainUI()
        {
            gh.GoToNodeByName("MainUI");
            
        }
        // 進入新的一天
        private void enteringNewDay()
        {
            // 開始關卡
            // 執行今日啟始動畫
            _dbMgr.Init(GetBigLevelCurDay(), true, checkIfShowUpgradeTut);

            AudioPlayer.instance.PlayNewDay();

            // 今天起頭
            DeskRole.Instance.Talk(DialogType.startNewDay, 1);

            AudioPlayer.instance.PlayManVoice(AudioPlayer.ManVoice.v4);
        }

        // 顯示升級教學提示
        private void checkIfShowUpgradeTut()
        {
            if (!Tutorial.IfFinishTut())
            {
                Tutorial.ShowUpgradeTut();
                DeskRole.Instance.Talk(DialogType.upgradeTut, -1);
            }
        }

        internal void Switch2UpgradeView()
        {
            gh.GoToNodeByName("UpgradeView");
        }

        internal void CheckOfflinePop()
        {
            mainUI.checkShowOffline();
        }

        // 昨日結算用的切換
        internal void Switch2MainView()
        {
            showMainUI();
        }

        public void Switch2AccountView()
        {
            // 昨日結算 每天 只會出現一次
            DayAccountChecker.SetPassed();

            // SetPassed has already run at this point, so later CheckIfPassDay calls return false.
            gh.GoToNodeByName("DayAccount");
            
            // 今日第一次進遊戲的時候檢查
            int yesterDay = SaveData.playerData.YesterDay();

            // 要進行轉換關卡畫面
            dayAccountUI.Init(yesterDay);
        }

        public void ShowAccountViewAnim()
        {
            dayAccountUI.ShowAnim();
        }

        public bool CheckIfPassDay()
        {
            return DayAccountChecker.IfPassingDay();
        }

        internal Transform CoinTransform()
        {
            return playerAsset.CoinTransform;
        }

        internal void StartGame()
        {
            // 消失按紐 讓 role acting
            mainUI.EnterGame();
        }

        public void UpdateUIData()
        {
            mainUI.Refresh();
            playerAsset.Reresh();
        }

        public void SetActiveLoading(bool active)
        {
            loading.SetActive(active);
        }

        public void InteractiveStartBtn(bool active)
        {
            mainUI.SetStartBtnInterActive(active);
        }

        public void SetTutMaskEnable(bool active)
        {
            tutMask.SetActive(active);
        }
    }
}
