/*
 * Keeps one MQTT connection through M2Mqtt to receive offline notices for a product. Connect
 * creates the client and hooks the message handler; SubscribeToProduct records the product id and
 * subscribes to a topic built from it. Messages on that topic that deserialize with productStatus
 * 0 are passed to the callback set through RegisterOfflineEvent. The subscription, the topic check
 * in the handler and the unsubscribe in DisConnect all rebuild the topic from _productId, so it
 * must be set before messages are expected.
 */
using System;
using System.Text;
using uPLibrary.Networking.M2Mqtt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using quadalia.HttpClicent;
using quadalia.Log;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace quadalia.MQTT
{
    internal class MqttMgr
    {
        static MqttMgr _instance;
        public static MqttMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MqttMgr();
                }
                return _instance;
            }
        }

        string _playerId;
        string _productId;
        MqttClient mqttClient = null;
        /// <summary>
        /// 游戏连接 MQTT 服务端
        /// </summary>
        /// <param name="serverip"></param>
        /// <param name="userName"></param>
        /// <param name="userPwd"></param>

        public bool Connect(string serverip, string userName, string userPwd)
        {
            mqttClient = new MqttClient(serverip);
            // A fresh GUID for each Connect gives every connection its own client id.
            string clientId = Guid.NewGuid().ToString();
            mqttClient.Connect(clientId, userName, userPwd);

            // Attaching the handler after Connect loses no messages, since nothing is subscribed
            // yet.
            mqttClient.MqttMsgPublishReceived += ClientMqttMsgPublishReceived;
            // The caller subscribes only when this is true.
            return mqttClient.IsConnected;
        }

        public void SubscribeToProduct(string productId)
        {
            if (mqttClient == null)
            {
                return;
            }
            _productId = productId;
            // QoS level 2 asks the broker for exactly-once delivery.
            mqttClient.Subscribe(new string[] { GetMessageToProductKey() }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
        }

        Action<string> _offlineAction;

        public void RegisterOfflineEvent(Action<string> offlineAction)
        {
             // Only one callback is kept; a new registration replaces the old one.
             _offlineAction = offlineAction;
        }

        public void DisConnect()
        {
            if (mqttClient == null)
            {
                return;
            }

            try
            {
                // The topic is rebuilt from the current _productId, so it matches the subscription
                // only if that id has not changed since.
                mqttClient.Unsubscribe(new string[] { GetMessageToProductKey() });
                mqttClient.Disconnect();
            }
            catch (Exception e)
            {
                LogMgr.Instance.DebugError (e.Message);
            }
        }

        void ClientMqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs eventArgs)
        {
            // The payload is treated as UTF-8 text.
            string msg = System.Text.Encoding.UTF8.GetString(eventArgs.Message);
            // 单个应用
             if (eventArgs.Topic == GetMessageToProductKey())
             {
                try
                {
                    OfflineDetail baseObj = JsonConvert.DeserializeObject<OfflineDetail>(msg);

                    // Only status 0 triggers the callback: {"productStatus":0,"content":"bye"}
                    // passes "bye", while {"productStatus":1} is ignored.
                    if (baseObj != null && baseObj.productStatus == 0)
                    {
                        // A JSON null content becomes "", so the callback receives a string rather
                        // than null.
                        _offlineAction(baseObj.content == null ? "" : baseObj.content);
                    }
                }
                catch (Exception e)
                {
                    // Failures in deserialization or in the callback are logged here, so no
                    // exception escapes into the MQTT client.
                    LogMgr.Instance.DebugError("ClientMqttMsgPublishReceived error ! Topic : " + eventArgs.Topic  + ", msg :" + msg + ", e :" + e);
                }
                 LogMgr.Instance.DebugLog("ClientMqttMsgPublishReceived msg :" + msg);
             }
        }

          /// <summary>
        /// 获取当前产品下线主题
        /// </summary>

        string GetMessageToProductKey()
        {
            // Example: product id "g1" gives topic "pushMessageToProduct@g1".
            return string.Format("pushMessageToProduct@{0}", _productId);
        }
    }

    /// <summary>
    /// Json.NET binds these fields by name; a JSON null for content overwrites the "" default,
    /// hence the null check in the handler.
    /// </summary>
    class OfflineDetail {
        public int productStatus;
        public string content = "";
    }
}
