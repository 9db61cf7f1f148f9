/*
 * Downloads a fixed set of runtime textures by name, as MaterialMgr does for materials, and keeps
 * them by name; lookups give null until the whole batch has loaded.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class TextureMgr : Singleton<TextureMgr>
{
    private string[] m_strTexNames = { "Tex_00001", "Tex_00002" };
    private Dictionary<string, Texture> m_dictRunTimeTexture = new Dictionary<string, Texture>();

    public void StartLoading()
    {
        string[] realPaths = new string[m_strTexNames.Length];
        for (int i = 0; i < m_strTexNames.Length; i++)
        {
            realPaths[i] = URLConst.GetRunTimeTexture(m_strTexNames[i]);
        }
        ResourceManager.DownLoadCallBack back = data =>
            {
                for (int i = 0; i < realPaths.Length; i++)
                {
                    Resource res = ResourceManager.Instance.GetResource(realPaths[i]);
                    m_dictRunTimeTexture[m_strTexNames[i]] = res.MainAsset as Texture;
                    res.Destory();
                }
            };
        ResourceManager.Instance.DownLoadBundles(realPaths, back, 100);
    }

    public Texture GetTextureByName(string name)
    {
        Texture tex;
        m_dictRunTimeTexture.TryGetValue(name, out tex);
        return tex;
    }
}
