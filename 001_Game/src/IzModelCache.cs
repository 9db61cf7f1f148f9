/*
 * Caches models by URL in three layers: raw prefabs loaded from asset bundles, pools of inactive
 * instances handed back through ReclaimModel, and lists of callbacks waiting for a bundle still
 * downloading. GetModel tries the pool first, then clones the raw prefab. Otherwise it queues the
 * request and starts one download per URL, whose callback clones the prefab for each waiter.
 * Loaded bundles are queued and released on the next OnUpdate. Last-use times, refreshed per scene
 * by UpdateSceneModel, let ClearTimeOutModel drop raw models unused for GameConfig.WAIT_TIME
 * minutes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;

public class IzModelCache
{
	static public IzModelCache ms_kSig;
	protected struct MODEL_LOAD_INFO
	{
		public ON_MODEL_LOADED fnLoaded;
		public object kArg;
		public bool isPreload;
	}

	public delegate void ON_MODEL_LOADED( UnityEngine.GameObject kGO, object kArg );

	public IzModelCache()
	{
		// A second instance only logs an error; its own dictionaries stay null, and ms_kSig keeps
		// pointing at the first.
		if( null != ms_kSig )
		{
			UnityEngine.Debug.LogError( "IzModelCache is a singlon!" );
		}
		else
		{
			IzModelCache.ms_kSig = this;

			m_mapModel = new Dictionary< string, UnityEngine.GameObject >();
			m_mapModelLastUseTime = new Dictionary< string, DateTime >();
			m_mapLoading = new Dictionary< string, List< MODEL_LOAD_INFO > >();
			m_mapCache = new Dictionary<string, List<UnityEngine.GameObject>>();
			m_dicSceneModelList = new Dictionary< int, List< string > > ();
		}
	}

	public bool CheckHasValidGameObject( string strURL )
	{
		if( m_mapCache.ContainsKey( strURL ) )
		{
			List<UnityEngine.GameObject> cacheList = m_mapCache[strURL];
			if( cacheList.Count > 0 )
				return true;
		}

		if( m_mapModel.ContainsKey( strURL ) ) 
			return true;

		return false;
	}

	/// <summary>
	/// Unlike GetModel, this takes the oldest pooled object without pruning destroyed entries or
	/// activating it, and never starts a download; it returns null if the URL is neither pooled nor
	/// loaded.
	/// </summary>
	public UnityEngine.GameObject GetGameObject( string strURL, object kArg, ushort priority )
	{
		if( m_mapCache.ContainsKey( strURL ) )
		{
			List<UnityEngine.GameObject> cacheList = m_mapCache[strURL];
			if( cacheList.Count > 0 )
			{
				UnityEngine.GameObject kGO = cacheList[0] as UnityEngine.GameObject;
				cacheList.RemoveAt( 0 );
				
				return kGO;
			}
		}	
		
		if( m_mapModel.ContainsKey( strURL ) ) 
		{
			UnityEngine.GameObject kRawGO = m_mapModel[ strURL ];
			UnityEngine.GameObject kNewGO = GameObjectExt.Instantiate( kRawGO ) as GameObject;
			
			return kNewGO;
		}

		return null;
	}

	public void GetModels( string[] urlStrs, ON_MODEL_LOADED fnLoaded, object kArg, ushort priority, bool isPreload = false)
	{
		for( int i = 0; i <= urlStrs.Length - 1; i ++ )
		{
			// Each callback receives its own URL as the argument, so one callback can tell the
			// models apart.
			IzModelCache.ms_kSig.GetModel( urlStrs[i], fnLoaded, urlStrs[i], priority, isPreload );
		}
	}
	public void GetModel( string strURL, ON_MODEL_LOADED fnLoaded, object kArg = null, ushort priority = ResourceManager.DEFAULT_PRIORITY, bool isPreload = false)
	{
		MarkLastUseTime (strURL, DateTime.Now);
		AddSceneModel (strURL);
		// Preload requests skip the pool and go straight to the raw prefab or a download.
		if (!isPreload)
		{
			if( m_mapCache.ContainsKey( strURL ) )
			{
				List<UnityEngine.GameObject> cacheList = new List<UnityEngine.GameObject>();
				List<UnityEngine.GameObject> templist = m_mapCache[strURL];
				int tempCount = templist.Count;
				for(int i = 0; i < tempCount; i++ )
				{
					// Unity's == treats destroyed objects as null, so this drops pooled objects
					// destroyed elsewhere before one is taken.
					if( templist[i] != null )
					{
						cacheList.Add( templist[i] );
					}
				}
				templist = cacheList;
				int count = templist.Count;
				m_mapCache[strURL] = templist;
				if( count > 0 )
				{
					// Taking the last entry keeps removal at the end of the list, while
					// GetGameObject takes from the front.
					UnityEngine.GameObject kNewGO = templist[count - 1] ;
					templist.RemoveAt( count - 1 );
				
					kNewGO.SetActive( true );
					if( null != fnLoaded )
					{
						kNewGO.SetActiveExt( true );
						fnLoaded( kNewGO, kArg );
					}
				
					return;
				}			
			}
		}
		
		if( m_mapModel.ContainsKey( strURL ) && m_mapModel[ strURL] != null) 
		{
			UnityEngine.GameObject kRawGO = m_mapModel[ strURL ];
			UnityEngine.GameObject kNewGO;
			if(!isPreload)
			{
				kNewGO = (kRawGO.Instantiate() as GameObject);
				kNewGO.SetActive( true );
			}
			else
			{
				kNewGO = null;
			}
			if( null != fnLoaded )
			{
				kNewGO.SetActiveExt( true );
				fnLoaded( kNewGO, kArg );
			}
		
			return;
		}
	
		// While a download for this URL is in flight, the request joins its waiting list instead
		// of starting a second download.
		if( m_mapLoading.ContainsKey( strURL ) )
		{
			List< MODEL_LOAD_INFO > listMR = m_mapLoading[ strURL ];
			MODEL_LOAD_INFO mr = new MODEL_LOAD_INFO();
			mr.fnLoaded = fnLoaded;
			mr.kArg = kArg;
			mr.isPreload = isPreload;
			
			listMR.Add( mr );
		}
		else
		{
			List< MODEL_LOAD_INFO > listMR;
			ResourceManager.DownLoadCallBack downloadBack = (object kData ) =>
			{
				// The list is looked up again and removed, so requests made after this point start
				// fresh; waiters added during the download are included.
				listMR = m_mapLoading[ strURL ];
				m_mapLoading.Remove( strURL );
				
				Engine.Resource res = ResourceManager.Instance.GetResource( strURL, false );
				if( !res.IsDone )
				{
					// When the resource is not done, only waiters with a null argument get a
					// callback, and they receive a null object.
					for( int i = 0; i <= listMR.Count - 1; i ++ )
					{
						if( listMR[ i ].kArg == null && null != listMR[ i ].fnLoaded )
						{
							listMR[i].fnLoaded( null, listMR[ i ].kArg );
						}
					}
					
				}
				else
				{	
					GameObject kRawGO = res.MainAsset as GameObject;		
		 
					if( null == kRawGO )
					{
						UnityEngine.Debug.LogError( "AssetBundle's mainAsset is null, url: " + strURL );
					}
					else
					{
						m_mapModel[ strURL ] = kRawGO;

						for( int i = 0; i <= listMR.Count - 1; i ++ )
						{
							GameObject kNewGO = (kRawGO.Instantiate() as GameObject);
							kNewGO.SetActiveExt( true );
							
							// A preload waiter's clone goes straight into the pool, so a later
							// GetModel can take it without instantiating.
							if(listMR[i].isPreload)
							{
								ReclaimModel(strURL, kNewGO);
							}
							if( null != listMR[ i ].fnLoaded )
							{
								listMR[i].fnLoaded( kNewGO, listMR[ i ].kArg );
							}
							
						}

						// release this asset bundle after load finish
						m_listResWillDel.Enqueue( res );
						res = null;
					}
				}
			};
			
			if( !m_mapLoading.ContainsKey( strURL ) )
			{
				// The waiting list is registered before DownLoadBundle so the callback finds it
				// even if it runs at once.
				listMR = new List< MODEL_LOAD_INFO >();
				m_mapLoading[ strURL ] = listMR;
			}
			else
			{
				listMR = m_mapLoading[ strURL ];
			}
			
			MODEL_LOAD_INFO mr = new MODEL_LOAD_INFO();
			mr.fnLoaded = fnLoaded;
			mr.kArg = kArg;
			mr.isPreload = isPreload;
					
			listMR.Add( mr );
			
			ResourceManager.Instance.DownLoadBundle( strURL, downloadBack, priority );
		}
	}
	
	Queue<Engine.Resource> m_listResWillDel = new Queue<Engine.Resource>();

	public void OnUpdate()
	{
		while( m_listResWillDel.Count > 0)
		{
			Engine.Resource res = m_listResWillDel.Dequeue();
			// Resources queued by download callbacks are released here, on the next OnUpdate after
			// loading.
			res.Destory(false,true);
		}
	}

	public bool RemoveRawModel( string strURL )
	{	
		if( !m_mapModel.ContainsKey( strURL ) )
		{
			return false;
		}
		
		// Pooled clones of this URL are destroyed along with the raw prefab and its resource; the
		// emptied list stays in m_mapCache.
		if( m_mapCache.ContainsKey( strURL ) )
		{
			List<UnityEngine.GameObject> listGO = m_mapCache[ strURL ];
			
			for( int i = 0; i <listGO.Count; i ++ )
			{
				UnityEngine.GameObject kGO = listGO[i];
				GameObjectExt.Destroy( kGO );
				kGO = null;
			}
			listGO.Clear();
		}
		
		UtilsExtends.DestoryRawGO( m_mapModel[ strURL ] );
		ResourceManager.Instance.DestoryResource( strURL, true, true );
		m_mapModel.Remove( strURL );
		
		return true;
	}
	
	/// <summary>
	/// Raw models whose URL is in strExcept are kept; the others are dropped from m_mapModel and
	/// their resources destroyed, while pooled instances stay. All last-use times are cleared,
	/// including those of the kept models.
	/// </summary>
	public void RemoveAllRawModel( string[] strExcept = null)
	{
		List<string> RemoveKeys = new List<string>();
		foreach (KeyValuePair<string, UnityEngine.GameObject> kvp in m_mapModel)
		{
			if( strExcept != null)
			{
				bool add = false;
				for(int i = 0; i < strExcept.Length;i++)
				{
					if(strExcept[i] == kvp.Key)
					{
						add = true;
						break;
					}
				}
				if(!add)
				{
					RemoveKeys.Add(kvp.Key);
				}
			}
			else
			{
				RemoveKeys.Add(kvp.Key);
			}
		}
		for(int i = 0; i < RemoveKeys.Count; i++)
		{
			ResourceManager.Instance.DestoryResource( RemoveKeys[i],false, false );
			m_mapModel.Remove(RemoveKeys[i]);
		}
		m_mapModelLastUseTime.Clear ();
	}

	public void ReclaimModel( string strURL, GameObject kGO )
	{
		if (string.IsNullOrEmpty (strURL)) 
		{
			Logger.LogWarn("要回收的GameObject url is null or empty");
		}
		else if( null == kGO )
		{
			UnityEngine.Debug.LogError( "Can not reclaim null game object: " + strURL );
		}
		else
		{
			List<GameObject> cacheList;
			if( !m_mapCache.ContainsKey( strURL ) )
			{
				cacheList = new List<UnityEngine.GameObject>();
				m_mapCache[ strURL ] = cacheList;
			}
			else
			{
				cacheList = m_mapCache[ strURL ];
			}
	
			// Deactivating here is what lets GetModel hand out pooled objects by reactivating
			// them.
			UtilsExtends.SetActiveExt( kGO, false );
			
			cacheList.Add( kGO );
		}
	}

	public void ClearModel( string strURL )
	{
		if( !m_mapModel.ContainsKey( strURL ) )
		{
			return;
		}

		// Only the reference is dropped; the prefab and its resource are not destroyed, and pooled
		// instances remain.
		m_mapModel.Remove( strURL );
	}

	public void ClearCache( string strURL )
	{
		if( !m_mapCache.ContainsKey( strURL ) )
		{
			return;
		}

		List<UnityEngine.GameObject> cacheList = m_mapCache[ strURL ];
		for( int i = 0; i < cacheList.Count; i ++ )
		{
			UtilsExtends.Destroy( cacheList[ i ] );
		}
		cacheList.Clear();

		m_mapCache.Remove( strURL );
	}

	public void ClearAllCache()
	{
		foreach( KeyValuePair<string, List<UnityEngine.GameObject>> kvp in m_mapCache )
		{
			for( int i = 0; i < kvp.Value.Count; i ++ )
			{
				UtilsExtends.Destroy( kvp.Value[ i ] );
			}

			// Pools are emptied, but their URL keys stay in m_mapCache.
			kvp.Value.Clear();
		}
	}

	void MarkLastUseTime( string strUrl, DateTime t )
	{
		if( string.IsNullOrEmpty( strUrl ) )
			return;
		
		m_mapModelLastUseTime[ strUrl ] = t;
	}

	public void UpdateSceneModel(int oldSceneId, int curSceneId )
	{
		if ( m_dicSceneModelList.ContainsKey( curSceneId ) )
		{
			List< string > list = m_dicSceneModelList[ curSceneId ];
			for (int i = 0; i < list.Count; i ++)
			{
				string url = list[ i ];
				MarkLastUseTime( url, DateTime.Now ); 
			}
		}
	}

	void AddSceneModel( string url )
	{
		// URLs are recorded once each under the scene current at request time, so UpdateSceneModel
		// can refresh them when that scene is entered again.
		int curSceneId = SceneLoaderMgr.Instance.curSceneId;
		if ( !m_dicSceneModelList.ContainsKey( curSceneId ) )
		{
			m_dicSceneModelList[curSceneId] = new List<string>();
		}
		List< string > urlList = m_dicSceneModelList[ curSceneId ];
		if ( !urlList.Contains( url ) )
		{
			urlList.Add( url );
		}
	}
	
	public void ClearTimeOutModel()
	{
		List<string> timeOutKeys = new List<string>();
		DateTime now = DateTime.Now;
		DateTime endTime;
		foreach( KeyValuePair<string, DateTime> kvp in m_mapModelLastUseTime )
		{
			// A model times out once now is at least WAIT_TIME minutes past its last use; e.g. a
			// last use 10 minutes ago with a wait of 5 qualifies.
			endTime = kvp.Value.AddMinutes( GameConfig.WAIT_TIME );
			if( now >= endTime )
			{
				this.RemoveRawModel( kvp.Key );
				timeOutKeys.Add( kvp.Key );
				
			}
		}

		// Keys are removed after the loop because changing a Dictionary while enumerating it
		// throws.
		for( int i = 0; i < timeOutKeys.Count; i ++ )
		{
			string key = timeOutKeys[ i ];
			if( m_mapModelLastUseTime.ContainsKey( key ) )
			{
				m_mapModelLastUseTime.Remove( key );
			}
		}
	}

	protected Dictionary< string, UnityEngine.GameObject > m_mapModel;

	protected Dictionary< string, DateTime > m_mapModelLastUseTime;

	protected Dictionary< string, List< MODEL_LOAD_INFO > > m_mapLoading;

	protected Dictionary< string, List<UnityEngine.GameObject> > m_mapCache;

	private Dictionary< int, List< string > > m_dicSceneModelList;
}
