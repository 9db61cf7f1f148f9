/*
 * Releases its path from the object pool when its GameObject is destroyed.
 */
using UnityEngine;

namespace Game.Asset
{
	public class AssetAutoReleaser : MonoBehaviour 
	{
		public string path;
		
		protected void OnDestroy()
		{
			ObjectPool.Instance.Release( path );
		}
	}
}
