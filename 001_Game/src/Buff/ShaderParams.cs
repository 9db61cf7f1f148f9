/*
 * Builds fixed preset values for shader properties, grouped by SHADER_PARAM_TYPE, once when the
 * singleton is constructed, and hands each group out by type. Each group maps a property name to a
 * boxed Color, float, Vector4 or TextureParamWrapper, and ShaderMapper gives some of these groups
 * to its shader wrappers. Three small classes bind a wrapper to a shader name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buff
{
    public class ShaderParams : Singleton<ShaderParams>
    {
        /// <summary>
        /// Static but filled by the instance constructor, so constructing another ShaderParams
        /// replaces the whole table.
        /// </summary>
        private static Dictionary<SHADER_PARAM_TYPE, Dictionary<string, object>> ParamMapper;

        public ShaderParams()
        {
            ParamMapper = new Dictionary<SHADER_PARAM_TYPE, Dictionary<string, object>>();
            SetParams();
        }

        public Dictionary<string, object> GetParams(SHADER_PARAM_TYPE type)
        {
            // Returns the stored dictionary itself, so edits by a caller change the preset for
            // every user; a type never added in SetParams throws KeyNotFoundException.
            return ParamMapper[type];    
        }

        private void SetParams()
        {
            Dictionary<string, object> dict = null;
            
            //RED_SPEC_RIM_SHADER_PARAM
            dict = new Dictionary<string, object>();
            // A three-argument Color sets alpha to 1.
            dict.Add("_AmbientColor", new Color(0.9764706f, 0.8941177f, 0.7490196f));
            dict.Add("_AmbientBrightness", 0.6f);
            dict.Add("_DirectLightColor", new Color(0.7882353f, 0.7686275f, 0.7568628f));
            dict.Add("_DirectLightDir_X", 0.2f);
            dict.Add("_DirectLightDir_Y", 0.65f);
            dict.Add("_DirectLightDir_Z", 0.1f);
            dict.Add("_DiffuseBrightness", 0.83f);
            dict.Add("_SpecularDensity", 1f);
            dict.Add("_SpecularPower", 150f);
            dict.Add("_RimColor", new Color(0.2941177f,0.1137255f,0.1137255f));
            dict.Add("_RimColorBrightness", 0.99f);
            dict.Add("_RimWidth", 0.45f);
            dict.Add("_RimPow", 5.8f);

            ParamMapper.Add(SHADER_PARAM_TYPE.RED_SPEC_RIM, dict);

            //ON_HIT_SPEC_RIM_SHADER_PARAM
            dict = new Dictionary<string, object>();
            dict.Add("_AmbientColor", Color.white);
            dict.Add("_AmbientBrightness", 1f);
            dict.Add("_RimColor", Color.white);
            dict.Add("_RimPow", 0.83f);

            ParamMapper.Add(SHADER_PARAM_TYPE.ON_HIT_SPEC_RIM, dict);

            //COMMON_ALERT_BLINK_SHADER_PARAM
            dict = new Dictionary<string, object>();
            dict.Add("_BlinkColor", Color.red);
            dict.Add("_Brightness", 1.5f);
            dict.Add("_BlinkRate", 15f);
            dict.Add("_MixRate", 0.5f);

            ParamMapper.Add(SHADER_PARAM_TYPE.COMMON_ALERT_BLINK, dict);
            
            //COMMON_SEMI_TRANSPARENT_PARAM
            dict = new Dictionary<string, object>();
            dict.Add("_SemiTransparentColor", Color.white);
            dict.Add("_RimColor", Color.white);
            dict.Add("_RimColorBrightness", 13.47f);
            dict.Add("_RimPow", 5.63f);
            dict.Add("_LightColor", Color.white);
            dict.Add("_LightDir", new Vector4(-0.25f, 1f, -0.22f, 0f));
            dict.Add("_Brightness", 5f);
            dict.Add("_Alpha", 0.28f);
            // Identical to COMMON_TOTAL_TRANSPARENT below except for _Alpha, which is 0.28 here
            // and 0 there.
            ParamMapper.Add(SHADER_PARAM_TYPE.COMMON_SEMI_TRANSPARENT, dict);
            
            //COMMON_TOTAL_TRANSPARENT_PARAM
            dict = new Dictionary<string, object>();
            dict.Add("_SemiTransparentColor", Color.white);
            dict.Add("_RimColor", Color.white);
            dict.Add("_RimColorBrightness", 13.47f);
            dict.Add("_RimPow", 5.63f);
            dict.Add("_LightColor", Color.white);
            dict.Add("_LightDir", new Vector4(-0.25f, 1f, -0.22f, 0f));
            dict.Add("_Brightness", 5f);
            dict.Add("_Alpha", 0f);
            ParamMapper.Add(SHADER_PARAM_TYPE.COMMON_TOTAL_TRANSPARENT, dict);

            //COMMON TEX SEMI TRANSPARENT
            dict = new Dictionary<string, object>();

            // Declared without new and used after its fields are set, which C# allows only for a
            // struct; Add then stores a boxed copy, so later changes to w would not reach the
            // dictionary.
            TextureParamWrapper w;
            // The texture is looked up from TextureMgr once, when this singleton is constructed.
            w.Tex = Singleton<TextureMgr>.Instance.GetTextureByName("Tex_00001");
            w.TexOffset = new Vector2(2f, 0f);
            w.TexScale = new Vector2(5f, 5f);

            dict.Add("_MainTex", w);
            dict.Add("_NetColor", new Color(0f, 0.5843f, 0.87451f, 1f));
            dict.Add("_TexPanSpeed", new Vector4(0.03f, 0.01f, 0.06f, 0.02f));
            dict.Add("_Spark", 15.1f);
            dict.Add("_InnerMask", 0.46f);
            dict.Add("_OutterMask", 1.15f);

            ParamMapper.Add(SHADER_PARAM_TYPE.COMMON_TSEMI_TRANSPARENT, dict);

            //DISSOLVE APPEAR
            dict = new Dictionary<string, object>();

            TextureParamWrapper noiseTexParam;
            // The noise texture uses zero offset and unit scale.
            noiseTexParam.Tex = Singleton<TextureMgr>.Instance.GetTextureByName("Tex_00002");
            noiseTexParam.TexOffset = new Vector2(0f, 0f);
            noiseTexParam.TexScale = new Vector2(1f, 1f);

            dict.Add("_NoiseTex", noiseTexParam);
            dict.Add("_EdgeColor", new Color(1f, 1f, 1f, 1f));
            dict.Add("_EdgeWidth", 0.1f);
            dict.Add("_DissolveFactor", 1f);

            // This preset has no _MainTex entry.
            ParamMapper.Add(SHADER_PARAM_TYPE.DISSOLVE_APPEAR, dict);
        }
    }

    /// <summary>
    /// Each of these wrappers only chooses its shader, by the same name string used as a key in
    /// ShaderMapper.ShaderParamMap; the rest comes from ShaderWrapper.
    /// </summary>
    class SpecRimSemiTransparentShader : ShaderWrapper
    {
        public SpecRimSemiTransparentShader()
        {
            m_Shader = Shaders.Find("CharacterEffect/SpecRimSemiTransparent");
        }
    }

    class SpecRimShader : ShaderWrapper
    {
        public SpecRimShader()
        {
            m_Shader = Shaders.Find("Custom/XDiffSpecRim_SpecRimPerPixel");
        }
    }

    class TexSemiTransparentShader : ShaderWrapper
    {
        public TexSemiTransparentShader()
        {
            m_Shader = Shaders.Find("CharacterEffect/TexSemiTransparent");
        }
    }
}
