using Engine;
using Game;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using UnityEngine.UI;
using DG.Tweening;
#if UNITY_EDITOR
using UnityEditor;
#else
#endif

public class GameApp : MonoBehaviour
{
	private bool isInit = false;
	private bool showProgress = false;
	private int m_iLuaGarbageCollectFrequency = 60;
	private uint step = 0;
	private int m_iFrameCount = 0;
	private int m_iLoggerLen=1024;
	
	//记录数据个数
	private int m_iNetDataNum =0;
	
	private Dictionary<string,int> m_listLogger = new Dictionary<string, int>();
	
	private string[] m_kInitGameRes;
	
	//动画列表
	private List<string> m_kMovies;

    private int flag = 0;

    #region Unity lifecycle
    void Awake()
	{
		DOTween.Init(true, null, null);
	}

	void Start()
	{
		Application.RegisterLogCallbackThreaded (OnLogCallBack);
		if (GameTools.simpleLoader == null) GameTools.simpleLoader = gameObject.AddComponent<SimpleLoader>();
		
		DestoryDriver();
		DontDestroyOnLoad(this);
		GameFrameUtil.SetDefualtFrameRate();
		
		PluginTool.Instance.Init();
		if (gameObject.GetComponent<PluginCBTool>()== null)
		{
			gameObject.AddComponent<PluginCBTool>();
		}
		GameSettings.InitSettings();
		
		gameObject.AddComponent<ResourceManager>();
		gameObject.AddComponent<GlobalTimer>();
		
		OnInitResLoadCompleted(null);
		
	}
	
	private void OnInitResLoadCompleted(object data)
	{
		isInit = true;
        GameDispatcher.AddEventListener<object>("EXIT_GAME", OnExitGame);
		
		DefaultUI.Init();
		DefaultUI.Reset();
		OnLoadServerXML();
	}
	
	#endregion
	
	#region Load Countent
	private void OnLoadServerXML()
	{
		DefaultUI.subTitle = "正在获取服务器列表";
		
		string serverData = GameTools.DownloadGzipString(URL.serverConfigPath);
		
		SecurityElement xmlElement = GameTools.GetSecurityElement(serverData);
		Game.Global.serverConfig = XMLReader.ReadStrConfigs<uint, ServerConfig>(xmlElement, "server.xml服务器数据列表出错!");
		GameTools.apkUrl = xmlElement.Attribute("apkUrl");

		OnLoadMessageXML();

	}
	void OnLoadMessageXML()
	{
		DefaultUI.subTitle = "正在获消息列表";
		
		string messageConfigStr = GameTools.DownloadGzipString (URL.messagePath);
		PluginTool.Instance.OpenMessage (messageConfigStr);
		StartGame();
	}
	void StartGame()
	{
		//根据版本号服务器地址
		string[] currentServerContent = AccountConfig.Instance.GetCurrentServer();
		string serverIPs = currentServerContent[2];
		int serverId = 0;
		if (!string.IsNullOrEmpty(serverIPs))
		{
			serverId = int.Parse (currentServerContent[2]);
		}
		string logName = Singleton<Game.Global>.GetInstance().GetServerIndexById(serverId).ToString();
		
		GameSettings.SetLogger(logName);

        WindowInstanceCacheManager.InitCache();
        UIParticleEffectManager.GetInstance();


        ResourceManager.Instance.bundleVersionLoaded = ()=>
		{
			m_kMovies = ResourceManager.Instance.GetResourcesByDir(URLConst.MOVIE_PATH, true);
			//需要下载的资源
			List<string> tempDownloadList = URLConst.listInitGameRes;
			tempDownloadList.AddRange(m_kMovies);
			m_kInitGameRes = tempDownloadList.ToArray();
			
			// 加载声音
			InitSound();
			showProgress = true;
			ResourceManager.Instance.DownLoadBundles(m_kInitGameRes,OnDataConfigLoaded ,100,null);
			
		};
	}


    void OnDataConfigLoaded(object userdata) 
	{
		for(int index=0; index<m_kMovies.Count; ++index){
			Resource movieResource = ResourceManager.Instance.GetResource(m_kMovies[index], false);
			movieResource.WriteSDCard();
		}
		
		step = 1;
	}

	void OnFinishLoading( float dt)
	{
        float step = 1f - SingletonMonoBehaviour<UIMainLoading>.Instance.LoadingPercent;
		step *= 100 / dt;
		flag = SingletonMonoBehaviour<GlobalTimer>.Instance.AddTimer(100, () =>
		{
			SingletonMonoBehaviour<UIMainLoading>.Instance.LoadingPercent += step;
			if (SingletonMonoBehaviour<UIMainLoading>.Instance.LoadingPercent >= 1)
			{
				
				DefaultUI.CloseLoading();
				SingletonMonoBehaviour<GlobalTimer>.Instance.ClearTimer(flag);
			}
		});
	}

	void OnProgress()
	{
		int i;
		float progress = 0;
		
		int j = m_kInitGameRes.Length;
		for (i = 0; i < j; i++)
		{
			Resource resource = ResourceManager.Instance.GetResource(m_kInitGameRes[i], false);
			progress += resource.Progress;
		}
		
		DefaultUI.subTitle = "正在加载资源";
		DefaultUI.SetLoadingPercent();
	}
	
	#endregion //Load Countent

