/*
 * Keeps the app-wide loop: a static flag for the picking, moving and put-down state, and a
 * persistent MonoBehaviour. That object sets the frame rate, owns and ticks the state machine,
 * starts the platform services and loads saved data. It saves on losing focus, on pausing and on
 * quitting. Each save is gated on initialized, which loadData sets only after SaveData.Load, so
 * nothing is written before the data is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

namespace SortBook
{
    public class GameState
    {
        static State curState = State.None;

        /// <summary>
        /// Setting the state it already holds returns early.
        /// </summary>
        public static void SetState(State _s)
        {
            if (curState == _s)
            {
                return;
            }
            curState = _s;
            switch (curState)
            {
                case State.None:
                    break;
                case State.PickingUp:
                    break;
                case State.Moving:
                    break;
                case State.PutDown:
                    break;
            }
        }
        public static State GetState()
        {
            return curState;
        }

        public enum State
        {
            None,
            PickingUp,
            Moving,
            PutDown
        }
    }

    public class GameMainLoop : MonoBehaviour
    {
        /// <summary>
        /// Set by loadData after SaveData.Load; until then, every lifecycle save hook returns
        /// early.
        /// </summary>
        bool initialized = false;
        public bool Initialized
        {
            get
            {
                return initialized;
            }
        }
        public bool ShowFakeAd;

        StateMachine stateMachine = null;

        public Action OnBookCaseUpdate;
        public static GameMainLoop Instance;

        [Header("测试关卡")]
        public bool TestLevel;

        
        public enum Scene
        {
            Loading,
            MainUI,
            Game
        }
        /// <summary>
        /// Static, so it survives scene loads; SetFromScene writes it and GetFromScene reads it.
        /// </summary>
        private static Scene fromScene;

        #region 生命周期
        private void Awake()
        {
            Application.targetFrameRate = 60;
            Instance = this;
            // Keeps this object and its state machine alive across scene changes.
            DontDestroyOnLoad(gameObject);
            stateMachine = new StateMachine();
        }

        void Start()
        {
            Mediation.Init("MediaConfig", null);
            GameCenter.Init();
            GameNotify.Init();
            IAP.Init();
            TimeValidator.Init();
            // Data is loaded after the services start and before the new-day check.
            loadData();

            if (TimeChecker.IsNewDay())
            {
                refreshData();
            }

            Tenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
            instance.Connect();
            
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
            BuglyAgent.EnableExceptionHandler();
        }

        // Update is called once per frame
        void Update()
        {
            stateMachine.Update();
            Debug.Log("main ui showed offline" + MainUI.hasCheckedIfShowOfflinePop);
        }

        public void ChangeToState(IState newState)
        {
            stateMachine.ChangeToState(newState);
        }

        void refreshData()
        {
        }

        void loadData()
        {
            SaveData.Load();
            initialized = true;
        }

        void OnApplicationFocus(bool focusStatus)
        {
            if (!initialized)
            {
                return;
            }

            // Losing focus saves data and stamps the offline time. Regaining focus in MainScene
            // rechecks the offline popup.
            if (!focusStatus)
            {
                SaveData.Save();
                saveOfflineTimeStamp();
                
                return;
            }
            if (SceneManager.GetActiveScene().name == "MainScene")
            {
                UIRoot.Instance.CheckOfflinePop();  //退后台再次打开后 再次进入游戏前判断一次是否离线
            }
        }

        private static void saveOfflineTimeStamp()  //记录关闭游戏时间戳
        {
            // The invariant culture keeps the stored text independent of the device locale.
            // Resetting the flag makes the main UI check the offline popup again.
            SaveData.OffLineTimeStamp = TimeValidator.Instance.GetRealTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
            MainUI.hasCheckedIfShowOfflinePop = false;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (!initialized)
            {
                return;
            }

            // Only the move into pause saves; resuming does nothing here.
            if (pauseStatus)
            {
                SaveData.Save();
                saveOfflineTimeStamp();

                Tenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");
                instance.Connect();
            }
        }

        void OnApplicationQuit()
        {
            if (!initialized)
            {
                return;
            }

            SaveData.Save();

            saveOfflineTimeStamp();
        }
        #endregion
        /// <summary>
        /// Notifies the OnBookCaseUpdate listeners; nothing happens when none are attached.
        /// </summary>
        internal void RefreshBookCase()
        {
            OnBookCaseUpdate?.Invoke();
        }

        internal void LoadNextLevel()
        {

        }
        public static void SetFromScene(Scene from)
        {
            fromScene = from;
        }
        
        internal static Scene GetFromScene() { return fromScene; }
    }
}
