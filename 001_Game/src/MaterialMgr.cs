/*
 * Downloads a fixed set of runtime materials by name, keeps them in a dictionary keyed by name,
 * and destroys them on request. StartLoading builds one URL per name and stores the materials only
 * after the whole batch completes, so lookups return null until then.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;
/// <summary>
/// 管理Ground的一些Material
/// </summary>
public class MaterialMgr : Singleton<MaterialMgr>
{
	//网络上拉到本地的Material名称
	private string[] m_strMatNames = { "Ghost_00001","ShowSkillCube" };
    private const string m_strPathPrefix = "";
    //已经加载的Material
    private Dictionary<string,Material> m_dictRunTimeMaterial;
    
    public MaterialMgr()
    {
        m_dictRunTimeMaterial = new Dictionary<string, Material>();
    }
    
    public void StartLoading()
    {
        string[] realPaths = new string[m_strMatNames.Length];
        for (int i = 0; i < m_strMatNames.Length; i++)
        {
            realPaths[i] = URLConst.GetRunTimeMaterial(m_strMatNames[i]);
        }
		//从这些网络地址中下载
        ResourceManager.DownLoadCallBack back = data =>
            {
                // realPaths and m_strMatNames share indices, so download entry i is stored under
                // name i.
                for (int i = 0; i < realPaths.Length; i++)
                {
                    Resource retAsset = ResourceManager.Instance.GetResource(realPaths[i]);  
                    Material material = retAsset.MainAsset as Material;
                    m_dictRunTimeMaterial.Add(m_strMatNames[i], material);
                    // The Material reference is stored in the dictionary before the resource
                    // wrapper is released.
                    retAsset.Destory();
                    retAsset = null;
                }
            };
        ResourceManager.Instance.DownLoadBundles(realPaths, back, 100);
        
    }
    
    //下载后根据名字获取Material
    public Material GetMaterialByName(string name)
    {
        Material ma;
        m_dictRunTimeMaterial.TryGetValue(name, out ma);
        return ma;
    }
    
    public void Release(string name)
    {
        //关闭地图的时候销毁Material
        Material ma;
        // An unknown or already released name does nothing. A found material is removed from the
        // map before it is destroyed, so later lookups return null.
        if (m_dictRunTimeMaterial.TryGetValue(name, out ma))
        {
            m_dictRunTimeMaterial.Remove(name);
            Object.Destroy(ma);
            ma = null;
        }
    }
}