	#region Update Countent
	void Update()
    {

        if (Input.GetKeyUp(KeyCode.K)){

            ResourceManager.Instance.DownLoadBundles(new string[] { "fvfBB.assetbundle", "fvfBG.assetbundle" }, null, 1, null);
         }
        if (!isInit) return;

        if (Input.GetKeyUp(KeyCode.Escape))
		{
			PluginTool.Instance.ShowExitDialog();
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				AlertManager.GetInstance().ShowAlertWithTwoButton(
					"是否确定退出游戏?",
					true,
					OnExitGame,
					(System.Object kObject) =>
				{
					GlobalStateManager.Resume();
				},
					null,
					null,
					"确定",
					"取消",
					"");
				GlobalStateManager.Pause();
			}
		}

		if (showProgress)
		{
			OnProgress();
		
			if (step != 0)
			{
				switch (step)
				{
					case 1:
						GlobalShader globalShader = new GlobalShader();
						globalShader.Init();
						Shaders.finder = globalShader;
						
						Singleton<MaterialMgr>.Instance.StartLoading();
						Singleton<TextureMgr>.Instance.StartLoading();
						break;
					case 2:
						Errors.ParseErrors();
						break;
					case 3:
						Singleton<Game.Global>.Instance.InitGlobalConfigs();
						Singleton<LuaManager>.Instance.InitLuaScriptMgr();
						break;
					case 4:
						DataEntry.InitModels();
						break;
					case 5:
						DataEntry.FirstLoad();
						break;
					//初始化模型特效资源缓存单例
					case 6:
						new IzModelCache();
						break;
					case 9:
						new IzCommonEffectManager();
						new IzTracerCache();
						break;
					case 7:
						RichText.OnSpriteCallBack = SpriteManager.Instance.GetSprite;
						break;
					case 8:
						OnLoadLua();
						break;
					case 10:
						OnLoadSound();
						break;
					default:
						OnFinishLoading(500f);
						showProgress = false;
						break;
				}
				step++;
			}
		}
	}

    void OnDestroy()
    {
        Logger.Log("游戏已退出！");
        if (DataEntry.loadingModel != null)
            AccountConfig.Instance.SetLoadIndex(DataEntry.loadingModel.LoadIndex);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    void OnExitGame(object obj)
    {
        Application.Quit();
    }
    void OnApplicationQuit()
    {
        Singleton<ConfigManager>.Instance.Close();

        Engine.NetSocketManager.Instance.Disconnect(false);
    }

    void OnApplicationPause(bool pause)
    {
        if (DataEntry.roleModel == null || DataEntry.roleModel.RoleId == 0)
        {
            return;
        }
        if (pause)
        {
            Proto_C2S_Scene_Background_change s = new Proto_C2S_Scene_Background_change();
            s.isBack = 1;
            NetSocketManager.Instance.SendMessageDirect(s);
        }
        else
        {
            Proto_C2S_Scene_Background_change s = new Proto_C2S_Scene_Background_change();
            s.isBack = 0;
            NetSocketManager.Instance.SendMessageDirect(s);
        }
    }

    void OnApplicationFocus(bool focus)
    {
    }

    private void LuaGarbageCollect(float delta)
	{
		m_iFrameCount ++;
		if(m_iFrameCount > m_iLuaGarbageCollectFrequency)
		{
			Singleton<LuaManager>.Instance.CallFunction("LuaGarbageCollect", null);
			
			m_iFrameCount = m_iFrameCount % m_iLuaGarbageCollectFrequency;
			
			//网络检测
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				
				Engine.PluginTool.Instance.ShowAlert("检测到网络已断开!",AlertType.NO_WIFI);
			}
		}
	}

	void OnLoadLua()
	{
		GameStartup m_kGameStartup = new GameStartup();
		m_kGameStartup.StartListener();
		Singleton<LuaManager>.Instance.RequireGlobal();
		SingletonMonoBehaviour<GlobalTimer>.Instance.update += LuaGarbageCollect;
	}
	
	void InitSound(){
		GameObject kGO = new GameObject("MainCamera");
		GameTools.mainCameraGO = kGO;
		kGO.AddComponent<SoundManager>();

        SoundUtils.Init();
	}

	void OnLoadSound()
	{
		SoundManager.Instance.PlayUIBGMusic();
        
        SingletonMonoBehaviour<PluginCBTool>.Instance.lifeCycleCallBack += (string type) =>
     {
         GameConfig.appState = (LIFE_CYCLE)int.Parse(type);
     };
	}
	
	void DestoryDriver()
	{
		Driver drive = gameObject.GetComponent<Driver>();
		if (drive != null)
		{
			drive.Destory();
			GameObject.Destroy(drive);
		}
		drive = null;
	}
		
	void OnLogCallBack(string message, string stacktrace, LogType type)
	{
		//记录崩溃的地方
		string errorString = message.Replace("\n","") + "\n" + stacktrace.Replace("\n","");
			
		
		PluginIOSTool.Instance.Log (errorString);
		if (type == LogType.Error || type == LogType.Exception)
		{
			lock (m_listLogger)
			{
			if (m_listLogger.ContainsKey(errorString) == false)
			{

				m_iNetDataNum++;
				
				if (m_iNetDataNum>= Logger.MAX_LOG_NUM)
					return;

				m_listLogger[errorString] =1;//为防止数据过多存储出错，只存储到数组里
				Logger.WriteErrorLog(errorString);
			}
			}
			
		}
	}

    #endregion

}
