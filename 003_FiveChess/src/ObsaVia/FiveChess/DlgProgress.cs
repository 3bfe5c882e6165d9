using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ObsaVia.FiveChess.Game.MainLoop;
using ObsaVia.FiveChess.Game.Model;
using UnityEngine;
#if (UNITY_EDITOR)
using UnityEditor;
#endif
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VLResFactory;
using Debug = UnityEngine.Debug;

namespace ObsaVia.FiveChess
{
    public class DlgProgress : MonoBehaviour
    {
        private const string UrlPath = "url";
        private Slider _slider;
        private Image _imgFillArea;
        private Image _imgFill;
        private Text _textProgress;
        private Image _imgBackground;
        private Image _imgGameImage;
        private Text _textTips;
        private int _currentTipsIndex = 0;
        private string[] _progressTips = null;
        private int _allResDataCount = 0;
        private int _loadedResDataCount = 0;
        private bool _isLoadResDataFinish = false;

        [DllImport("user32", EntryPoint = "SetWindowTextW", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowTextW(IntPtr hwnd, string title);

        [DllImport("user32", EntryPoint = "EnumWindows")]
        private static extern int EnumWindows(EnumWindowsCallBack lpEnumFunc, IntPtr lParam);

        [DllImport("user32", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref IntPtr lpdwProcessId);

        private delegate bool EnumWindowsCallBack(IntPtr hwnd, IntPtr lParam);

        private IntPtr myWindowHandle;

        private bool EnumWindCallback
            (IntPtr hwnd, IntPtr lParam) //当枚举窗体的回调函数返回值为False的时候则停止枚举，如果要枚举所有窗体，就将此处的返回值改为True
        {
            //先判断传过来的窗体进程ID是否和需要的一样，一样则记录该窗体句柄
            IntPtr pid = IntPtr.Zero;
            GetWindowThreadProcessId(hwnd, ref pid);
            if (pid == lParam)
            {
                myWindowHandle = hwnd;
                return false;
            }

            return true; //返回true，继续枚举窗体
        }


        protected void Awake()
        {
            Screen.SetResolution(1334, 750, false);
            var myPid = (IntPtr) Process.GetCurrentProcess().Id;
            EnumWindows(EnumWindCallback, myPid);
            InitView();
        }

        protected void InitView()
        {
            _slider = GetComponent<Slider>("LoadingSlider");
            _imgFillArea = GetComponent<Image>("FillArea");
            _imgFill = GetComponent<Image>("Fill");
            _textProgress = GetComponent<Text>("PercentText");
            _textTips = GetComponent<Text>("ProgressText");
            _imgBackground = GetComponent<Image>("BgImage");
            _imgGameImage = GetComponent<Image>("GameImage");
            _imgGameImage.enabled = false;
        }

        public void SetUi()
        {
            DownLoadImage(AssetsImageType.ImageLoadingBg, path =>
            {
                if (path == null)
                {
                    _imgBackground.gameObject.SetActive(false);
                }
                else
                {
                    _imgBackground.gameObject.SetActive(true);
                    _imgBackground.sprite = LoadTool.LoadSprite(path);
                }
                
            });
            DownLoadImage(AssetsImageType.ImageLoadingTitle, path =>
            {
                if (path == null)
                {
                    _imgGameImage.gameObject.SetActive(false);
                }
                else
                {
                    _imgGameImage.enabled = true;
                    _imgGameImage.gameObject.SetActive(true);
                    _imgGameImage.sprite = LoadTool.LoadSprite(path);
                }
                
            });
            LoadTool.SetTextFont(_textProgress, AssetsTextType.TxtLoadingPercent);
            _textProgress.text = "0%";
            LoadTool.SetColor(_imgFillArea, AssetsTextType.TxtLoadingBarBg);
            LoadTool.SetColor(_imgFill, AssetsTextType.TxtLoadingBarFr);
            var tipsModel = EbConfigTool.assetConfigModel.GetTextData(AssetsTextType.TxtLoadingTips);
            _progressTips = tipsModel.text.Split(',');
            LoadTool.SetTextFont(_textTips, AssetsTextType.TxtLoadingTips);
            _textTips.text = "";
            ShowProgressTips();
            InvokeRepeating("ShowProgressTips", 0, 2);
        }

        public void LoadGameDataConfig()
        {
            EbConfigTool.assetConfigModel.texts.TryGetValue(AssetsTextType.BasicName.ToString(), out var textData);
            if (textData != null)
            {
                SetWindowTextW(myWindowHandle, textData.text);
            }

            _allResDataCount = 0;
            _loadedResDataCount = 0;
            _isLoadResDataFinish = false;
            SetUi();
            LoadResItem(EbConfigTool.assetConfigModel.ruleData.scene);
            LoadResItem(EbConfigTool.assetConfigModel.ruleData.chessboard);
            foreach (var chessData in EbConfigTool.assetConfigModel.chessDatas)
            {
                LoadResItem(chessData.resource);
                LoadResItem(chessData.actionDrop);
                LoadResItem(chessData.actionIdle);
                LoadResItem(chessData.actionHover);
                LoadResItem(chessData.actionVictory);
                LoadResItem(chessData.actionLost);
                LoadResItem(chessData.actionDraw);
            }
            LoadResItem(EbConfigTool.assetConfigModel.aiData.logo);
            foreach (var kv in EbConfigTool.assetConfigModel.aiData.feedback)
            {
                LoadResItem(kv.Value.brow);
                LoadResItem(kv.Value.sound1);
                LoadResItem(kv.Value.sound2);
                LoadResItem(kv.Value.sound3);
            }
            foreach (ImageItemModel item in EbConfigTool.assetConfigModel.effects)
            {
                LoadResItem(item);
            }
            foreach (var kv in EbConfigTool.assetConfigModel.images)
            {
                LoadResItem(kv.Value);
            }
            foreach (var kv in EbConfigTool.assetConfigModel.audios)
            {
                LoadResItem(kv.Value);
            }
            _isLoadResDataFinish = true;
        }

        private void DownLoadImage(AssetsImageType type, Action<string> callback)
        {
            ImageItemModel loadBg = null;
            if (EbConfigTool.assetConfigModel.images.TryGetValue(type.ToString(), out loadBg))
            {
                if (string.IsNullOrEmpty(loadBg.assetGuid))
                {
                    callback?.Invoke(null);
                    return;
                }

                ResFactory.Instance.GetAssetFile(loadBg.assetGuid,info=>
                {
                    loadBg.assetPath = info?.LocalPath;
                    callback?.Invoke(loadBg.assetPath);
                }, null, false, "SOURCE_FILE");
            }
        }

        private void LoadResItem(ImageItemModel objData)
        {
            if (objData == null || string.IsNullOrEmpty(objData.assetGuid))
                return;
            var isDL = EbConfigTool.assetConfigModel.dicPaths.ContainsKey(objData.assetGuid);
            if (!isDL)
            {
                EbConfigTool.assetConfigModel.dicPaths.Add(objData.assetGuid, "");
            }
            else
            {
                return;
            }

            ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
            _allResDataCount++;
           
            ResFactory.Instance.GetAssetFile(objData.assetGuid, info=>
            {
                if (info != null && !string.IsNullOrEmpty(info.LocalPath))
                {
                    objData.assetPath = info.LocalPath;
                    if (info.LocalPath.EndsWith(".gzip"))
                    {
                        objData.assetPath = info.LocalPath.Substring(0, info.LocalPath.LastIndexOf(".", StringComparison.Ordinal));
                        EbLoadAssetTool.ExtractZipFile( info.LocalPath);
                    }
                    EbConfigTool.assetConfigModel.dicPaths.Remove(objData.assetGuid);
                    EbConfigTool.assetConfigModel.dicPaths.Add(objData.assetGuid, objData.assetPath);
                }
                else
                {
                    objData.assetPath = "";
                }
                _loadedResDataCount++;
                SetProgress();
            }, null, false, "SOURCE_FILE");
        }

        private void ShowProgressTips()
        {
            if (_textTips != null && _progressTips != null && _progressTips.Length > 0)
            {
                var tip = _progressTips[_currentTipsIndex];
                if (!string.IsNullOrEmpty(tip))
                {
                    _textTips.text = tip;
                }
                _currentTipsIndex++;

                if (_currentTipsIndex == _progressTips.Length) //到头了就从头开始循环
                {
                    _currentTipsIndex = 0;
                }
            }
        }

        public void SetProgress()
        {
            if (!_isLoadResDataFinish)
                return;
            var progress = (_loadedResDataCount * 1.0f / _allResDataCount);
            if (_slider != null)
            {
                _slider.value = progress / 1.1f;
            }

            if (_textProgress != null)
            {
                _textProgress.text = (int) (progress * 90) + "%";
            }

            if (progress >= 1)
            {
                Debug.Log(
                    $"----------_allResDataCount={_allResDataCount},_loadedResDataCount={_loadedResDataCount}");
                CancelInvoke("ShowProgressTips");
                MainLoopResource.LoadAudios(count =>
                {
                    if (count >= 1)
                    {
                        _slider.value = 1;
                        _textProgress.text = 100 + "%";
                        SceneManager.LoadSceneAsync("Main");
                    }
                });
            }
        }

        private T GetComponent<T>(string objectName)
        {
            var go = GameObject.Find(objectName);
            return go != null ? go.GetComponent<T>() : default(T);
        }

        private DlgFiveChessMainNew FindFiveChessMain()
        {
            var mainCanvas = GameObject.FindWithTag("MainCanvas");
            if (mainCanvas != null)
            {
                var dlgFiveChessMain = mainCanvas.GetComponentInChildren<DlgFiveChessMainNew>();
                if (dlgFiveChessMain != null)
                {
                    return dlgFiveChessMain;
                }
            }
            return null;
        }
    }
}
