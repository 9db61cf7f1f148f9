/*
 * Keeps one shared connection to the game server and drives it from the tick loop. ConnectSocket
 * stores the address and starts the socket's connect; the result arrives in ConnectedCall, which
 * registers this object with TickManager and dispatches a connected or failed message. While
 * connected and logged in, OnTick sends a heartbeat every HEART_BEAT_INTEVAL seconds. When the
 * link is down, OnTick removes itself from the tick loop and either schedules a timed reconnect
 * or, once retries run out, dispatches a disconnect and may show an alert. Each tick then drains
 * received packets: known ones become proto objects and are dispatched, and unknown ones go to
 * Lua. tryCount, TRY_COUNT, mConnectSign and mIsReturnDisconnect are shared between the connect
 * callback, OnTick and Destruct.
 */
namespace Engine
{
    using UnityEngine;
    using System.Collections.Generic;
    using System.Net;

    public class NetSocketManager : EventDispatcher, ITick
    {
        #region 连接状态

        public static string CONNECTED = "connected";
        public static string CONNECTED_FAIL = "connectedFail";
        public static string DISCONNECTED = "disconnected";
        #endregion 连接状态

        private static NetSocketManager mInstance;

        /// <summary>
        /// Every decoded packet's ByteArray is pushed back here once it has been read or handed to
        /// Lua.
        /// </summary>
        public LockedPool<ByteArray> mByteArrayPool = new LockedPool<ByteArray>(16);

        private Dictionary<string, System.Type> p_types = new Dictionary<string, System.Type>();

        public static double HEART_BEAT_INTEVAL = 30;       //心跳包间隔30秒
        double mHeartBeatTimer = 0.0;

        public bool mConnectSign = false;

        public bool loginSuccess = false;

        public NetSocket mNetSocket;

        /// <summary>
        /// ConnectedCall sets this to true, Disconnect sets it to its argument, and Destruct sets
        /// it to false; OnTick shows disconnect dialogs only when it is true.
        /// </summary>
        private bool mIsReturnDisconnect = true;        // 是否为登录服务器返回的断开连接

        /// <summary>
        /// The debug bandwidth chart samples this; DecodeByteArray adds each packet's length field
        /// as read, and ReceiveNum counts the packets.
        /// </summary>
        public float ReceiveSize = 0;
        public float ReceiveNum = 0;

        public string mIP = null;
        public int mPort = 0;

        /// <summary>
        /// Counts retries scheduled since the last successful connect. TRY_COUNT stays 0 until the
        /// first success sets it to 3, and Destruct puts it back to 0, so no retry is scheduled
        /// before then or after that.
        /// </summary>
        int tryCount = 0;               //reconnect count
        int TRY_COUNT = 0;              // retry count

        private int m_timeId;

        private NetSocketManager()
        {
            mNetSocket = new NetSocket();
            mHeartBeatTimer = 0.0;
        }

