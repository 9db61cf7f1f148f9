using UnityEngine;
using System.Collections.Generic;
using Engine;

/// <summary>
/// Caches shaders by name from a shader resource bundle and falls back to Unity's own lookup. Find
/// loads the cache on first use, so Init does not have to be called beforehand.
/// </summary>
public class GlobalShader : IShaderManager
{
    Dictionary<string, Shader> shaders = null;

    public void Init()
    {
        shaders = new Dictionary<string, Shader>();
        
        Resource res = ResourceManager.Instance.GetResource(URLConst.SHADER_CONFIG, false);
        if(res != null)
        {
            Object[] objs = res.LoadAll();
            for (int i = 0; i < objs.Length; ++i )
            {
                Shader shader = objs[i] as Shader;
                // A later shader with the same name overwrites the earlier entry.
                shaders[shader.name] = shader;
            }
        }
        // Called even when the bundle is missing, so warm-up happens on every Init.
        Shader.WarmupAllShaders();
    }

    public Shader Find(string shaderName)
    {
        if (shaders == null)
        {
            Init();
        }

        Shader ret;
        shaders.TryGetValue(shaderName, out ret);
        // Covers both a name absent from the cache and an empty cache; Shader.Find may also return
        // null.
        if (ret == null)
        {
            ret = Shader.Find(shaderName);
        }
        return ret;
    }
}
