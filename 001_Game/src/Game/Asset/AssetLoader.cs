/*
 * Loads asset bundles one at a time in a background coroutine and indexes each loaded object under
 * a path key. Callers enqueue bundle paths, or wait for a whole list through LoadAssetList.
 * ParseLoadedWww records a bundle's objects and keys, then the pool's unload strategy decides
 * whether the bundle is unloaded at once or kept in _presistWwwDict. A second coroutine
 * periodically asks ObjectPool to delete unreferenced assets, and DeleteAssetImmediate removes one
 * bundle's objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game.Asset
{
	/// <summary>
	/// 动态资源缓存管理:存储和加载
	/// </summary>
	internal class AssetLoader : MonoBehaviour 
	{		
		/// <summary>
		/// 默认延迟删除间隔(second)
		/// 决定流畅度与内存使用效率
		/// </summary>
		public static int DELETE_ASSET_INTERVAL = MIN_DELETE_ASSET_INTERVAL;
		
		public const int MIN_DELETE_ASSET_INTERVAL = 60;
		
		private ObjectPool _objectPool;
		private float _lastDeleteAssetTime;
		private Queue<string> _assetPhysicalPathQueue;
		/// <summary>
		/// One entry per loaded asset key; for a single-asset bundle the key is the bundle path
		/// itself.
		/// </summary>
		private Dictionary<string, Object> _activeObjectDict;
		/// <summary>
		/// Maps a bundle path to the asset keys it produced; a bundle counts as loaded once it has
		/// an entry here.
		/// </summary>
		internal Dictionary<string, List<string>> _activeAssetDict;
		private Dictionary<string, WWW> _presistWwwDict;
		
		private static AssetLoader gm;
		public static AssetLoader Instance
		{
			get
			{
				return AssetLoader.gm;
			}
			private set
			{
				AssetLoader.gm = value;
			}
		}
		
		/// <summary>
		/// The static constructor runs before the first use of AssetLoader, so Instance is created
		/// on a persistent GameObject and initialized before anyone reads it.
		/// </summary>
		static AssetLoader()
		{
			GameObject go = new GameObject( "_ObjectPoolProxy" );
			DontDestroyOnLoad( go );
			Instance = go.AddComponent<AssetLoader>();
			Instance.Initialize();
		}
		
		private void Initialize()
		{
			_assetPhysicalPathQueue = new Queue<string>();
			_activeObjectDict = new Dictionary<string, Object>();
			_activeAssetDict = new Dictionary<string, List<string>>();
			_presistWwwDict = new Dictionary<string, WWW>();
			_objectPool = ObjectPool.Instance;
			StartCoroutine( DaemonLoadAsset() );
			StartCoroutine( DaemonDeleteAsset() );
		}
		
		private IEnumerator DaemonLoadAsset()
		{
			//loop until next resource wanted.
			while( true )
			{
				if( _assetPhysicalPathQueue.Count > 0 )
				{
					// Peek rather than Dequeue, so the path stays queued during the download and
					// EnqueueAssetPhysicalPath will not queue it twice.
					string physicalPath = _assetPhysicalPathQueue.Peek();
					string url = ObjectPool.ASSET_ROOT_PATH + physicalPath;
					if( Application.platform != RuntimePlatform.Android )
					{
						url = "file://" + url;
					}
					WWW www = new WWW( url );
					yield return www;
					_assetPhysicalPathQueue.Dequeue();
					if( www.assetBundle == null )
					{
						UnityEngine.Debug.LogError( "Asset load failed: " + url );
						www.Dispose();
					}
					else
					{
						ParseLoadedWww( physicalPath, www );
					}
				}
				else
				{
					yield return null;
				}
			}
		}
		
		/// <summary>
		/// _lastDeleteAssetTime starts at 0, so the first sweep comes DELETE_ASSET_INTERVAL seconds
		/// after startup. After a sweep the loop rechecks at once, the reset time fails the test,
		/// and the loop yields.
		/// </summary>
		private IEnumerator DaemonDeleteAsset()
		{
			while( true )
			{
				if( Time.realtimeSinceStartup - _lastDeleteAssetTime > DELETE_ASSET_INTERVAL )
				{
					_lastDeleteAssetTime = Time.realtimeSinceStartup;
					_objectPool.DeleteZeroReferrencedAsset();
				}
				else
				{
					yield return null;
				}
			}
		}
		
		/// <summary>
		/// The wait checks paths in list order, polling once per frame, and calls callback once
		/// every path is in _activeAssetDict; with an empty list, callback runs during this call.
		/// </summary>
		public void LoadAssetList( List<string> physicalPathList, System.Action callback )
		{
			EnqueueAssetPhysicalPath( physicalPathList );
			StartCoroutine( WaitForAssetList( physicalPathList, callback ) );
		}
		
		private IEnumerator WaitForAssetList( List<string> physicalPathList, System.Action callback )
		{
			for( int i = 0; i < physicalPathList.Count; i++ )
			{
				string physicalPath = physicalPathList[i];
				while( !IsAssetLoaded( physicalPath ) )
				{
					yield return null;
				}
			}
			callback();
		}
		
		internal bool IsAssetLoaded( string physicalPath )
		{
			return _activeAssetDict.ContainsKey( physicalPath );
		}
		
		public void EnqueueAssetPhysicalPath( string physicalPath )
		{
			if( !IsAssetLoaded( physicalPath ) && !_assetPhysicalPathQueue.Contains( physicalPath ) )
			{
				_assetPhysicalPathQueue.Enqueue( physicalPath );
			}
		}
		
		public void EnqueueAssetPhysicalPath( List<string> physicalPathList )
		{
			for( int i = 0; i < physicalPathList.Count; i++ )
			{
				string physicalPath = physicalPathList[i];
				EnqueueAssetPhysicalPath( physicalPath );
			}
		}
		
		private void ParseLoadedWww( string physicalPath, WWW www )
		{
			if( physicalPath.EndsWith( ".folder.u" ) )
			{
				ParseFolderPackedAsset( physicalPath, www.assetBundle );
			}
			else
			{
				ParseSinglePackedAsset( physicalPath, www.assetBundle );
			}
			
			if( _objectPool.GetUnloadStrategy( physicalPath ) == ObjectPool.UNLOAD_STRATEGY.DIRECT_UNLOAD )
			{
				UnloadWww( www );
			}
			else
			{
				AddToPresistWwwDict( physicalPath, www );	
			}
		}
		
		private void ParseFolderPackedAsset( string physicalPath, AssetBundle asset )
		{
			// basePath keeps everything up to and including the last $, so for "ui$icons.folder.u"
			// an asset named "sword" is keyed "ui$sword.u". Without a $, basePath is empty and
			// each key is just the name plus ".u".
			string basePath = physicalPath.Substring( 0, physicalPath.LastIndexOf( "$" ) + 1 );
			Object[] loadedAssets = asset.LoadAll();
			List<string> assetPaths = new List<string>();
			for( int i = 0; i < loadedAssets.Length; i++ )
			{
				Object loadedAsset = loadedAssets[i];
				string fullPath = string.Format( "{0}{1}{2}", basePath, loadedAsset.name, ".u" );
				// On a name clash the first object keeps the key; the later one is only warned
				// about and left out of the bundle's list.
				if( !_activeObjectDict.ContainsKey( fullPath ) )
				{
					_activeObjectDict.Add( fullPath, loadedAsset );
					assetPaths.Add( fullPath );
				}
				else
				{
					UnityEngine.Debug.LogWarning( "Asset already exists: " + fullPath );
				}
			}
			_activeAssetDict.Add( physicalPath, assetPaths );
		}
		
		private void ParseSinglePackedAsset( string physicalPath, AssetBundle asset )
		{
			if( !_activeObjectDict.ContainsKey( physicalPath ) )
			{
				_activeObjectDict.Add( physicalPath, asset.mainAsset );
				_activeAssetDict.Add( physicalPath, new List<string>(){ physicalPath } );
			}
			else
			{
				UnityEngine.Debug.LogWarning( "Asset already exists: " + physicalPath );
			}
		}
		
		private void UnloadWww( WWW www )
		{
			// Unload(false) frees the bundle but keeps the objects already loaded from it, which
			// stay in _activeObjectDict.
			www.assetBundle.Unload( false );
			www.Dispose();
		}
		
		private void AddToPresistWwwDict( string physicalPath, WWW www )
		{
			if( !_presistWwwDict.ContainsKey( physicalPath ) )
			{
				_presistWwwDict.Add( physicalPath, www );
			}
		}
		
		internal void RemovePresistWww( string physicalPath )
		{
			if( _presistWwwDict.ContainsKey( physicalPath ) )
			{
				WWW www = _presistWwwDict[physicalPath];
				www.assetBundle.Unload( false );
				www.Dispose();
				_presistWwwDict.Remove( physicalPath );
			}
		}
		
		internal Object GetActiveObject( string physicalPath )
		{
			if( !_activeObjectDict.ContainsKey( physicalPath ) )
			{
				Logger.LogError( "ActiveObject not found!! " + physicalPath );
			}
			return _activeObjectDict[physicalPath];
		}
		
		/// <summary>
		/// Unloads any kept bundle first, then destroys each object of the bundle with asset
		/// destruction allowed. It then drops the bundle entry, so the path can be enqueued again.
		/// </summary>
		internal void DeleteAssetImmediate( string physicalPath )
		{
			if( !_activeAssetDict.ContainsKey( physicalPath ) )
			{
				UnityEngine.Debug.LogError( "Key " + physicalPath + " not found in ActiveAssetDict !!" );
				return;
			}
			//首先remove presist www, if presist one exists.
			RemovePresistWww( physicalPath );
			List<string> keys = _activeAssetDict[physicalPath];
			for( int i = 0; i < keys.Count; i++ )
			{
				string key = keys[i];
				if( _activeObjectDict.ContainsKey( key ) )
				{
					DestroyImmediate( _activeObjectDict[key], true );
					_activeObjectDict.Remove( key );
				}
				else
				{
					UnityEngine.Debug.LogError( "Key " + key + " not found in ActiveObjectDict !!" );
				}
			}
			_activeAssetDict.Remove( physicalPath );
		}
	}
}