        public static NetSocketManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new NetSocketManager();
                }
                return mInstance;
            }
        }

        public static NetSocketManager GetInstance()
        {
            return NetSocketManager.Instance;
        }

        private const int RETRY_TIME = 5000;

		/// <summary>
		/// 连接服务器
		/// </summary>
		/// <param name="ip"></param>
		/// <param name="port"></param>
        public void ConnectSocket(string ip, int port)
        {
            Logger.Log("开始连接服务器：" + ip + " 端口：" + port, Color.yellow);
            // Saved so that ReConnetSocket and the retry timer can reconnect to the same address.
            mIP = ip; mPort = port;    
            BeginConnectSocket(ip, port);
        }
        //重新连接
        public void ReConnetSocket()
        {
            ConnectSocket(mIP, mPort);
        }
        public void BeginConnectSocket(string ip, int port)
        {
            // The callback is assigned before every connect, so each attempt's result reaches
            // ConnectedCall.
            mNetSocket.connectedCall = ConnectedCall;
            mNetSocket.BeginConnect(ip, port);
        }

        private void ConnectedCall(bool succ)
        {
            mIsReturnDisconnect = true;
            Proto_C2C_Msg kMsg;
            if (succ)
            {
                tryCount = 0;
                TRY_COUNT = 3;
                mConnectSign = true;   //连接成功了就设置为可以断开了
                loginSuccess = true;
                // A null m_guid is treated as a first connection and gets an immediate heartbeat;
                // otherwise a reconnect request is sent and its reply goes to ReconnectResult.
                if (mNetSocket.m_guid == null)
                {
                    //第一次連接
                    mNetSocket.ResetConnectType();
                    GameTools.protoCount = 0;
                    SendHeartBeat();
                    Logger.Log("Socket连接成功！");
                    kMsg = new Proto_C2C_Msg(Proto_C2C_Msg.ID_Proto_C2C_Connected, "CONNECTED");
                }
                else//重連
                {
                    Logger.Log("Socket重连成功！");
                    // The listener is removed before it is added so that repeated reconnects do
                    // not stack duplicate ReconnectResult handlers.
                    ProtocolMediator.Instance.RemoveCmdListener(ProtoMap.ID_S2C_Login_RetReconnect);
                    ProtocolMediator.Instance.AddCmdListener(ProtoMap.ID_S2C_Login_RetReconnect, this.ReconnectResult);
                    GameTools.protoCount = 0;
                    mNetSocket.SendReconnect();
                    kMsg = new Proto_C2C_Msg(Proto_C2C_Msg.ID_Proto_C2C_Connected, "RECONNECTED");
                }

            }
            else
            {
                Logger.LogWarn("Socket无法成功连接！请确认IP和端口是否正确");
                kMsg = new Proto_C2C_Msg(Proto_C2C_Msg.ID_Proto_C2C_Connect_Failed, "CONNECTED_FAIL");
            }

            // This runs after failures too, so the next OnTick finds the link down and either
            // schedules another retry or gives up.
            TickManager.Instance.AddTick(this);
            ProtocolMediator.GetInstance().DispatchCmdEvent(kMsg.m_ProtoId, kMsg);
        }


        public void Disconnect(bool isReturn = false)
        {
            // When the socket is not connected, nothing changes, including mIsReturnDisconnect.
            if (mNetSocket != null && mNetSocket.IsConnected())
            {
                this.mIsReturnDisconnect = isReturn;
                mNetSocket.DisConnect();
            }
        }

        public void SendByteArray(ByteArray kByte)
        {
            mNetSocket.SendByteArray(kByte);
        }

		/// <summary>
		/// 发送一个协议
		/// </summary>
		/// <param name="msg"></param>
        public void SendMessage(ProtoBase msg)
        {
            mNetSocket.Send(msg);
        }

        public void SendMessageDirect(ProtoBase msg)
        {
            mNetSocket.SendDirect(msg);
        }

        public bool IsConnected()
        {
            return mNetSocket.IsConnected();
        } 

        public void OnTick(float dt)
        {
            if (IsConnected())
            {
                if (loginSuccess)
                {
                    // dt builds up across ticks; for example, at 0.016 per tick a heartbeat goes
                    // out about every 1875 ticks, and then the timer restarts at zero.
                    mHeartBeatTimer += dt;
                    if (mHeartBeatTimer >= HEART_BEAT_INTEVAL)
                    {
                        SendHeartBeat();
                        mHeartBeatTimer = 0.0;
                    }
                }
            }
            else
            {
                // This object stays out of the tick loop until the next ConnectedCall adds it
                // back.
                TickManager.Instance.RemoveTick(this);    //tick断开后需要移除
                if (mNetSocket.m_guid == null)
                {
                    if (!GameTools.isSelectServer)
                    {
                        ShowHintDlg();
                    }
                }
                else
                {
                    // With TRY_COUNT at 3, retries are scheduled while tryCount is 0, 1 and 2.
                    // Each failed attempt comes back through ConnectedCall(false) and then here.
                    // On the fourth pass tryCount is 3, so the else branch resets it and reports
                    // the disconnect.
                    if (tryCount < TRY_COUNT) //失去连接时 如果在短时间内不能重新登录 则会弹窗
                    {
                        this.m_timeId = GlobalTimer.Instance.AddTimer(RETRY_TIME, () =>
                        {
                            // The timer clears itself inside its own callback, so each retry fires
                            // once.
                            GlobalTimer.Instance.ClearTimer(m_timeId);
                            ReConnetSocket();
                        });
                        tryCount++;
                    }
                    else
                    {
                        tryCount = 0;
                        Proto_C2C_Msg kMsg = new Proto_C2C_Msg(Proto_C2C_Msg.ID_Proto_C2C_DisConnect, "DISCONNECTED");
                        ProtocolMediator.GetInstance().DispatchCmdEvent(kMsg.m_ProtoId, kMsg);
                        Logger.Log("Socket断开连接", Color.red);

                        if (this.mIsReturnDisconnect)
                        {
                            if (!SceneLoaderMgr.hasEnterScene)
                            {
                                //第一次登录時连接服务器失败
                                ShowHintDlg();
                            }
                            else
                            { //已经登录上去，会话过后 在网络的状态连接不好。或者是服务突然停掉
                                // mConnectSign becomes true on a successful connect and false in
                                // Destruct, so the two-button alert appears only after a session
                                // has existed.
                                if (mConnectSign)
                                {
                                    AlertManager.GetInstance().ShowAlertWithTwoButton(
                                        "网络Socket已断开连接",
                                        true,
                                        kObject =>
                                        {
                                            SceneController.Instance.SwitchAccountReset(true);
                                        },
                                        kObject => ReConnetSocket(), null, null, "重新登陆", "重新连接", "");
                                }
                            }
                        }
                        mHeartBeatTimer = 0f;
                    }
                }
            }
            // Draining happens after the connection checks, so packets already queued are still
            // decoded on the tick the link is found down.
            while (mNetSocket.MessageCount > 0)
                DecodeByteArray(this.mNetSocket.RecvMessage());
        }

        /// <summary>
        /// Each packet starts with a 2-byte length field, then a module byte and a message byte.
        /// protoType joins the two ids; for example, module 3 and message 5 give 3&lt;&lt;8|5 =
        /// 773, which ProtoMap then resolves to a proto instance.
        /// </summary>
        private void DecodeByteArray(ByteArray byteArray)
        {
            if (byteArray != null)
            {
                byteArray.Postion = 0;
                short len = byteArray.ReadShort(); 
                ReceiveSize += System.Convert.ToInt64(len); 
                ReceiveNum++;
                len = IPAddress.NetworkToHostOrder(len);
                byte moduleID = byteArray.ReadUByte(); 
                byte msgID = byteArray.ReadUByte();
                int protoType = moduleID << 8 | msgID;
                ProtoBase proto = Singleton<ProtoMap>.Instance.GetProto(protoType);

                // Packets from module 1 do not advance m_recvPackID; all other packets do.
                if (moduleID != 1)     //接收协议包自增
                {
                    mNetSocket.m_recvPackID++;
                }

                if (proto != null)
                {
                    // read continues from just after the 4-byte header. The buffer is pooled
                    // before dispatch, so listeners receive only the parsed proto.
                    proto.read(byteArray);
                    mByteArrayPool.Push(byteArray);
                    if (protoType != 357)
                    {
                        Logger.Log("接收Socket数据包：模块:" + moduleID + " 消息:" + msgID + " 协议:" + proto.GetType().Name + " 接收成功 " + GameTools.PrintProto(proto), Color.green);
                    }
                    ProtocolMediator.Instance.DispatchCmdEvent(proto.m_ProtoId, proto);
                }
                else
                {
                    // The position is rewound so that Lua receives the whole packet, header
                    // included.
                    byteArray.Postion = 0;      //重置到0
                    GameDispatcher.DispatchToLua(CSharpGameEvent.C2L_PROTO_TO_LUA, byteArray);
                    mByteArrayPool.Push(byteArray);
                    if (protoType != 357)
                    {
                        Logger.Log("接收Socket数据包：模块:" + moduleID, "消息:" + msgID, "接收成功! 派发至Lua层");
                    }
                }
            }
        }

        Proto_C2S_Login_Heart kProto_C2S_Login_Heart;
        /// <summary>
        /// 发送心跳包(服务端使用SendTimer来做链接状态 , 所以需要发送空包来触发.)
        /// </summary>
        public void SendHeartBeat()
        {
            // One heartbeat proto instance is created lazily and then reused for every send.
            if (kProto_C2S_Login_Heart == null)
                kProto_C2S_Login_Heart = new Proto_C2S_Login_Heart();
            SendMessage(kProto_C2S_Login_Heart);
        }

        /// <summary>
        /// 重连
        /// </summary>
        /// <param name="proto"></param>
        private void ReconnectResult(ProtoBase proto)
        {
            Proto_S2C_Login_RetReconnect msg = proto as Proto_S2C_Login_RetReconnect;

            // Only ifSucc equal to 1 resumes the session with the server's cid; any other value
            // sends the player back to log in again.
            if (msg.ifSucc == 1)
                mNetSocket.Sync(msg.cid);
            else
                ShowHintDlg();
        }


        public void Destruct()
        {
            // Both values are cleared before disconnecting. If the socket still holds a guid, the
            // next OnTick therefore schedules no retry and shows no dialog.
            mIsReturnDisconnect = false;
            TRY_COUNT = 0;
            this.mNetSocket.ResetConnectType();
            this.mNetSocket.Reset();	//接收包重置
            Disconnect(false);
            mConnectSign = false;
        }

        /// <summary>
        /// Shows the one-button relogin alert; its button calls SwitchAccountReset(true).
        /// </summary>
        private void ShowHintDlg()
        {
            //弹窗提示重新登录
            AlertManager.GetInstance().ShowAlertWithOneButton(
                "网络已断开，请重新登录",
                true,
                kObject =>
                {
                    SceneController.Instance.SwitchAccountReset(true);
                }, null, "重新登录", "");
        }
    }
}
