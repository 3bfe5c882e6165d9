/*
 * Runs the single-player five-in-a-row screen: the start menu, the in-game panels, the result
 * dialog and the player's per-turn countdown, and it passes moves, undo and resignation on to
 * MainLoopBehaviour. Awake finds every widget by scene name, attaches listeners, skins the widgets
 * through LoadTool and UiTool, builds the board, and loads the configured scene, effects and AI
 * feedback animation frames. Start then shows the menu. Starting a game reads the three toggle
 * groups into DifficultyLevel, IsBlack and IsFirst, copies the difficulty to Config.SearchDeep and
 * runs MainLoopBehaviour.Restart, whose callback starts the player's clock. Update ticks TimerTask
 * once a second, and TimerTask counts the clock down, freezes it while a dialog is open and makes
 * the player lose when it runs out. The public result, confirm-state and step-text methods are
 * open to other code through the static Instance.
 */
using System;
using NDPluginsKit.Context;
using Newtonsoft.Json.Linq;
using ObsaVia.FiveChess.Game;
using ObsaVia.FiveChess.Game.MainLoop;
using ObsaVia.FiveChess.Game.Model;
using ObsaVia.FiveChess.Logic;
using ObsaVia.FiveChess.Logic.AI;
using ObsaVia.FiveChess.Logic.Match;
using UnityEngine;
using UnityEngine.UI;

namespace ObsaVia.FiveChess
{
    public class DlgFiveChessMainNew : MonoBehaviour
    {
        #region 变量定义

        /// <summary>
        /// Set in Awake to the latest instance, so if two of these components exist the one that
        /// woke last wins. It gives other code access to the public result, confirm and step
        /// methods.
        /// </summary>
        public static DlgFiveChessMainNew Instance { get; private set; }

        //当前倒计时时间
        public int CurrentCountDownTime = -1;

        // 难度等级
        public int DifficultyLevel = 5;

        // 是否执黑
        public bool IsBlack = true;
        // 是否先手
        public bool IsFirst = true;
        /// <summary>
        /// Seconds until the next TimerTask tick. Update counts it down and refills it to 1.
        /// Starting, pausing and resuming the clock set it to 1.1, so the first decrement after any
        /// of these comes slightly later than a full second.
        /// </summary>
        private float _timer = 1f;
        /// <summary>
        /// Master switch for the clock. It is true from PlayerStartCountDownTime until the time
        /// runs out. Pausing only hides the countdown panel, which TimerTask also checks, so this
        /// flag stays true across pauses.
        /// </summary>
        private bool _workCountDownTime ;
        private string _lobbyAssetResPath;

        /// <summary>
        /// Confirm dialog found under the MainCanvas-tagged object. Retract and defeat share this
        /// one instance by reassigning its Yes and No actions, and TimerTask freezes the clock
        /// while it is visible.
        /// </summary>
        private DlgConfirm _dlgConfirm;

        //界面ui
        private Transform _tHead;
        private Button _btnMusicClose;
        private Button _btnMusicOpen;
        private Transform _tStartDialogTransform;
        private Image _imgStartDialogMainBg;
        private Transform _tStartDialog;
        private Image _imgStartDialogBackground;
        private Button _btnStartMusicClose;
        private Button _btnStartMusicOpen;
        private Image _imgDifficultyTitle;
        private ToggleGroup _toggleGroupDifficulty;
        private Toggle _toggleDifficultySimple;
        private Toggle _toggleDifficultyMedium;
        private Toggle _toggleDifficultyHard;
        private Image _imgSelectChessTitle;
        private ToggleGroup _toggleGroupSelectChess;
        private Toggle _toggleWhiteChess;
        private Toggle _toggleBlackChess;
        private Image _imgWhiteChess;
        private Text _textWhiteChessName;
        private Image _imgBlackChess;
        private Text _textBlackChessName;
        private Image _imgPriorityTitle;
        private ToggleGroup _toggleGroupPrioritySetting;
        private Toggle _togglePriorityFirst;
        private Toggle _togglePriorityAfter;
        private Button _btnStartGame;
        private Text _textStartGame;

        private Transform _tPlayingMain;
        private Image _imgPlayerBg;
        private Image _imgPlayerLogoBg;
        private Image _imgPlayerLogo;
        private Text _textPlayerName;
        private Text _textPlayerStep;
        private Text _textPlayerStepTitle;
        private Image _imgPlayerChessLogoBg;
        private Image _imgPlayerChessLogo;
        private Image _imgPlayerChessNameBg;
        private Text _textPlayerChessName;
        private Transform _tPlayerCountDown;
        private Image _imgPlayerCountDown;
        private Text _textPlayerCountDown;

        private Image _imgAiBg;
        private Image _imgAiLogo;
        private AnimationController _aniBrow;
        private Text _textAiName;
        private Text _textAiStep;
        private Text _textAiStepTitle;
        private Image _imgAiChessLogoBg;
        private Image _imgAiChessLogo;
        private Image _imgAiChessNameBg;
        private Text _textAiChessName;
        private Transform _tAiToast;
        private Image _imgAiToastBackground;
        private Text _textAiToast;


        private Transform _tFoot;
        private Button _btnChessConfirmYes;
        private Text _textChessConfirmYes;
        private Button _btnRetract;
        private Text _textRetract;
        private Button _btnDefeat;
        private Text _textDefeat;

        private Transform _tChessResultDialog;
        private Image _imgChessResultMask;
        private Image _imgResultDialogBg;
        private Text _textChessResult;
        private Button _btnBackToHome;
        private Text _textBackToHome;
        private Button _btnPlayAgain;
        private Text _textPlayAgain;
        private Image _imgChessResultBg;
        private Text _textChessResultTitle;
        #endregion

        #region 生命周期
        /// <summary>
        /// Full turn length read from ruleData/countdown. A new game or a confirmed move restarts
        /// the clock from this value.
        /// </summary>
        private int _playerCountDownTime;
        private Sprite _whiteChessSprite;
        private Sprite _blackChessSprite;

        //特效destroy后实例重用问题
        GameObject InstantiateEffect(GameObject effObj,string effName)
        {
            // A missing effect prefab yields null, so the MainLoopResource slot the caller writes
            // back into stays null.
            if(effObj==null)return null;
            var effEntity = Instantiate(effObj);
            // The clone is parented to the parent of the tagged MainCanvas, which makes it a
            // sibling of the canvas rather than a child of it.
            var effparent = GameObject.FindWithTag("MainCanvas");
           
            effEntity.transform.SetParent(effparent.transform.parent);
            effEntity.name = effName;
            // Scales the clone to one twentieth (0.05) on every axis, places it 10 units below the
            // new parent's origin and clears its rotation.
            effEntity.transform.localScale = new Vector3(1.0f / 20.0f, 1.0f/20.0f, 1.0f / 20.0f);
            effEntity.transform.localPosition = new Vector3(0.0f, -10.0f, 0.0f);
            effEntity.transform.localEulerAngles = Vector3.zero;
            // Only direct children are re-centred and un-rotated; deeper descendants keep their
            // own local offsets.
            var childCount = effEntity.transform.childCount;
            for (var i = 0; i < childCount; i++)
            {
                var trans = effEntity.transform.GetChild(i);
                trans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                trans.localEulerAngles = Vector3.zero;
            }

            // The caller stores this clone back into MainLoopResource, replacing the prefab
            // reference it passed in.
            return effEntity;
        }

