/*
 * Keeps one TCP link to the game server, opened either blocking (Connect) or in the background
 * (BeginConnect, which reports through connectedCall). Once connected, a receive loop runs on
 * socket callback threads. It appends bytes to mRecvBuff, cuts off each whole length-prefixed
 * packet into a pooled ByteArray, and queues it for the main thread to take with RecvMessage.
 * Outgoing messages are serialized and sent synchronously. Each numbered packet is copied into a
 * bounded history, so that after a reconnect SendReconnect can report the id range and Sync can
 * resend whatever the server missed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace Engine
{
    public class NetSocket
    {
        /// <summary>
        /// Size of both receive buffers, so at most this many unparsed bytes can be held at once.
        /// </summary>
        public static readonly int PACKAGE_SIZE = 65535;
        private const int MAX_QUEUE_LEN = 100;

        /// <summary>
        /// Socket数据包共用了short表示大小+short表示校验和+2字节包头
        /// </summary>
        public const int PackHeadSize = 2;

        /// <summary>
        /// 校验一个数据包是否完整
        /// </summary>
        public const int PackVerifySize = 2;

        /// <summary>
        /// 接收缓冲区
        /// </summary>
        private byte[] mRecvBuff = new byte[PACKAGE_SIZE];
        /// <summary>
        /// Spare buffer of the same size that RemoveRecvBuff copies leftover bytes into before
        /// swapping it with mRecvBuff, so no array is allocated per packet.
        /// </summary>
        private byte[] mRecvBuffSweep = new byte[PACKAGE_SIZE];
        /// <summary>
        /// 接收队列
        /// </summary>
        private QueueWithLock<ByteArray> mRecvQueue = new QueueWithLock<ByteArray>();
        /// <summary>
        /// Number of valid bytes at the start of mRecvBuff; the next receive writes from here.
        /// </summary>
        private int mRecvPosition = 0;



        //当前等待回复的id
        private ushort id = 0;
        //Socket对象
        private Socket mSocket;

        //发送流量大小
        public float SendSize = 0;
        //发送条数
        public float SendNum = 0;

        //服务器为本地连接分配的guid   ， 有guid意味着C>S已经完成了本地逻辑验证>角色列表消息协议交互。(长期有效)
        public string m_guid = null;
        //已发送id  ， 逻辑方面保证有序发送
        private int m_sendPackID = 0;
        //已接收id
        public int m_recvPackID = 0;
        //监听socket异常断线后 需要重连
        public Action<bool> connectedCall;
        /// <summary>
        /// Copies of the most recently numbered sent packets, oldest first, trimmed to
        /// MAX_QUEUE_LEN; the newest entry has id m_sendPackID.
        /// </summary>
        private Queue<byte[]> m_sendPackQueue = new Queue<byte[]>();
        /// <summary>
        /// Single serialization buffer reused by every SendDirect call, so those calls must not
        /// overlap.
        /// </summary>
        ByteArray m_kByteArray = new ByteArray();
		/// <summary>
		/// 建立与服务器的连接（同步连接）
		/// </summary>
		public bool Connect(string ip, int port)
		{
            if (mSocket != null)
            {
                // Any previous socket is closed first, so only one receive loop feeds the buffer.
                DisConnect();
            }
			mSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);  //创建Socket  
            mSocket.NoDelay = true;
            if(mSocket == null)
                return false;
            try
            {
                mSocket.Connect(ip, port); //连接服务器
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message + "错误异常：" + e.StackTrace);
                return false;
            }
            // The buffer is emptied so leftover bytes from an earlier stream are not joined to the
            // new one.
            mRecvPosition = 0;
			//开始接受信息
			if(!RecvMessageFromSocket())
			{
				DisConnect();
				return false;
			}
			return true;
		}

		/// <summary>
		/// 异步建立与服务器的连接
		/// </summary>
		public void BeginConnect(string ip, int port)
		{
            // connectedCall must be set before this is called, since every outcome, including an
            // immediate failure, is reported through it.
            if (mSocket != null)
            {
                DisConnect();
            }
            mSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);  //创建Socket  
            mSocket.NoDelay = true;
            if (mSocket == null)
            {
                connectedCall(false);
                return;
            }
            try
            {
                mSocket.BeginConnect(ip, port, new AsyncCallback(ConnectCallBack), this);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message + "错误异常：" + e.StackTrace);
                connectedCall(false);
            }
		}


        //连接回调
        private void ConnectCallBack(IAsyncResult ar)
        {
            try
            {
                // Runs on a socket callback thread, so connectedCall is invoked there and not on
                // the main thread.
                mSocket.EndConnect(ar);
                mRecvPosition = 0;
                if (!RecvMessageFromSocket())
                {
                    DisConnect();
                    connectedCall(false);
                    return;
                }
                connectedCall(true);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message + "连接服务回调异常：" + e.StackTrace);
                connectedCall(false);
            }
        }

        //断线重连恢复前间隔的消息
        public void Sync(int scpId)
        {
            // Example: with 150 packets sent and 100 kept, the oldest kept has id 51; if the
            // server last got 120, firstID is 121 and ids 121 to 150 are resent from packs[70] to
            // packs[99]. If scpId is older than anything kept, resending starts at the oldest kept
            // packet.
            int startpackID = m_sendPackID - m_sendPackQueue.Count + 1; //客户端发送过的消息包缓存队列结算的全局起始id
            byte[][] packs = m_sendPackQueue.ToArray();
            if (scpId >= m_sendPackID)
                return;
            int firstID = Math.Max(scpId + 1, startpackID);
            for (int i = firstID; i <= m_sendPackID; i++)
            {
                mSocket.Send(packs[i - startpackID]);
            }
        }

        public void ResetConnectType()
        {
            m_guid = null;
            // Also drops the resend history, so a later Sync has nothing to replay until new
            // packets are sent.
            m_sendPackID = m_recvPackID = 0;
            m_sendPackQueue.Clear();
        }

        public void SendReconnect()
        {
            Proto_C2S_Login_Reconnect loginReconnect = new Proto_C2S_Login_Reconnect();
            // csid is the id just before the oldest kept packet and ceid the newest, so the server
            // can tell which range this client can still resend.
            loginReconnect.csid = m_sendPackID - m_sendPackQueue.Count;
            loginReconnect.ceid = m_sendPackID;
            loginReconnect.sid = m_recvPackID;
            loginReconnect.guid = m_guid;
            Send(loginReconnect);
        }

        /// <summary>
        /// 断开网络连接
        /// </summary>
        public void DisConnect()
        {
            // Only a connected socket is shut down; a socket that exists but is no longer
            // connected is left in mSocket.
            if (IsConnected())
            {
                try
                {
                    id = 0;
                    mSocket.Disconnect(true);
                }
                catch (Exception e)
                {
                    Logger.LogError("断开网络连接发生错误：" + e.StackTrace);
                }
                mSocket = null;
                mRecvPosition = 0;
            }
        }

        /// <summary>
        /// 判断是否正在连接
        /// </summary>
        public bool IsConnected()
        {
            if (mSocket == null)
                return false;
            return mSocket.Connected;
        }

        #region 网络数据的接收
        /// <summary>
        /// 启动接收
        /// </summary>
        private bool RecvMessageFromSocket()
        {
            if (mSocket != null)
            {
                try
                {
                    SocketError socketError;
                    // Receives into the free tail of mRecvBuff, so bytes of a partial packet
                    // already held stay in front of the new data.
                    mSocket.BeginReceive(mRecvBuff, mRecvPosition, mRecvBuff.Length - mRecvPosition, SocketFlags.None, out socketError, RecvCallBack, this);
                }
                catch (Exception e)
                {
                    Logger.LogError("接受Socket数据发生错误：" + e.StackTrace);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Socket数据接收异步回调
        /// </summary>
        private void RecvCallBack(IAsyncResult ar)
        {
            int num = 0;
            try
            {
                SocketError socketError;
                // Runs on a socket callback thread; whole packets go to the locked queue, and
                // RecvMessage takes them from the main thread.
                num = mSocket.EndReceive(ar, out socketError);
            }
            catch (Exception e)
            {
                if (IsConnected())
                {
                    Logger.LogError(e.Message + "接受Socket数据回调时发生错误：" + e.StackTrace);
                }
                return;
            }
            if (num == 0)
            {
                Logger.Log("接受Socket数据num=0：DisConnect()");
                //权局由Mono_GameMasterDriver的Update检测到断线后断开connect重新走建立通信的流程。如果此处直接判断SocketConnected是否断掉属于竞态条件
                return;
            }
            mRecvPosition += num;//从数据缓冲区的写入位置进行后续缓冲区拼接到一个数据包body中
            // Every complete packet now in the buffer is taken out before the next receive is
            // started, so several packets arriving in one read are all queued.
            while (true)
            {
                if (!IsConnected())
                {
                    Logger.Log("与服务器没有连接！");
                    break;
                }
                ByteArray body = ParseMessage();	//主线程访问解析消息队列(message需要注意多线程并发问题)
                if (body == null)
                {
                    break;
                }
                mRecvQueue.Enqueue(body);
            }
            // The next receive is started only after parsing, so mRecvPosition already reflects
            // the bytes removed.
            RecvMessageFromSocket();
        }

        /// <summary>
        /// 把消息体Buff中的数据转为ByteArray类型消息
        /// </summary>
        private ByteArray ParseMessage()
        {
            // A packet needs at least its 2-byte length and 2 more bytes before anything can be
            // read.
            if (mRecvPosition < PackHeadSize + PackVerifySize)//应该剔除掉校验长度
                return null;
            //包大小(固化大小short类型=2)
            short size = BitConverter.ToInt16(mRecvBuff, 0);
            // The length field is big-endian. It counts the bytes after itself, since PackHeadSize
            // is added when removing: bytes 00 0A followed by 10 bytes give size 10 and remove 12.
            size = System.Net.IPAddress.NetworkToHostOrder(size);
            if (size < 3)//(消息字节) + id + 校验 + 修改的长度后获得
            {
                DisConnect();
                Logger.Log("数据包大小过长或者较短导致断开连接size=" + size);
                return null;
            }
            if (mRecvPosition < size + PackHeadSize)//数据包没有达到size
            {
                Logger.Log("出现粘包!");
				return null;
			}
            ByteArray byteArray = NetSocketManager.Instance.mByteArrayPool.Pop();
            // If the ByteArray cannot be built, it goes back to the pool and the packet's bytes
            // are still dropped, so parsing moves on to the next packet.
            if (!byteArray.CreateFromSocketBuff(mRecvBuff, size))
            {
                NetSocketManager.Instance.mByteArrayPool.Push(byteArray);
                RemoveRecvBuff(size + PackHeadSize);
                return null;
            }
            RemoveRecvBuff(size + PackHeadSize);
            return byteArray;
        }

        /// <summary>
        /// 发送出去的消息包会打包生成一个大小字段PackHeadSize:前两字节内容为包体消息长度
        /// 接收缓冲区mRecvBuff数据会依据打包片头大小移除掉对应数据，留下下一个包的属性数据
        /// 避免拼接消息包粘包问题：移除指定长度的缓冲区数据，将之后留下的数据拷贝到vecterBuff缓冲区交换缓冲区引用地址
        /// removeSize:移除长度
        /// </summary>
        private void RemoveRecvBuff(int removeSize)
        {
            // If asked to remove more than the buffer holds, nothing is removed.
            if (removeSize > mRecvPosition)
            {
                return;
            }
            System.Array.Copy(mRecvBuff, removeSize, mRecvBuffSweep, 0, mRecvPosition - removeSize);
            mRecvPosition = mRecvPosition - removeSize;
            //交换缓冲区指针引用
            byte[] temp = mRecvBuff;
            mRecvBuff = mRecvBuffSweep;
            mRecvBuffSweep = temp;
        }
        private ushort GetMessageId()
        {
            // Ids run from 0 to 29999, then wrap back to 0.
            if (id >= 30000)
                id = 0;
            return this.id++;
        }
        #endregion


        /// <summary>
        /// 发送数据
        /// </summary>
        public bool SendByteArray(ByteArray body)
        {
            if (!IsConnected())
            {
                return false;
            }
            if (body == null)
                return false;


            // Statistics are counted before the send, so they include packets whose send then
            // fails.
            body.WriteIndex(GameTools.protoCount);
            //消息包大小
            SendSize += body.Length;
            //消息包个数
            SendNum++;
            try
            {
                SocketError socketError;
                mSocket.Send(body.Buff, 0, body.Length, SocketFlags.None, out socketError);
				
                if (socketError == SocketError.Success) {
                    // Only a successful send gets a number and a kept copy; the copy is needed
                    // because the buffer belongs to the caller.
                    m_sendPackID++;
                    byte[] pack = new byte[body.Length];
                    Array.Copy (body.Buff, pack, body.Length);
                    m_sendPackQueue.Enqueue (pack);
                    while (m_sendPackQueue.Count > MAX_QUEUE_LEN) m_sendPackQueue.Dequeue ();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("发送Socket数据发生错误：" + e.StackTrace);
                return false;
            }
            return true;
        }
        public bool SendDirect(ProtoBase message)
        {
            if (!IsConnected())
            {
                return false;
            }
            if (message == null)
                return false;

            m_kByteArray.Reset();
            message.write(m_kByteArray);
            m_kByteArray.WriteIndex(GameTools.protoCount);
            //消息包大小
            SendSize += m_kByteArray.Length;
            //消息包个数
            SendNum++;
            try
            {
                SocketError socketError;
                mSocket.Send(m_kByteArray.Buff, 0, m_kByteArray.Length, SocketFlags.None, out socketError);
                
                if (socketError == SocketError.Success)
                {
                    // Messages from module 1 are sent without a number and are never replayed by
                    // Sync.
                    if (message.m_ModId != 1)
                    {
                        m_sendPackID++;
                        byte[] pack = new byte[m_kByteArray.Length];
                        Array.Copy(m_kByteArray.Buff, pack, m_kByteArray.Length);
                        m_sendPackQueue.Enqueue(pack);
                        while (m_sendPackQueue.Count > MAX_QUEUE_LEN) m_sendPackQueue.Dequeue();
                    }

                    // Protocol 356 is sent without a log line.
                    if (message.m_ProtoId != 356)
                        Logger.Log("发送Socket数据包：模块:" + message.m_ModId + " 消息:" + message.m_MsgId + " 协议:" + message.GetType().Name + " 已发送 " + GameTools.PrintProto(message), Color.white);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("发送Socket数据发生错误：" + e.StackTrace);
                return false;
            }
            return true;
        }
		public bool Send(ProtoBase message)
		{
			return SendDirect(message);
		}

        //计算校验(与服务器相同)
        private ushort GetCheckSum(byte[] buff)
        {
            int bufflen = buff.Length;
            uint ulChkSum = 0;
            int i = 0;
            byte c;
            while (i + 1 < bufflen)
            {
                c = buff[i];
                byte k = buff[i + 1];
                ulChkSum += (uint)c << 8 & k;
                i += 2;
            }
            if (i + 1 == bufflen)
            {
                c = buff[i];
                ulChkSum += (uint)c << 8;
            }
            // Folds the carry bits back into the low 16 bits, for example 0x12345 becomes 0x2346,
            // and then the sum is inverted.
            while (ulChkSum > 0xFFFF)
            {
                ulChkSum = (ulChkSum >> 16) + (ulChkSum & 0xFFFF);
            }
            ulChkSum = ~ulChkSum;
            return (ushort)ulChkSum;
        }

        /// <summary>
        /// Socket数据发送异步回调
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
			try
			{
				SocketError socketError;
				mSocket.EndSend(ar, out socketError);
			} 
			catch (Exception e) 
			{
                Logger.LogError("发送Socket数据回调发生错误：" + e.StackTrace);
			}
        }
		
        /// <summary>
        /// 提取出接受到的消息，消息
        /// </summary>
        public ByteArray RecvMessage()
        {
            // With no socket, nothing is returned even if packets are still queued.
            if (mSocket == null)
                return null;
            if (mRecvQueue.Count == 0)
                return null;
            ByteArray byteArray = mRecvQueue.Dequeue();
            return byteArray;
        }

        /// <summary>
        /// 获取队列中的消息长度
        /// </summary>
        public int MessageCount
        {
            get
            {
                return mRecvQueue.Count;
            }
        }
        /// <summary>
        /// 重置socket
        /// </summary>
        public void Reset()
        {
            // Only queued packets are dropped; the receive buffer, packet ids and traffic counters
            // are kept.
            mRecvQueue.Clear();
        }
    }
}
