/*
 * Public entry point for the game. Init records the editor settings and heartbeat interval, then
 * triggers argument parsing, which calls back into SetArgsFinish. When a host config is present,
 * SetArgsFinish takes the player and product ids from the arguments, points ServerApi at the
 * configured server and port, and starts a timer that checks every 10 seconds whether the
 * heartbeat interval has passed. The MQTT methods pass straight through to MqttMgr, and Close also
 * stops the timer. Player id, product id, interval and last beat time are static and shared
 * between the timer callback and the rest of the class.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Timers;
using uPLibrary.Networking.M2Mqtt;

using quadalia.MQTT;
using quadalia.Config;
using quadalia.Util;
using quadalia.HttpClicent;
using quadalia.Log;
using Lannerex.Args;


namespace quadalia.Main
{
    public class EbGameSdk
    {
        static EbGameSdk _instance = null;

        /// <summary>
        /// MinValue makes the first timer tick send a beat at once, since the gap exceeds any
        /// interval.
        /// </summary>
        static DateTime _lastBeatTime;
        /// <summary>
        /// -1 disables beats; any other value is compared in seconds against the time since the
        /// last beat.
        /// </summary>
        static int _beatSeconds = 60;
        static uint _playerId;
        static string _productId;

        public static EbGameSdk Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new EbGameSdk ();
                }
                return _instance;
            }
        }

        HostConfig _hostConfig;


        /// <summary>
        /// This overload always resets the interval to 60 seconds.
        /// </summary>
        public void Init(bool isEditor = false, string tempPath = "") {
            _isEditor = isEditor;
            _tempPath = tempPath;

            _beatSeconds = 60;
            _lastBeatTime = DateTime.MinValue;
            // Called last so the editor fields are set before parsing reads them. If arguments
            // were already parsed, the cached result returns without calling SetArgsFinish again,
            // so no second timer starts.
            GetEbArgs();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isEditor">是否是编辑器模式</param>
        /// <param name="tempPath">编辑器模式的Env.ebdbt文件路径</param>
        /// <param name="beatSeconds">心跳间隔， 默认60秒，-1为不启用心跳</param>
        public void Init(bool isEditor = false, string tempPath = "", int beatSeconds = 60) {
            _isEditor = isEditor;
            _tempPath = tempPath;

            _beatSeconds = beatSeconds;
            _lastBeatTime = DateTime.MinValue;
            GetEbArgs();
        }

        /// <summary>
        /// 连接 MQTT
        /// </summary>
        /// <param name="serverip">服务器 IP</param>
        /// <param name="userName">用户名</param>
        /// <param name="userPwd">用户密码</param>
        public bool ConnectToMqtt(string serverip, string userName , string userPwd)
        {
            // The subscription uses _productId from SetArgsFinish, so arguments must be parsed
            // before connecting.
            var isConnected = MqttMgr.Instance.Connect(serverip ,userName , userPwd);

            if (isConnected) {
                MqttMgr.Instance.SubscribeToProduct(_productId);
            }
            return isConnected;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            // The timer exists only if SetArgsFinish reached OpenUpdateTask.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Close();
            }
            MqttMgr.Instance.DisConnect();
        }

        /// <summary>
        /// 下线通知
        /// </summary>
        /// <param name="offlineAction">下线通知接口</param>
        public void RegisterOfflineEvent(Action<string> offlineAction)
        {
            MqttMgr.Instance.RegisterOfflineEvent(offlineAction);
        }

        /// <summary>
        /// 编码平台参数
        /// </summary>
        public string EncodeEbArgs(EbArgs args)
        {
            return EbArgsMgr.EncodeEbArgs(args);
        }

        private bool _isEditor;
        private string _tempPath;

        /// <summary>
        /// 获取平台参数
        /// </summary>
        public EbArgs GetEbArgs()
        {
            // Before Init, the fields are false and null, which selects command-line mode.
            return EbArgsMgr.GetEbArgs(_isEditor, _tempPath);
        }

        public HostConfig GetHostConfig()
        {
            return EbArgsMgr.GetHostConfig();
        }

        public string GetOriArgs()
        {
            return EbArgsMgr.GetOriArgs();
        }

        System.Timers.Timer _timer;
        void OpenUpdateTask()
        {
            // Without a synchronizing object, System.Timers.Timer raises Elapsed on a thread-pool
            // thread, not the game's main thread.
            _timer = new System.Timers.Timer();
            _timer.Enabled = true;
            _timer.Interval = 10 * 1000;
            _timer.Start();
            _timer.Elapsed += OnlineBeat;

        }

        public void Update()
        {
        }

        void OnlineBeat()
        {
            HostConfig config = EbArgsMgr.GetHostConfig();
            if (config == null)
            {
                return; 
            }

            if (string.IsNullOrEmpty(config.MmoServer))
            {
                return;
            }

            if(_beatSeconds == -1)
            {
                return;
            }

            DateTime nowTime = DateTime.Now;
            if ((nowTime - _lastBeatTime).TotalSeconds > _beatSeconds) {
                _lastBeatTime = nowTime;
                ServerApi.Instance.SendOnlineBeat((int)_playerId, _productId, (b, s) => {
                    
                });
            }
        }   

        
        /// <summary>
        /// Runs on every 10-second tick. The three guards skip the beat when there is no host
        /// config, no server, or beats are disabled.
        /// </summary>
        static void OnlineBeat(System.Object sender, System.Timers.ElapsedEventArgs e)
        {
            HostConfig config = EbArgsMgr.GetHostConfig();
            if (config == null)
            {
                return; 
            }

            if (string.IsNullOrEmpty(config.MmoServer))
            {
                return;
            }

            if(_beatSeconds == -1)
            {
                return;
            }

            
            DateTime nowTime = DateTime.Now;
            // The test is strictly greater and ticks come every 10 s, so with interval 60 a beat
            // goes out about every 70 s: ticks at 10 to 60 s fail and the one at 70 s passes.
            // Interval 30 gives about 40 s.
            if ((nowTime - _lastBeatTime).TotalSeconds > _beatSeconds) {
                LogMgr.Instance.DebugLog("----------------------------------- OnlineBeat");
                _lastBeatTime = nowTime;
                // The beat's result is ignored.
                ServerApi.Instance.SendOnlineBeat((int)_playerId, _productId, (b, s) => {
                    
                });
            }
        }   

        internal void SetArgsFinish()
        {
            _hostConfig = EbArgsMgr.GetHostConfig();
            if(_hostConfig == null)
            {
                return;
            }
            
            EbArgs ebArgs = EbArgsMgr.GetEbArgs();
            
            if(ebArgs != null)
            {
                _playerId = 0;
                // TryParse writes 0 on failure, so a non-numeric or negative EbUserId gives player
                // id 0.
                uint.TryParse(ebArgs.EbUserId, out _playerId);
                _productId = ebArgs.GameId;
                
                int iPort = 80;
                // TryParse writes 0 on failure and overwrites the 80 above, so the check below
                // restores port 80 for an empty, invalid or "0" port.
                int.TryParse(_hostConfig.MmoPort, out iPort);
                if (iPort == 0)
                    iPort = 80;
                // If MmoServer already holds "host:port", ServerApi uses that port and ignores
                // iPort.
                ServerApi.Instance.Init(_hostConfig.MmoServer,iPort);

                OpenUpdateTask();
            }
        }
    }
}
