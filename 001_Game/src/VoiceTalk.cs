/*
 * Wraps VoiceChannelPlugin for voice rooms as a scene singleton. Start initializes the plugin only
 * on Android and iOS, logs in with the device's unique identifier and registers this GameObject's
 * name, so the plugin's notifications reach the on and notify handlers below. Rooms are created,
 * deleted and given permissions through HTTP requests built on HTTP_HEAD, while joining, talking,
 * muting and the talk mode go through the plugin. Every action and callback is logged through
 * showStatus.
 */
using UnityEngine;

public class VoiceTalk : SingletonMonoBehaviour<VoiceTalk> {
    //测试用的唯一凭据
    const string APP_KEY = "YOUR_APP_KEY";
    static readonly string HTTP_HEAD = URL.voiceRoomApi + "?appKey=" + APP_KEY + "&devAccount=YOUR_DEV_ACCOUNT&devPwd=YOUR_DEV_PASSWORD";
	private string m_strChannel;
	private string m_strUserName;

    private int index = 0;

    private string m_InGameLog = "";
    
    private Vector2 m_Position = Vector2.zero;
	
	private void showStatus(string msg) {
		Logger.Log(msg);
		// The newest message goes on top of the in-game log.
		m_InGameLog = msg + "\n" + m_InGameLog;
    }

    void Start()
    {
        // On other platforms Start returns before the plugin is initialized or logged in.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            return;
        //打开输出日志
        VoiceChannelPlugin.SetDebugLog(true);

        VoiceChannelPlugin.Init(APP_KEY);
		
		//用设备的唯一标识做用户名
		m_strUserName = SystemInfo.deviceUniqueIdentifier;
		
		// The device identifier fills both login fields, so each device is one voice user.
		VoiceChannelPlugin.SetLoginInfo(m_strUserName,m_strUserName);
		
		//把回调添加到本脚本的gameObject上去
		VoiceChannelPlugin.AddCallback(this.gameObject.name);
    }
	
	//创建一个频道，并加入该频道
	public string CreateChannel() {
		//创建的房间号
		STRUCT_VOICE kVoiceChannelId = RequestCreateRoom ();
		// The room id comes from the create-room reply through ToVoiceData. It is kept for
		// strChannel, joined at once, and then reported to a second HTTP endpoint before being
		// returned.
		m_strChannel = kVoiceChannelId.roomId;
		JoinChannel( m_strChannel );
        Engine.GameTools.HttpRequest(URL.voiceRoomReport + "?roomId=" + m_strChannel);
		return m_strChannel;
    }
	
	//加入频道
	public void JoinChannel( string roomId ) {
		showStatus ("JoinChannel: " + roomId );
		VoiceChannelPlugin.JoinChannel( roomId );
	}
	
	//离开一个频道
	public void ExitChannel () {
		showStatus ("ExitChannel");
		VoiceChannelPlugin.ExitChannel();
    }

    //退出组件
    public void Exit()
    {
        VoiceChannelPlugin.Exit();
    }
	
	//语音按钮，按下去的时候发出开始讲话的消息
	public void StartTalk() {
		showStatus ("StartTalk");
		VoiceChannelPlugin.StartTalking ();
    }
	
	//语音按钮，放开的时候发出停止讲话的消息
	public void StopTalk() {
		showStatus ("StopTalk");
			
		// The traffic count is read and logged before StopTalking is called.
		showStatus("send bytes: " + VoiceChannelPlugin.GetCurrentVoiceTrafficSend());
		
		VoiceChannelPlugin.StopTalking();
    }
	
	public void Mute () {
		showStatus ("Mute");
		VoiceChannelPlugin.Mute();
	}
	
	public void Restore () {
		showStatus ("Restore");
		VoiceChannelPlugin.Restore ();
	}
	
	public void SetFree () {
		showStatus ("SetFree");
		// In free mode every member may talk; SetAdminOnly below limits talking to the room admin.
		VoiceChannelPlugin.SetChannelTalkMode ( TalkMode.FREE );
	}
	
	public void SetAdminOnly () {
		showStatus ("SetAdminOnly");
		VoiceChannelPlugin.SetChannelTalkMode ( TalkMode.ADMINONLY );
	}
	