        protected void Awake()
        {
            Instance = this;
            _lobbyAssetResPath = Application.dataPath + "/LobbyAssetRes/Texture/FiveChess/";
            // InitView has to run before InitListener, RobotToast.Init and the skinning in
            // InitPlayerInfo, because all of them read the widget fields it fills.
            InitView();
            InitListener();
            // Starts unmuted: the sound-on buttons are shown, the audio status is recorded and
            // background music starts. The start dialog is still active at this point, so the menu
            // track is the one chosen.
            SetMusicButtonStatus(false);
            // RobotToast receives the toast label, its panel (already hidden by InitView) and the
            // animation controller taken from the AI logo.
            RobotToast.Init(_textAiToast, _tAiToast, _aniBrow);
            // The confirm dialog is hidden as soon as it is found. If it is not found here, the
            // retract and defeat handlers search for it again when clicked.
            if (_dlgConfirm == null)
            {
                _dlgConfirm = FindConfirm();
                if (_dlgConfirm != null)
                {
                    _dlgConfirm.gameObject.SetActive(false);
                }
            }

            // Builds a 15 by 15 board before any game exists; GotoMainPage, called from Start,
            // resets it.
            BoardBehaviour.Instance().InitBoard(15,15,0.028f,new GameObject());
            MainLoopResource.InitChessData();
            gameObject.SetActive(true);
            // User id taken from the launch bundle; GetBundleValue gives an empty string when it
            // is absent.
            string userid = GetBundleValue("Lannerex.UserId");
            InitPlayerInfo(userid);
            // Instantiates the configured scene prefab and chessboard prefab; an empty guid skips
            // that one.
            GetAssetData(EbConfigTool.assetConfigModel.ruleData.scene.assetGuid);
            GetAssetData(EbConfigTool.assetConfigModel.ruleData.chessboard.assetGuid);
            // Each effect slot is replaced by a scene instance built from the prefab it held.
            MainLoopResource.Effect3 = InstantiateEffect(MainLoopResource.Effect3, "Effect3");
            MainLoopResource.Effect4 = InstantiateEffect(MainLoopResource.Effect4, "Effect4");
            MainLoopResource.Effect5 = InstantiateEffect(MainLoopResource.Effect5, "Effect5");

            // Every AI feedback entry gets its animation data from its brow asset folder: frame
            // durations from package/Config/Config.json and sprites from every file in
            // package/Image. The two lists are filled independently of each other.
            foreach (var pair in EbConfigTool.assetConfigModel.aiData.feedback)
            {
                var model = pair.Value;
                var path = EbConfigTool.assetConfigModel.GetPath(pair.Value.brow.assetGuid);
                // 先读Times
               
                var configPath = path + "/package/Config/Config.json";
                var jObject = JsonTool.ReadJObject(configPath);
                // When ReadJObject returns null, or Times is absent or empty, listTimes gets
                // nothing from this entry, but the images are still read below.
                if (jObject != null)
                {
                    var times = jObject["Times"] as JArray;
                    if (times != null && times.Count > 0)
                    {
                        for (var i = 0; i < times.Count; i++)
                        {
                            // Times are in milliseconds and become seconds, with a floor of 0.08
                            // s. For example, 40 becomes 0.04 and is raised to 0.08, while 150
                            // stays 0.15.
                            var t = Convert.ToDouble(times[i]) / 1000.0d;
                            if (t <= 0.08d)
                            {
                                t = 0.08f;
                            }

                            model.animData.listTimes.Add(t);
                        }
                    }
                }

                // 再去读Images
                var filePaths = System.IO.Directory.GetFiles(path + "/package/Image");
                if (filePaths.Length != 0)
                {
                    for (var i = 0; i < filePaths.Length; i++)
                    {
                        var texture2D = LoadTool.LoadSprite(filePaths[i]);
                        if (texture2D != null)
                        {
                            model.animData.listSprites.Add(texture2D);
                        }
                    }
                }
            }
           

            FeedbackModel tempModel;
            // MainLoopConfig.UncertainTime takes the Uncertain feedback's rounds when that
            // feedback is open, and 999 when it is closed. If there is no Uncertain entry, the
            // value is left unchanged.
            if (EbConfigTool.assetConfigModel.aiData.feedback
                .TryGetValue(AiToastType.Uncertain.ToString(), out tempModel))
            {
                int rounds = tempModel.isOpen ? tempModel.rounds : 999;
                MainLoopConfig.UncertainTime = rounds;
            }
        }

        protected void Start()
        {
            // Runs after Awake, so the menu appears only once the widgets, board and assets are
            // set up.
            GotoMainPage();
        }

        /// <summary>
        /// start后执行的事件
        /// </summary>
        public void Update()
        {
            // Turns frame time into one-second ticks. A single long frame still yields just one
            // tick, and any overshoot is dropped, because _timer is reset to 1 rather than topped
            // up.
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                _timer = 1f;
                TimerTask();
            }
            if (_tFoot != null && _tFoot.gameObject.activeSelf)
            {
                // While the footer is visible, undo is re-evaluated every frame. It is enabled
                // only when the player has moved at least once, undo steps remain and the confirm
                // button is inactive. This overrides the retract state set by
                // SetChessConfirmStatus.
                SetInteractable(_btnRetract, (MainLoopBehaviour.Instance().PlayerUsedSteps > 0) && (MainLoopBehaviour.Instance().RemainUndoSteps > 0) && !_btnChessConfirmYes.interactable);
            }
        }

        #endregion

