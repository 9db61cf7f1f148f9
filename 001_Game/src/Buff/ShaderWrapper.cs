/*
 * Captures a shader plus a set of named material properties, and writes both back onto other
 * materials. SetShader reads, from a source material, the property names and types that
 * ShaderMapper.ShaderParamMap lists for that shader's name. SetParams replaces the captured set
 * directly, and ApplyShader sets the shader and then every captured property on a target material.
 * The subclasses at the end only preset the shader by name, so their property set stays empty
 * until SetShader or SetParams fills it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buff
{
    public class ShaderWrapper
    {
        protected Shader m_Shader;
        protected Dictionary<string, object> m_ParamList;

        public ShaderWrapper()
        {
            m_ParamList = new Dictionary<string, object>();
        }

        public Shader shader
        {
            get
            {
                return m_Shader;
            }
        }

        public void SetShader(Material mat)
        {
            // Starting a new dictionary discards any earlier capture, so a shader with no entry in
            // ShaderParamMap ends with no properties.
            m_ParamList = new Dictionary<string, object>();
            var shaderName = mat.shader.name;
            m_Shader = mat.shader;

            if (!Singleton<ShaderMapper>.Instance.ShaderParamMap.ContainsKey(shaderName))
            {
                return;
            }

            foreach (var param in Singleton<ShaderMapper>.Instance.ShaderParamMap[shaderName])
            {
                // Types other than the four handled here are skipped.
                if (param.Value == typeof(TextureParamWrapper))
                {
                    // TextureParamWrapper is a struct: all three fields are assigned before it is
                    // used, and adding it to the dictionary boxes a copy.
                    TextureParamWrapper texParam;
                    texParam.Tex = mat.GetTexture(param.Key);
                    texParam.TexScale = mat.GetTextureScale(param.Key);
                    texParam.TexOffset = mat.GetTextureOffset(param.Key);
                    m_ParamList.Add(param.Key, texParam);
                }
                else if (param.Value == typeof(Vector4))
                {
                    m_ParamList.Add(param.Key, mat.GetVector(param.Key));
                }
                else if (param.Value == typeof(float))
                {
                    m_ParamList.Add(param.Key, mat.GetFloat(param.Key));
                }
                else if (param.Value == typeof(Color))
                {
                    m_ParamList.Add(param.Key, mat.GetColor(param.Key));
                }
            }
        }

        public void SetParams(Dictionary<string, object> param)
        {
            // A null argument keeps the current set. A non-null dictionary is kept by reference,
            // so later changes by the caller show up at the next apply.
            if (param == null) return;
            m_ParamList = param;
        }

        /// <summary>
        /// 改变material shader参数
        /// </summary>
        public void ApplyShader(Material mat)
        {
            mat.shader = m_Shader;
            SetShaderParam(mat);
        }

        public void SetShaderParam(Material mat)
        {
            if (m_ParamList == null)
            {
                return;
            }
            TextureParamWrapper paramVal;
            foreach (var param in m_ParamList)
            {
                // Dispatch is on the boxed value's exact runtime type, so a float must be stored
                // as float; a double or int matches no branch and is skipped, and a null value
                // throws on GetType.
                if (typeof(TextureParamWrapper) == param.Value.GetType())
                {
                    paramVal = (TextureParamWrapper)(param.Value);
                    mat.SetTexture(param.Key, paramVal.Tex);
                    mat.SetTextureOffset(param.Key, paramVal.TexOffset);
                    mat.SetTextureScale(param.Key, paramVal.TexScale);
                }
                else if (typeof(float) == param.Value.GetType())
                {
                    mat.SetFloat(param.Key, (float)(param.Value));
                }
                else if (typeof(Vector4) == param.Value.GetType())
                {
                    mat.SetVector(param.Key, (Vector4)(param.Value));
                }
                else if (typeof(Color) == param.Value.GetType())
                {
                    mat.SetColor(param.Key, (Color)(param.Value));
                }
            }
        }

        /// <summary>
        /// Logs an error only for the built-in name "Diffuse"; every other name passes silently.
        /// </summary>
        private void ShaderFilter(string ShaderName)
        {
            switch (ShaderName)
            {
                case "Diffuse":
                    Logger.LogError("Diffuse is not recommened in mobile platform, please use \"Mobile/Diffuse\" instead;");
                    break;
            }
        }



    }


    #region 具体Shader包裹类
    /// <summary>
    /// Shaders.Find looks the shader up by name; these presets start with an empty property set.
    /// </summary>
    class BlinkShader : ShaderWrapper
    {
        public BlinkShader()
        {
            m_Shader = Shaders.Find("Custom/Blinking");
        }
    }

    class DefaultDiffuseShader : ShaderWrapper
    {
        public DefaultDiffuseShader()
        {
            m_Shader = Shaders.Find("Mobile/Unlit (Supports Lightmap)");
        }
    }

    class DissolveAppearShader : ShaderWrapper
    {
        public DissolveAppearShader()
        {
            m_Shader = Shaders.Find("JQT4/Dissolve/Transparent");
        }
    }
    #endregion



}