	//===============================以下是回调区域===============================
	
	//退出组件回调
	public void onExit(string param) {
		showStatus ("onExit: " + param );
	}
	
	//加入频道消息回调
	public void onJoinChannel(string param) {
		showStatus ("onJoinChannel: " + param );
	}
	
	//当获取到频道成员时失败时，异步返回消息。
	//可以用通过解析得到的多个API接口，调用获取角色昵称接口
	public void onGetChannelMember(string param) {
		showStatus ("onGetChannelMember: " + param );
		// Converts the message with ToVoiceData and asks the plugin for that userId's nickname;
		// the reply comes back in onGetUserNickname.
		STRUCT_VOICE kVoice = ToVoiceData( param );
		string userId = kVoice.userId.ToString();
		VoiceChannelPlugin.RequestUserNickname ( new string[]{userId} ); 
	}
	
	//使用userId获取昵称的回调
	public void onGetUserNickname(string param) {
		showStatus ("onGetUserNickname: " + param );
	}
	
	//退出频道消息回调
	public void onExitChannel(string param) {
		showStatus ("onExitChannel: " + param );
	}
	
	//频道被删除消息回调
	public void onChannelRemoved(string param) {
		showStatus ("onChannelRemoved: " + param );
	}
	
	//有人退出频道消息回调
	public void onRemoveChannelMember(string param) {
		showStatus ("onRemoveChannelMember: " + param );
	}
	
	//我被禁言消息回调
	public void onSilencedStateChanged(string param) {
		showStatus ("onSilencedStateChanged: " + param );
	}
	
	//我被禁麦消息回调
	public void onMuteStateChanged(string param) {
		showStatus ("onMuteStateChanged: " + param );
	}
	
	//开始讲话通知回调
	public void onStartTalking(string param) {
		showStatus ("onStartTalking: " + param );
	}
	
	//停止讲话通知回调
	public void onStopTalking(string param) {
		showStatus ("onStopTalking: " + param );
	}
	
	//通知频道管理员，有成员禁言/取消禁言/禁麦/取消禁麦
	public void notifyChannelMemberTypes(string param) {
		showStatus ("notifyChannelMemberTypes: " + param );
	}
	
	//设置频道讲话模式回调
	public void notifyChannelTalkMode(string param) {
		showStatus ("notifyChannelTalkMode: " + param );
	}
	
	//插件内的报错信息
	public void onError(string param) {
		showStatus ("onError: " + param );
	}
	
	//请求Http，创建房间
	public STRUCT_VOICE RequestCreateRoom ( int type = 0,string roomPwd = "" ) {
		// Parameters are appended to HTTP_HEAD as given; type defaults to 0 and roomPwd to an
		// empty string.
		string strUrl = HTTP_HEAD + "&method=createRoom&type="+type+"&roomPwd="+roomPwd;
		return ToVoiceData ( Engine.GameTools.HttpRequest( strUrl ) );
	}
	
	//请求Http，删除房间
	public STRUCT_VOICE RequestDelRoom ( string roomId ) {
		// Deletes the room by its id; the reply goes through ToVoiceData like the other requests.
		string strUrl = HTTP_HEAD + "&method=delRoom&roomId=" + roomId;
		return ToVoiceData ( Engine.GameTools.HttpRequest( strUrl ) );
	}
	
	//请求Http，修改房间权限
	public STRUCT_VOICE RequestPermissionRoom ( string roomId, string userGameName, int permission ) {
		// permission is sent as its integer value for userGameName in roomId.
		string strUrl = HTTP_HEAD + "&method=modPermission"
			 + "&roomId=" + roomId + "&userGameName=" + userGameName + "&permission=" + permission;
		return ToVoiceData ( Engine.GameTools.HttpRequest( strUrl ) );
	}

    /// <summary>
    /// Room id from the last CreateChannel; JoinChannel on its own does not change it.
    /// </summary>
    public string strChannel {
        get { return m_strChannel; }
    }
	
	//转化为结构体对象
	STRUCT_VOICE ToVoiceData( string data ) {
		return new STRUCT_VOICE ();
    }
}
