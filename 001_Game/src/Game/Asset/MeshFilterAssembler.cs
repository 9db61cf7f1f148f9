/*
 * On Awake, copies a mesh from a pooled prefab into this object's MeshFilter, if this object has a
 * MeshFilter.
 */
using UnityEngine;

namespace Game.Asset
{
	public class MeshFilterAssembler : AssetAssembler 
	{
		public string key;
		public string meshHostName;
		// so as to avoid releasing the mesh.
		private GameObject _meshHost;
		
		protected void Awake()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if( filter != null )
			{
				object prefab = ObjectPool.Instance.GetAssemblyObject( key );
				GameObject go = prefab as GameObject;
				// Looks for the child named meshHostName and falls back to the prefab root when
				// none is found; the mesh comes from that object's MeshFilter.
				Transform holder = go.transform.Find( meshHostName );
				if( holder == null )
				{
					holder = go.transform;
				}
				if( holder != null )
				{
					filter.mesh = holder.GetComponent<MeshFilter>().mesh;
					_meshHost = holder.gameObject;
				}
			}
		}
	}
}