        #region 一般方法
        public void TimerTask()
        {
            // No tick happens unless the clock was started and its panel is visible. Pausing hides
            // that panel, and that is what stops the counting.
            if (!_workCountDownTime) return; // 倒计时时间
            if (!_tPlayerCountDown.gameObject.activeSelf) return;
            // An open confirm or result dialog freezes the clock (hides it, pauses the loop, hides
            // the footer) and skips the tick; the dialog's own handlers resume it later.
            if (_dlgConfirm != null && _dlgConfirm.gameObject.activeSelf)
            {
                PauseOrResumeCountDownTime(true, -1);
                return;
            }

            if (_tChessResultDialog != null && _tChessResultDialog.gameObject.activeSelf)
            {
                PauseOrResumeCountDownTime(true, -1);
                return;
            }

            // Reaching 1 or less ends the turn in a loss. With a 30 s turn the shown values go 29
            // down to 1; the tick after 1 switches the clock off, pauses it and calls
            // PlayerDefeat, leaving 1 on screen.
            if (CurrentCountDownTime <= 1)
            {
                _workCountDownTime = false;
                PauseOrResumeCountDownTime(true, -1);
                MainLoopBehaviour.Instance().PlayerDefeat();
                _textPlayerCountDown.text = CurrentCountDownTime + "";
            }
            else
            {
                CurrentCountDownTime--;
                _textPlayerCountDown.text = CurrentCountDownTime + "";
                // The warning sound plays on each of the last five ticks, when the new value is 5,
                // 4, 3, 2 or 1.
                if (CurrentCountDownTime <= 5)
                {
                    MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioStarCountdown);
                }
            }
        }

        private void PlayerStartCountDownTime()
        {
            // Arms the clock at the full turn time and shows it. StartGame pauses it straight away
            // and lets Restart's callback resume it.
            if (_textPlayerCountDown == null)return;
            _timer = 1.1f;
            CurrentCountDownTime = _playerCountDownTime;
            _textPlayerCountDown.text = CurrentCountDownTime + "";
            _tPlayerCountDown.gameObject.SetActive(true);
            _workCountDownTime = true;
        }

        private void PauseOrResumeCountDownTime(bool stop, int time = -1)
        {
            // Single switch for turn state. Stopping hides the clock and footer and pauses
            // MainLoopBehaviour; resuming shows both and unpauses. A positive time matters only
            // when resuming and resets the clock to it, while -1 or 0 keeps the remaining time.
            _timer = 1.1f;
            if (time > 0 && !stop)
            {
                CurrentCountDownTime = time;
                _textPlayerCountDown.text = CurrentCountDownTime + "";
            }
            if (stop)
            {
                _tPlayerCountDown.gameObject.SetActive(false);
                MainLoopBehaviour.Instance().IsPause = true;
                HideView(_tFoot);
            }
            else
            {
                _tPlayerCountDown.gameObject.SetActive(true);
                MainLoopBehaviour.Instance().IsPause = false;
                ShowView(_tFoot);
            }
        }
        /// <summary>
        /// 从assetbundle中获取资源
        /// </summary>
        /// <returns></returns>
        private void GetAssetData(string guid)
        {
            // Loads the bundle at the path the guid maps to and instantiates its first asset; a
            // null bundle or an empty bundle does nothing.
            if (string.IsNullOrEmpty(guid)) return;
            string path = EbConfigTool.assetConfigModel.GetPath(guid);
            var bundle = AssetBundle.LoadFromFile(path);
            if (bundle == null) return;
            var assets = bundle.LoadAllAssets();
            if (assets.Length == 0) return;
            // Only the first asset is used; anything else in the bundle is ignored.
            Instantiate(assets[0] as GameObject);
            // UnloadAllAssetBundles(false) releases every loaded bundle, not just this one, but
            // keeps objects already loaded from them, so the new instance stays intact.
            AssetBundle.UnloadAllAssetBundles(false);
        }

        private DlgConfirm FindConfirm()
        {
            // Searches beneath the MainCanvas-tagged object. GetComponentInChildren skips inactive
            // objects by default, so a dialog that is already hidden when this runs is not
            // returned.
            var mainCanvas = GameObject.FindWithTag("MainCanvas");
            if (mainCanvas != null)
            {
                var confirm = mainCanvas.GetComponentInChildren<DlgConfirm>();
                if (confirm != null)
                {
                    return confirm;
                }
            }

            return null;
        }

        /// <summary>
        /// 从http参数
        /// </summary>
        private string GetBundleValue(string key)
        {
            // Returns an empty string when there is no bundle or no value for the key; otherwise
            // returns the value's ToString.
            ApplicationContext context = ApplicationContext.Instance;
            Bundle bundle = context.GetBundle();
            if (bundle == null || bundle.GetValue(key) == null) return "";
            else return bundle.GetValue(key).ToString();
        }

        /// <summary>
        /// 获取控件
        /// </summary>
        private T GetComponent<T>(string objectName)
        {
            // Scene-wide lookup by GameObject name. GameObject.Find returns only active objects,
            // so every widget must be active when InitView runs, and a duplicate name yields
            // whichever match is found first. A missing object gives default(T), which is null for
            // these component types.
            var obj = GameObject.Find(objectName);
            return obj != null ? obj.GetComponent<T>() : default(T);
        }

        private void ShowView(Transform t)
        {
            // Null-tolerant panel switches, so panels missing from the scene are simply ignored.
            if (t != null)
            {
                t.gameObject.SetActive(true);
            }
        }

        private void HideView(Transform t)
        {
            if (t != null)
            {
                t.gameObject.SetActive(false);
            }
        }

        #endregion

        #region 界面交互事件

        #region 初始化界面

        /// <summary>
        /// 获取所有控件
        /// </summary>
        protected void InitView()
        {
            // Widgets belonging to a container (difficulty, chess colour, priority) are fetched
            // only when that container is found; all others are looked up directly by name.
            _tHead = GetComponent<Transform>("Head");
            _btnMusicClose = GetComponent<Button>("MusicCloseButton");
            _btnMusicOpen = GetComponent<Button>("MusicOpenButton");
            _tStartDialogTransform = GetComponent<Transform>("StartDialogTransform");
            if (_tStartDialogTransform != null)
            {
                _imgStartDialogMainBg = _tStartDialogTransform.GetComponent<Image>();
            }

            _tStartDialog = GetComponent<Transform>("StartDialog");
            if (_tStartDialog != null)
            {
                _imgStartDialogBackground = _tStartDialog.GetComponent<Image>();
            }

            _btnStartMusicClose = GetComponent<Button>("StartMusicCloseButton");
            _btnStartMusicOpen = GetComponent<Button>("StartMusicOpenButton");
            var tSelectDifficulty = GetComponent<Transform>("SelectDifficulty");
            if (tSelectDifficulty != null)
            {
                _toggleGroupDifficulty = tSelectDifficulty.GetComponent<ToggleGroup>();
                _imgDifficultyTitle = GetComponent<Image>("DifficultyTitleBg");
                _toggleDifficultySimple = GetComponent<Toggle>("DifficultySimpleToggle");
                _toggleDifficultyMedium = GetComponent<Toggle>("DifficultyMediumToggle");
                _toggleDifficultyHard = GetComponent<Toggle>("DifficultyHardToggle");
            }

            var tSelectChess = GetComponent<Transform>("SelectChess");
            if (tSelectChess != null)
            {
                _toggleGroupSelectChess = tSelectChess.GetComponent<ToggleGroup>();
                _imgSelectChessTitle = GetComponent<Image>("SelectChessTitleBg");
                _toggleBlackChess = GetComponent<Toggle>("SelectChessBlackToggle");
                _toggleWhiteChess = GetComponent<Toggle>("SelectChessWhiteToggle");
                _imgWhiteChess = GetComponent<Image>("SelectChessWhite");
                _textWhiteChessName = GetComponent<Text>("SelectChessWhiteName");
                _imgBlackChess = GetComponent<Image>("SelectChessBlack");
                _textBlackChessName = GetComponent<Text>("SelectChessBlackName");
            }

            var tPresetting = GetComponent<Transform>("PrioritySetting");
            if (tPresetting != null)
            {
                _toggleGroupPrioritySetting = tPresetting.GetComponent<ToggleGroup>();
                _imgPriorityTitle = GetComponent<Image>("PrioritySettingTitleBg");
                _togglePriorityFirst = GetComponent<Toggle>("PriorityFirstToggle");
                _togglePriorityAfter = GetComponent<Toggle>("PriorityAfterToggle");
            }

            _btnStartGame = GetComponent<Button>("StartGameButton");
            _textStartGame = GetComponent<Text>("StartGameText");

            _tPlayingMain = GetComponent<Transform>("PlayingMainTransform");
            _imgPlayerBg = GetComponent<Image>("PlayerInfoBg");
            _imgPlayerLogoBg = GetComponent<Image>("PlayerLogoBg");
            _imgPlayerLogo = GetComponent<Image>("PlayerLogoImage");
            _textPlayerName = GetComponent<Text>("PlayerNameText");
            _textPlayerStep = GetComponent<Text>("PlayerStepText");
            _textPlayerStepTitle = GetComponent<Text>("PlayerStepTitle");
            _imgPlayerChessLogoBg = GetComponent<Image>("PlayerChessBg");
            _imgPlayerChessLogo = GetComponent<Image>("PlayerChessLogoImage");
            _imgPlayerChessNameBg = GetComponent<Image>("PlayerChessNameBg");
            _textPlayerChessName = GetComponent<Text>("PlayerChessNameText");

            // The countdown panel is hidden right after lookup, which keeps TimerTask idle until a
            // game arms the clock.
            _tPlayerCountDown = GetComponent<Transform>("PlayerCountDownTransform");
            _imgPlayerCountDown = GetComponent<Image>("PlayerCountDownBackground");
            _textPlayerCountDown = GetComponent<Text>("PlayerCountDownText");

            // 倒计时设置隐藏
            _tPlayerCountDown.gameObject.SetActive(false);

            _imgAiBg = GetComponent<Image>("AIInfoBg");
            _imgAiLogo = GetComponent<Image>("AILogoImage");
            // The AI logo carries the animation controller that Awake hands to RobotToast.
            _aniBrow = _imgAiLogo.GetComponent<AnimationController>();
            _textAiName = GetComponent<Text>("AINameText");
            _textAiStep = GetComponent<Text>("AIStepText");
            _textAiStepTitle = GetComponent<Text>("AIStepTitle");
            _imgAiChessLogoBg = GetComponent<Image>("AIChessBg");
            _imgAiChessLogo = GetComponent<Image>("AIChessLogoImage");
            _imgAiChessNameBg = GetComponent<Image>("AIChessNameBg");
            _textAiChessName = GetComponent<Text>("AIChessNameText");
            _tAiToast = GetComponent<Transform>("AIToastTransform");
            _imgAiToastBackground = GetComponent<Image>("AIToastBackground");
            _textAiToast = GetComponent<Text>("AIToastText");
            // The AI toast starts hidden.
            _tAiToast.gameObject.SetActive(false);

            _tFoot = GetComponent<Transform>("Foot");
            _btnChessConfirmYes = GetComponent<Button>("ChessConfirmButton");
            _textChessConfirmYes = GetComponent<Text>("L_ChessConfirmText");
            // Confirm starts disabled and greyed until SetChessConfirmStatus(true) enables it.
            SetInteractable(_btnChessConfirmYes, false);
            _btnRetract = GetComponent<Button>("RetractButton");
            _textRetract = GetComponent<Text>("L_RetractText");
            _btnDefeat = GetComponent<Button>("DefeatButton");
            _textDefeat = GetComponent<Text>("L_DefeatText");

            _tChessResultDialog = GetComponent<Transform>("ChessResultDialog");
            // The result dialog object supplies both the panel transform and its mask Image.
            _imgChessResultMask = GetComponent<Image>("ChessResultDialog");
            _imgResultDialogBg = GetComponent<Image>("ResultBg");
            _textChessResult = GetComponent<Text>("L_ChessResultText");
            _btnBackToHome = GetComponent<Button>("BackToHomeButton");
            _textBackToHome = GetComponent<Text>("L_BackToHomeText");
            _btnPlayAgain = GetComponent<Button>("PlayAgainButton");
            _textPlayAgain = GetComponent<Text>("L_PlayAgainText");
            _textChessResult = GetComponent<Text>("L_ChessResultText");
            _imgChessResultBg = GetComponent<Image>("ChessResultTransform");
            _textChessResultTitle = GetComponent<Text>("L_ChessResultTextTitle");
        }

        /// <summary>
        /// 添加监听事件
        /// </summary>
        protected void InitListener()
        {
            // Each sound button is wired to the opposite action: the sound-on buttons, shown while
            // audio plays, mute it, and the sound-off buttons unmute it. The toggles below only
            // play a click sound; their values are read later in OnStartGameClick.
            if (_btnMusicOpen != null) _btnMusicOpen.onClick.AddListener(OnMusicCloseClick);
            if (_btnMusicClose != null) _btnMusicClose.onClick.AddListener(OnMusicOpenClick);
            if (_btnStartMusicOpen != null) _btnStartMusicOpen.onClick.AddListener(OnMusicCloseClick);
            if (_btnStartMusicClose != null) _btnStartMusicClose.onClick.AddListener(OnMusicOpenClick);
            if (_btnChessConfirmYes != null) _btnChessConfirmYes.onClick.AddListener(OnChessConfirmYesClick);
            if (_btnRetract != null) _btnRetract.onClick.AddListener(OnRetractClick);
            if (_btnDefeat != null) _btnDefeat.onClick.AddListener(OnDefeatClick);
            if (_btnBackToHome != null) _btnBackToHome.onClick.AddListener(OnBackToHomeClick);
            if (_btnPlayAgain != null) _btnPlayAgain.onClick.AddListener(OnPlayAgainClick);
            if (_btnStartGame != null) _btnStartGame.onClick.AddListener(OnStartGameClick);
            if (_toggleDifficultySimple != null) _toggleDifficultySimple.onValueChanged.AddListener(OnToggleValueChanged);
            if (_toggleDifficultyMedium != null) _toggleDifficultyMedium.onValueChanged.AddListener(OnToggleValueChanged);
            if (_toggleDifficultyHard != null) _toggleDifficultyHard.onValueChanged.AddListener(OnToggleValueChanged);
            if (_toggleBlackChess != null) _toggleBlackChess.onValueChanged.AddListener(OnToggleValueChanged);
            if (_toggleWhiteChess != null) _toggleWhiteChess.onValueChanged.AddListener(OnToggleValueChanged);
            if (_togglePriorityFirst != null) _togglePriorityFirst.onValueChanged.AddListener(OnToggleValueChanged);
            if (_togglePriorityAfter != null) _togglePriorityAfter.onValueChanged.AddListener(OnToggleValueChanged);
        }

        public void InitPlayerInfo(string userId)
        {
            // Turn length comes from config, and both the full value and the current clock start
            // from it here.
            _playerCountDownTime = EbLoadAssetTool.GetValue<int>("ruleData/countdown");
            CurrentCountDownTime = _playerCountDownTime;
            SetStartDlgUi();
            SetPlayerInfo();
            SetAiInfo();
            SetFooterUi();
            // The shown name comes from EbConfigTool.userName and replaces the label text only
            // when it is non-empty.
            if (_textPlayerName != null && !string.IsNullOrEmpty(EbConfigTool.userName))
            {
                _textPlayerName.text = EbConfigTool.userName;
            }
        }

        public void SetPlayerInfo()
        {
            // Skins the player panel; the step count and step title share one font style.
            LoadTool.SetImage(_imgPlayerBg, AssetsImageType.ImageStartPlayerBg);
            LoadTool.SetImage(_imgPlayerLogoBg, AssetsImageType.ImageStartPlayerBoard);
            LoadTool.LoadPlayerLogo(_imgPlayerLogo, EbConfigTool.userLogo);
            LoadTool.SetImage(_imgPlayerCountDown, AssetsImageType.ImageStartCountdown);
            LoadTool.SetImage(_imgPlayerChessLogoBg, AssetsImageType.ImageStartChessBg);
            LoadTool.SetImage(_imgPlayerChessNameBg, AssetsImageType.ImageStartChessBottom);
            LoadTool.SetTextFont(_textPlayerName, AssetsTextType.TxtStartPlayerStyle);
            LoadTool.SetTextFont(_textPlayerStep, AssetsTextType.TxtStartPlayerSteps);
            LoadTool.SetTextFont(_textPlayerStepTitle, AssetsTextType.TxtStartPlayerSteps);
            LoadTool.SetTextFont(_textPlayerCountDown, AssetsTextType.TxtStartCountdown);
        }
        private void SetAiInfo()
        {
            LoadTool.SetImage(_imgAiToastBackground, AssetsImageType.ImageStartAITip);
            LoadTool.SetImage(_imgAiBg, AssetsImageType.ImageStartAIBg);
            LoadTool.SetImage(_imgAiChessLogoBg, AssetsImageType.ImageStartAIChessBg);
            LoadTool.SetImage(_imgAiChessNameBg, AssetsImageType.ImageStartAIChessBottom);

            // The AI logo is loaded from the path of the configured logo asset.
            LoadTool.SetLogoByUrl(_imgAiLogo, EbConfigTool.assetConfigModel.GetPath(EbConfigTool.assetConfigModel.aiData.logo.assetGuid));

            LoadTool.SetTextFont(_textAiName, AssetsTextType.TxtStartAIStyle);
            LoadTool.SetTextFont(_textAiStep, AssetsTextType.TxtStartAISteps);
            // The AI step counter starts at 0; SetComputerStepText updates it later.
            _textAiStep.text = "0";
            LoadTool.SetTextFont(_textAiStepTitle, AssetsTextType.TxtStartAISteps);
            LoadTool.SetTextFont(_textAiToast, AssetsTextType.TxtStartAITipStyle);
        }
        /// <summary>
        /// 设置开始对话框(难度，对局配置)
        /// </summary>
        private void SetStartDlgUi()
        {
            // The three section titles share one background image, and each title's child Text
            // gets its own style.
            LoadTool.SetImage(_imgStartDialogMainBg, AssetsImageType.ImageMainMask);
            LoadTool.SetImage(_imgStartDialogBackground, AssetsImageType.ImageMainBg);
            LoadTool.SetImage(_imgDifficultyTitle, AssetsImageType.ImageMainTitleBg);
            LoadTool.SetImage(_imgSelectChessTitle, AssetsImageType.ImageMainTitleBg);
            LoadTool.SetImage(_imgPriorityTitle, AssetsImageType.ImageMainTitleBg);

            if (_imgDifficultyTitle != null)
            {
                LoadTool.SetTextFont(_imgDifficultyTitle.GetComponentInChildren<Text>(), AssetsTextType.TxtMainGradeChoose);
            }

            SetToggleUi(_toggleDifficultySimple, AssetsImageType.ImageMainCheckBg, AssetsImageType.ImageMainCheckIcon, AssetsTextType.TxtMainSimple);
            SetToggleUi(_toggleDifficultyMedium, AssetsImageType.ImageMainCheckBg, AssetsImageType.ImageMainCheckIcon, AssetsTextType.TxtMainMedium);
            SetToggleUi(_toggleDifficultyHard, AssetsImageType.ImageMainCheckBg, AssetsImageType.ImageMainCheckIcon, AssetsTextType.TxtMainDificult);
            if (_imgSelectChessTitle != null)
            {
                LoadTool.SetTextFont(_imgSelectChessTitle.GetComponentInChildren<Text>(), AssetsTextType.TxtMainColorChoose);
            }

            // Piece pictures are set in two places: on the named images here, and on the third
            // child Image of each colour toggle in SetSelectChessUi.
            LoadTool.SetImageByUrlOrGuid(_imgBlackChess, AssetsImageType.ImageMainChessBlack);
            LoadTool.SetImageByUrlOrGuid(_imgWhiteChess, AssetsImageType.ImageMainChessWhite);
            LoadTool.SetTextFont(_textBlackChessName, AssetsTextType.TxtMainBlackChoose);
            LoadTool.SetTextFont(_textWhiteChessName, AssetsTextType.TxtMainWhiteChoose);
            SetSelectChessUi(_toggleBlackChess, AssetsImageType.ImageMainChessBg, AssetsImageType.ImageMainChessSelect, AssetsImageType.ImageMainChessBlack);
            SetSelectChessUi(_toggleWhiteChess, AssetsImageType.ImageMainChessBg, AssetsImageType.ImageMainChessSelect, AssetsImageType.ImageMainChessWhite);
            if (_imgPriorityTitle != null)
            {
                LoadTool.SetTextFont(_imgPriorityTitle.GetComponentInChildren<Text>(), AssetsTextType.TxtMainSuccessively);
            }

            SetToggleUi(_togglePriorityFirst, AssetsImageType.ImageMainCheckBg, AssetsImageType.ImageMainCheckIcon, AssetsTextType.TxtMainBefore);
            SetToggleUi(_togglePriorityAfter, AssetsImageType.ImageMainCheckBg, AssetsImageType.ImageMainCheckIcon, AssetsTextType.TxtMainAfter);
            UiTool.SetBtn(_btnStartGame, AssetsImageType.ImageMainStart, AssetsImageType.ImageMainStartClick, _textStartGame, AssetsTextType.TxtMainStart);

            SetMusicBtnBackground();
        }

        private void SetSelectChessUi(Toggle toggle, AssetsImageType toggleBgImageName, AssetsImageType toggleCheckImageName, AssetsImageType chessImageName)
        {
            // Relies on child Image order from GetComponentsInChildren, which lists the toggle's
            // own Image first when it has one: [0] background, [1] check mark, [2] piece. With
            // fewer than three Images the toggle is left unstyled.
            if (toggle == null) return;
            var imagesComponent = toggle.GetComponentsInChildren<Image>();
            if (imagesComponent != null && imagesComponent.Length >= 3)
            {
                LoadTool.SetImage(imagesComponent[0], toggleBgImageName);
                LoadTool.SetImage(imagesComponent[1], toggleCheckImageName);
                LoadTool.SetImageByUrlOrGuid(imagesComponent[2], chessImageName);
            }
        }


        private void SetToggleUi(Toggle toggle, AssetsImageType bgImageName, AssetsImageType checkedImageName,
            AssetsTextType textName)
        {
            // Same ordering rule, with two Images. The label is styled even when the images are
            // missing.
            if (toggle == null) return;
            var imagesComponent = toggle.GetComponentsInChildren<Image>();
            if (imagesComponent.Length >= 2)
            {
                LoadTool.SetImage(imagesComponent[0], bgImageName);
                LoadTool.SetImage(imagesComponent[1], checkedImageName);
            }

            Text textComponent = toggle.GetComponentInChildren<Text>();
            LoadTool.SetTextFont(textComponent, textName);
        }
        private void SetMusicBtnBackground()
        {
            //初始化静音按钮状态（在开始菜单面板）
            AssetsImageType soundOn = AssetsImageType.ImageMainSoundOn;
            AssetsImageType soundOff = AssetsImageType.ImageMainSoundOff;
            // Normal and pressed sprites are identical, so these buttons show no press state.
            UiTool.SetBtn(_btnMusicOpen, soundOn, soundOn);
            UiTool.SetBtn(_btnMusicClose, soundOff, soundOff);
            UiTool.SetBtn(_btnStartMusicOpen, soundOn, soundOn);
            UiTool.SetBtn(_btnStartMusicClose, soundOff, soundOff);
        }

        private void SetFooterUi()
        {

            // Undo, confirm and resign each get their own unselected and selected sprite and their
            // label style.
            UiTool.SetBtn(_btnRetract, AssetsImageType.ImageStartBackUnSelect, AssetsImageType.ImageStartBackSelect, _textRetract, AssetsTextType.TxtStartBackName);
            UiTool.SetBtn(_btnChessConfirmYes, AssetsImageType.ImageStartConfirmUnSelect, AssetsImageType.ImageStartConfirmSelect, _textChessConfirmYes, AssetsTextType.TxtStartConfirmName);
            UiTool.SetBtn(_btnDefeat, AssetsImageType.ImageStartGiveupUnSelect, AssetsImageType.ImageStartGiveupSelect, _textDefeat, AssetsTextType.TxtStartGiveupName);
        }

        #endregion

        #region 界面逻辑

        /// <summary>
        /// 界面音乐按钮关闭（静音）
        /// </summary>
        private void OnMusicCloseClick()
        {
            SetMusicButtonStatus(true);
        }

        /// <summary>
        /// 界面音乐按钮开启
        /// </summary>
        private void OnMusicOpenClick()
        {
            SetMusicButtonStatus(false);
        }

        private void OnChessConfirmYesClick()
        {
            // Commits the pending move. The clock stops and confirm is disabled before the
            // coroutine starts, so confirm cannot be used again in the meantime. The callback
            // handed to PlayerGoChessOnOk resumes the clock at the full turn time.
            MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioStarConfirm);
            PauseOrResumeCountDownTime(true, -1);
            SetChessConfirmStatus(false);
            StartCoroutine(MainLoopBehaviour.Instance().PlayerGoChessOnOk(() =>
            {
                PauseOrResumeCountDownTime(false, _playerCountDownTime);
            }));
        }

        /// <summary>
        /// 玩家悔棋
        /// </summary>
        private void OnRetractClick()
        {
            // The clock keeps running while the dialog opens; the next TimerTask tick sees the
            // visible dialog and pauses it.
            MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioBackTip);
            if (_dlgConfirm == null)
            {
                _dlgConfirm = FindConfirm();
                if (_dlgConfirm == null)
                {
                    return;
                }
            }

            _dlgConfirm.Show();
            _dlgConfirm.SetUi(AssetsTextType.TxtBackTip, AssetsImageType.ImageBackMask, AssetsImageType.ImageBackBg, AssetsImageType.ImageBackClick1, AssetsImageType.ImageBackClick2, AssetsTextType.TxtBackOk, AssetsTextType.TxtBackCancel);
            // The handlers are reassigned on every open, replacing whatever the defeat dialog left
            // on the shared instance.
            _dlgConfirm.OnYesAction = delegate
            {
                MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioBackConfirm);
                // After the undo the clock resumes with -1, so it continues from the time that
                // remained rather than starting a fresh turn.
                MainLoopBehaviour.Instance().PlayerUndo(() => PauseOrResumeCountDownTime(false, -1));
                _dlgConfirm.Close();
            };
            _dlgConfirm.OnNoAction = delegate
            {
                PlayBtnEffectAudio();
                _dlgConfirm.Close();
                // Cancel resumes the clock without resetting the time.
                PauseOrResumeCountDownTime(false);
            };
        }

        /// <summary>
        /// 玩家认输
        /// </summary>
        private void OnDefeatClick()
        {
            MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioGiveupTip);
            if (_dlgConfirm == null)
            {
                _dlgConfirm = FindConfirm();
                if (_dlgConfirm == null)
                {
                    return;
                }
            }

            _dlgConfirm.Show();
            _dlgConfirm.SetUi(AssetsTextType.TxtGiveupTip, AssetsImageType.ImageGiveUpMask, AssetsImageType.ImageGiveUpBg, AssetsImageType.ImageGiveUpClick1, AssetsImageType.ImageGiveUpClick2, AssetsTextType.TxtGiveupOk, AssetsTextType.TxtGiveupCancel);
            _dlgConfirm.OnYesAction = delegate
            {
                // Resigning stops the clock before the defeat coroutine starts. Its callback is
                // empty, so the clock stays stopped afterwards.
                PauseOrResumeCountDownTime(true, -1);
                PlayBtnEffectAudio();
                StartCoroutine(MainLoopBehaviour.Instance().PlayerDefeat(() => { }));
                _dlgConfirm.Close();
            };
            _dlgConfirm.OnNoAction = delegate
            {
                PlayBtnEffectAudio();
                _dlgConfirm.Close();
                // Cancel resumes the clock with the time it had.
                PauseOrResumeCountDownTime(false);
            };
        }

        private void OnBackToHomeClick()
        {
            PlayBtnEffectAudio();
            // Returns to the menu; the choices there keep their previous toggle states.
            GotoMainPage();
        }

        private void OnPlayAgainClick()
        {
            PlayBtnEffectAudio();
            // Skips the menu and reuses the previous IsBlack, IsFirst and the search depth already
            // in Config.SearchDeep.
            StartGame();
        }

        private void OnStartGameClick()
        {
            PlayBtnEffectAudio();
            // 难度
            if (_toggleGroupDifficulty != null)
            {
                // Each group is read by the name of its active toggle. A missing group or an
                // unmatched name leaves the previous value in place, and if several toggles were
                // on, the last one iterated would win.
                var activeToggle = _toggleGroupDifficulty.ActiveToggles();
                foreach (var toggle in activeToggle)
                {
                    if (!toggle.isOn) continue;
                    switch (toggle.name)
                    {
                        case "DifficultySimpleToggle":
                            DifficultyLevel = 4;
                            break;
                        case "DifficultyMediumToggle":
                            DifficultyLevel = 6;
                            break;
                        case "DifficultyHardToggle":
                            DifficultyLevel = 8;
                            break;
                    }
                }
            }
            // The depth is written even when the difficulty did not change, so the AI always uses
            // the current DifficultyLevel.
            Config.SearchDeep = DifficultyLevel;
            // 选择颜色
            if (_toggleGroupSelectChess != null)
            {
                var activeToggle = _toggleGroupSelectChess.ActiveToggles();
                foreach (var toggle in activeToggle)
                {
                    if (!toggle.isOn) continue;
                    switch (toggle.name)
                    {
                        case "SelectChessWhiteToggle":
                            IsBlack = false;
                            break;
                        case "SelectChessBlackToggle":
                            IsBlack = true;
                            break;
                    }
                }
            }
            // 先手后手
            if (_toggleGroupPrioritySetting != null)
            {
                var activeToggle = _toggleGroupPrioritySetting.ActiveToggles();
                foreach (var toggle in activeToggle)
                {
                    if (!toggle.isOn) continue;
                    switch (toggle.name)
                    {
                        case "PriorityFirstToggle":
                            IsFirst = true;
                            break;
                        case "PriorityAfterToggle":
                            IsFirst = false;
                            break;
                    }
                }
            }

            StartGame();
        }

        private void OnToggleValueChanged(bool v)
        {
            // The new value is ignored; any toggle change just plays the click.
            PlayBtnEffectAudio();
        }

        #endregion
        #endregion

        #region 对局逻辑

        #region 声音管理
        /// <summary>
        /// 设置静音
        /// </summary>
        private void SetMusicButtonStatus(bool close)
        {
            // Exactly one button of each open/close pair is visible: the open buttons while sound
            // is on, the close buttons while muted.
            if (_btnMusicOpen != null)
            {
                _btnMusicOpen.gameObject.SetActive(!close);
            }

            if (_btnStartMusicOpen != null)
            {
                _btnStartMusicOpen.gameObject.SetActive(!close);
            }

            if (_btnMusicClose != null)
            {
                _btnMusicClose.gameObject.SetActive(close);
            }

            if (_btnStartMusicClose != null)
            {
                _btnStartMusicClose.gameObject.SetActive(close);
            }

            // The audio status is recorded before the background music is paused or restarted.
            MainLoopResource.SetAudioStatus(close);
            if (close)
            {
                MainLoopResource.PauseBackgroundAudio();
            }
            else
            {
                PlayBackgroundAudio();
            }
        }

        /// <summary>
        /// 播放按钮点击声音
        /// </summary>
        private void PlayBtnEffectAudio()
        {
            MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioMainButton);
        }
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        private void PlayBackgroundAudio()
        {
            // Picks the menu track while the start dialog is active and the in-game track
            // otherwise, so callers must switch panels first, as GotoMainPage and StartGame do.
            MainLoopResource.PlayBackgroundAudio(_tStartDialogTransform.gameObject.activeSelf ? AssetsAudioType.AudioMainBg : AssetsAudioType.AudioStartBg);
        }

        #endregion

        #region 界面逻辑

        public void SetChessResult(int result)
        {
            // result is compared to ChessResultType values. step is the player's move count on a
            // win, the AI's on a loss and 0 otherwise.
            var step = 0;
            if (result == (int)ChessResultType.Victory)
            {
                step = MainLoopBehaviour.Instance().PlayerUsedSteps;
            }

            if (result == (int)ChessResultType.Defeat)
            {
                step = MainLoopBehaviour.Instance().PcUsedSteps;
            }

            ShowView(_tChessResultDialog);
            if (result == (int)ChessResultType.Victory)
            {
                SetResultDlgUi(AssetsImageType.ImageSettlementVictoryMask, AssetsImageType.ImageSettlementVictoryBg, AssetsTextType.TxtSettlementVictoryName, AssetsImageType.ImageSettlementVictoryClick2, AssetsImageType.ImageSettlementVictoryClick1, AssetsTextType.TxtSettlementVictoryHome, AssetsTextType.TxtSettlementVictoryRestart);

                // The font is applied before the substitution, because ${step} and ${ainame} are
                // replaced in whatever text the label holds after SetTextFont. With step 23, for
                // example, "${step}" becomes "23", and ${ainame} becomes the AI name label's
                // current text.
                LoadTool.SetTextFont(_textChessResult, AssetsTextType.TxtSettlementVictoryTip);
                _textChessResult.text = _textChessResult.text.Replace("${step}", (step) + "");
                _textChessResult.text = _textChessResult.text.Replace("${ainame}", (_textAiName.text));
                LoadTool.SetImage(_imgChessResultBg, AssetsImageType.ImageSettlementVictoryTitle);
            }

            if (result == (int)ChessResultType.Defeat)
            {
                SetResultDlgUi(AssetsImageType.ImageSettlementFailureMask, AssetsImageType.ImageSettlementFailureBg, AssetsTextType.TxtSettlementFailureName, AssetsImageType.ImageSettlementFailureClick2, AssetsImageType.ImageSettlementFailureClick1, AssetsTextType.TxtSettlementFailureHome, AssetsTextType.TxtSettlementFailureRestart);

                LoadTool.SetTextFont(_textChessResult, AssetsTextType.TxtSettlementFailureTip);
                _textChessResult.text = _textChessResult.text.Replace("${step}", (step) + "");
                _textChessResult.text = _textChessResult.text.Replace("${ainame}", (_textAiName.text));
                LoadTool.SetImage(_imgChessResultBg, AssetsImageType.ImageSettlementFailureTitle);
            }

            if (result == (int)ChessResultType.Dogfall)
            {
                SetResultDlgUi(AssetsImageType.ImageSettlementDogfallMask, AssetsImageType.ImageSettlementDogfallBg, AssetsTextType.TxtSettlementDogfallName, AssetsImageType.ImageSettlementDogfallClick2, AssetsImageType.ImageSettlementDogfallClick1, AssetsTextType.TxtSettlementDogfallHome, AssetsTextType.TxtSettlementDogfallRestart);

                LoadTool.SetTextFont(_textChessResult, AssetsTextType.TxtSettlementDogfallTip);
                // A draw has no step count, so only ${ainame} is substituted.
                _textChessResult.text = _textChessResult.text.Replace("${ainame}", (_textAiName.text));
                LoadTool.SetImage(_imgChessResultBg, AssetsImageType.ImageSettlementDogfallTitle);
            }
        }

        private void SetResultDlgUi(AssetsImageType maskImageName, AssetsImageType dialogBg, AssetsTextType resultTextName, AssetsImageType btnNormalImageName, AssetsImageType btnPressedImageName, AssetsTextType btnBackTextName, AssetsTextType btnPlayAgainTextName)
        {
            // Both buttons share one sprite pair, with Click2 as the normal image and Click1 as
            // the pressed image; only their labels differ.
            LoadTool.SetImage(_imgChessResultMask, maskImageName);
            LoadTool.SetImage(_imgResultDialogBg, dialogBg);

            UiTool.SetBtn(_btnBackToHome, btnNormalImageName, btnPressedImageName, _textBackToHome, btnBackTextName);
            UiTool.SetBtn(_btnPlayAgain, btnNormalImageName, btnPressedImageName, _textPlayAgain, btnPlayAgainTextName);
            LoadTool.SetTextFont(_textChessResultTitle, resultTextName);
        }

        #endregion

        #region 对局逻辑
        /// <summary>
        /// 回到主页面
        /// </summary>
        private void GotoMainPage()
        {
            // Hides the game panels and shows the menu, then pauses, which hides the countdown and
            // footer and sets MainLoopBehaviour.IsPause. The music is chosen after the menu is
            // visible, and the board is reset for the next game.
            HideView(_tPlayingMain);
            HideView(_tFoot);
            HideView(_tChessResultDialog);
            HideView(_tHead);
            ShowView(_tStartDialogTransform);
            PauseOrResumeCountDownTime(true);
            PlayBackgroundAudio();
            BoardBehaviour.Instance().ResetBoard();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void StartGame()
        {
            // Panels switch before PlayBackgroundAudio so the in-game track is the one chosen.
            ShowView(_tHead);
            ShowView(_tPlayingMain);
            ShowView(_tFoot);
            HideView(_tChessResultDialog);
            HideView(_tStartDialogTransform);
            SetChessConfirmStatus(false);
            // 背景音乐设置
            PlayBackgroundAudio();
            // 切换黑子白子
            if (IsBlack)
            {
                // Icons follow IsBlack. The TxtStartChessName style goes to whichever side holds
                // black, and TxtStartAIChessName to the white side.
                LoadTool.SetImageByUrlOrGuid(_imgPlayerChessLogo, AssetsImageType.ImageMainChessBlack);
                LoadTool.SetImageByUrlOrGuid(_imgAiChessLogo, AssetsImageType.ImageMainChessWhite);
                LoadTool.SetTextFont(_textPlayerChessName, AssetsTextType.TxtStartChessName);
                LoadTool.SetTextFont(_textAiChessName, AssetsTextType.TxtStartAIChessName);
            }
            else
            {
                LoadTool.SetImageByUrlOrGuid(_imgPlayerChessLogo, AssetsImageType.ImageMainChessWhite);
                LoadTool.SetImageByUrlOrGuid(_imgAiChessLogo, AssetsImageType.ImageMainChessBlack);
                LoadTool.SetTextFont(_textPlayerChessName, AssetsTextType.TxtStartAIChessName);
                LoadTool.SetTextFont(_textAiChessName, AssetsTextType.TxtStartChessName);
            }
            
            var playerChessType = IsBlack ? ChessType.Black : ChessType.White;
            var firstGo = IsFirst ? FirstGo.PlayerFirst : FirstGo.PcFirst;
            // The clock is armed at full time and paused at once, so no time runs while Restart
            // sets up. Restart's callback then resumes it at the full turn time.
            PlayerStartCountDownTime();
            PauseOrResumeCountDownTime(true, -1);
            StartCoroutine(MainLoopBehaviour.Instance().Restart(playerChessType, firstGo, () =>
            {
                PauseOrResumeCountDownTime(false, _playerCountDownTime);
            }));
        }

        public void SetPlayStepText()
        {
            // The step labels mirror MainLoopBehaviour's counters and change only when these
            // methods are called.
            _textPlayerStep.text = MainLoopBehaviour.Instance().PlayerUsedSteps + "";
        }

        public void SetComputerStepText()
        {
            _textAiStep.text = MainLoopBehaviour.Instance().PcUsedSteps + "";
        }

        #region 界面状态
        /// <summary>
        /// Buttons the interaction.
        /// </summary>
        /// <param name="isOpen">If set to <c>true</c> is open.</param>
        public void SetChessConfirmStatus(bool isOpen)
        {
            // Confirm is enabled exactly when undo and resign are disabled, and the reverse. If
            // any of the three buttons is missing, nothing changes. Update later re-evaluates the
            // undo button every frame while the footer is shown.
            if(_btnChessConfirmYes==null)return;
            if(_btnRetract==null)return;
            if(_btnDefeat==null)return;
            SetInteractable(_btnChessConfirmYes,isOpen);
            SetInteractable(_btnRetract,!isOpen);
            SetInteractable(_btnDefeat,!isOpen);
            _btnChessConfirmYes.interactable = isOpen;
            _btnRetract.interactable = !isOpen;
            _btnDefeat.interactable = !isOpen;
        }

        private void SetInteractable(Button btn, bool isShow)
        {
            // Besides setting interactable, it tints the button's Image: plain white when enabled,
            // 60% grey at 0.8 alpha when disabled. The button must carry an Image component.
            if(btn==null)return;
            btn.interactable = isShow;
            if (isShow)
            {
                btn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                btn.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f, 0.8f);
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
