/*
 * Carries one effect request: resource URL, parent object, position, scale, caching flag and
 * callbacks. UIEffectManager fills it in, reads it while building the effect, and records the
 * cache key in dictKey.
 */
using UnityEngine;

namespace com.game.effect
{
	public class UIEffect
	{
		public delegate void EffectCallback ();

		public delegate void EffectCreateCallback (GameObject effectObj);

		public uint id;	// 特效Id
		public Vector3 basePosition;	// 特效自身位置
		public string URL;	// 特效URL
		public GameObject target;	// 特效父体
		public bool autoDestroy;	// 是否自动销毁，NPC不自动销毁
        public bool isUIEffect;  //是否UI上的特效
        public string dictKey;  //特效缓存key

        public EffectCreateCallback CreatedCallback;	// 特效创建完成后的回调方法
		public EffectCallback PlayedCallback;	// 特效播放完成后的回调方法
        public float scale;     //特效缩放大小
		public bool needCache;
		public float lastTime;
    }
}
