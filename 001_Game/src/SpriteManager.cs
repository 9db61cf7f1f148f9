/*
 * Lazily created singleton that serves icon sprites by name from a lookup built at construction
 * and sets up movie playback on UI objects. Construction calls GetObject, which takes the atlas
 * resource's object table, adds entries from the icon resource whose keys are not already present,
 * loads the shared material and unloads the atlas and material bundles. SetImage and
 * SetImageWithSize assign that material plus the looked-up sprite. SetMovie and SetMovieForLua
 * attach a MobileMovieTexture and an Image that share one lazily created YCbCr-to-RGB material.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;
using System.Collections.Generic;
using OBDAVIA;
using LuaInterface;
/// <summary>
/// 资源图片管理器
/// </summary>
public class SpriteManager
{
    private static SpriteManager instance;

    /// <summary>
    /// Configs Sprite
    /// </summary>
    private Dictionary<string, Object> configSprites;


    /// <summary>
    /// 获取实例对象，并初始化 
    /// </summary>
    public static SpriteManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SpriteManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Material assigned to every image set through this manager; its shader is replaced with
    /// Shaders.UGUIShader at load.
    /// </summary>
    private Material kMaterial;

    private Texture2D m_kTexture;
    private Texture2D m_kTextureAlpha;
    private Material m_kMovieMaterial = null;
    /// <summary>
    /// Per movie texture, the wrapper last registered by SetMovieForLua, kept so a later call can
    /// unsubscribe it and leave one Lua callback per texture.
    /// </summary>
    private Dictionary<MobileMovieTexture, MobileMovieTexture.OnFinished> m_kLuaFinishedCBs = new Dictionary<MobileMovieTexture, MobileMovieTexture.OnFinished>();

    public static SpriteManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// 构造函数做初始化成员变量处理 
    /// </summary>
    public SpriteManager()
    {
        GetObject();
    }

    [System.Obsolete("请使用 SetImage 代替")]
    public Sprite GetSprite(string fileName)
    {
        // Returns null both when the name is missing and when the stored asset is not a Sprite.
        if (configSprites.ContainsKey(fileName))
        {
            return configSprites[fileName] as Sprite;
        }
        return null;
    }

    public void SetImage(Image kImage, string spriteName, bool isNativeSize = false)
    {
        // A null image or empty name leaves the image untouched; an unknown name still assigns the
        // material but clears the sprite to null.
        if (kImage == null || string.IsNullOrEmpty(spriteName))
            return;
        kImage.material = kMaterial;
        kImage.sprite = GetSprite(spriteName);
        if (isNativeSize)
        {
            kImage.SetNativeSize();
        }
    }

    public Sprite GetSpriteWithSize(string fileName, int iconSize)
    {
        // Key combines name and size, e.g. "sword" with 64 gives "sword_64".
        string key = string.Format("{0}_{1}", fileName, iconSize);
        if (configSprites.ContainsKey(key))
        {
            return configSprites[key] as Sprite;
        }
        return null;
    }

    public void SetImageWithSize(Image kImage, string fileName, int iconSize)
    {
        if (kImage == null)
            return;
        Sprite kSprite = GetSpriteWithSize(fileName, iconSize);
        kImage.material = kMaterial;
        // Unlike SetImage, an unknown key keeps the current sprite, though the material is still
        // replaced.
        if (kSprite != null)
        {
            kImage.sprite = kSprite;
        }
    }

    //initialize    
    public void GetObject()
    {
        Resource res = ResourceManager.Instance.GetResource(URLConst.ICON_ATLAS_PATH);
        Resource matRes = ResourceManager.Instance.GetResource(URLConst.ICON_ATLAS_MATERIAL_PATH);
        Resource res1 = ResourceManager.Instance.GetResource(URLConst.ICON_PATH);

        configSprites = res.ColneObject();
        // Icon-resource entries fill only keys the atlas lacks, so Add never meets a duplicate.
        foreach (var kPair in res1.dicObject)
        {
            if (configSprites.ContainsKey(kPair.Key))
            {
                continue;
            }
            configSprites.Add(kPair.Key, kPair.Value);
        }
        kMaterial = matRes.MainAsset as Material;
        kMaterial.shader = Shaders.UGUIShader;
        // Bundles are unloaded only after the material and sprite table have been taken from them.
        matRes.UnloadAssetBundle();
        matRes = null;

        res.UnloadAssetBundle();
        res = null;

        res1 = null;
    }

    //Destroy 
    public void Destory()
    {
        if (configSprites != null)
            configSprites.Clear();
        configSprites = null;
    }

    /// <summary>
    /// Reuses or adds the MobileMovieTexture and Image. Unlike SetMovieForLua, onFinished is added
    /// on each call without removing earlier handlers, and playback is not started here.
    /// </summary>
    public MobileMovieTexture SetMovie(GameObject kGO, string movieName, string soundName = "", uint soundDelay = 1000, MobileMovieTexture.OnFinished onFinished = null, int loopCnt = 1)
    {
        if (kGO == null)
            return null;
        MobileMovieTexture kMobileMovieTexture = kGO.GetComponent<MobileMovieTexture>();
        if (kMobileMovieTexture == null)
        {
            kMobileMovieTexture = kGO.AddComponent<MobileMovieTexture>();
        }
        if (m_kMovieMaterial == null)
        {
            m_kMovieMaterial = new Material(Shaders.Find("Color Space/YCbCrtoRGB"));
        }

        Image kImage = kGO.GetComponent<Image>();
        if (kImage == null)
        {
            kImage = kGO.AddComponent<Image>();
        }
        // Queue 3000 is Unity's Transparent queue; the material is shared, so this applies to
        // every movie image.
        m_kMovieMaterial.renderQueue = 3000;
        kImage.material = m_kMovieMaterial;
        kMobileMovieTexture.SetTextures(m_kMovieMaterial);
        kMobileMovieTexture.MovieMaterial[0] = m_kMovieMaterial;
        kMobileMovieTexture.Path = movieName;
        kMobileMovieTexture.soundName = soundName;
        kMobileMovieTexture.soundDelay = soundDelay;
        kMobileMovieTexture.LoopCount = loopCnt;
        kMobileMovieTexture.onFinished += onFinished;
        return kMobileMovieTexture;
    }

    public MobileMovieTexture SetMovieForLua(GameObject kGO, string movieName, string soundName = "", uint soundDelay = 1000, LuaFunction onLuaFinished = null, int loopCnt = 1)
    {
        if (kGO == null)
            return null;
        MobileMovieTexture kMobileMovieTexture = kGO.GetComponent<MobileMovieTexture>();
        if (kMobileMovieTexture == null)
        {
            kMobileMovieTexture = kGO.AddComponent<MobileMovieTexture>();
        }
        if (m_kMovieMaterial == null)
        {
            m_kMovieMaterial = new Material(Shaders.Find("Color Space/YCbCrtoRGB"));
        }

        Image kImage = kGO.GetComponent<Image>();
        if (kImage == null)
        {
            kImage = kGO.AddComponent<Image>();
        }
        m_kMovieMaterial.renderQueue = 3000;
        kImage.material = m_kMovieMaterial;
        kMobileMovieTexture.SetTextures(m_kMovieMaterial);
        kMobileMovieTexture.MovieMaterial[0] = m_kMovieMaterial;
        kMobileMovieTexture.Path = movieName;
        kMobileMovieTexture.soundName = soundName;
        kMobileMovieTexture.soundDelay = soundDelay;
        kMobileMovieTexture.LoopCount = loopCnt;

        // Wraps the Lua function; a null onLuaFinished gives a wrapper that does nothing.
        MobileMovieTexture.OnFinished kOnFinishedCB = (MobileMovieTexture sender) => { if (onLuaFinished != null) onLuaFinished.Call(); };
        MobileMovieTexture.OnFinished kOldCB;
        // Removes the wrapper from an earlier call on the same texture so the old Lua callback no
        // longer fires.
        if (m_kLuaFinishedCBs.TryGetValue(kMobileMovieTexture, out kOldCB))
        {
            kMobileMovieTexture.onFinished -= kOldCB;
        }
        m_kLuaFinishedCBs[kMobileMovieTexture] = kOnFinishedCB;
        kMobileMovieTexture.onFinished += kOnFinishedCB;
        // Starts playback immediately, unlike SetMovie.
        kMobileMovieTexture.Play();
        return kMobileMovieTexture;
    }
}
