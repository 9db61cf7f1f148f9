/*
 * Builds two lookup tables once, in its constructor. ShaderIDMap ties small integer ids to shader
 * wrappers that already carry a preset parameter set from ShaderParams. ShaderParamMap lists, for
 * each shader name, which material properties it has and the type used to hold each value. Texture
 * properties are marked with TextureParamWrapper, and the rest with Color, float or Vector4.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Buff 
{
    class ShaderMapper : Singleton<ShaderMapper>
    {

        /// <summary>
        /// Keys 1 to 4 are the only ids added; an indexer lookup of any other id throws
        /// KeyNotFoundException.
        /// </summary>
        public  Dictionary<int, ShaderWrapper>                              ShaderIDMap = new Dictionary<int, ShaderWrapper>();
        /// <summary>
        /// The outer key is a shader name, the inner key a property name, and the value the type
        /// used for that property's value.
        /// </summary>
        public  Dictionary<string, Dictionary<string, Type>>                ShaderParamMap  = new Dictionary<string, Dictionary<string,Type>>();

        public ShaderMapper()
        {
            // Both Init methods use Dictionary.Add, so calling either one a second time throws on
            // the first key already present.
            InitShaderParamMap();
            InitShaderWrappers();
        }

        public void InitShaderWrappers()
        {
            // Each wrapper receives its preset values right after construction, before it is
            // stored under its id.
            SpecRimShader s1 = new SpecRimShader();
            s1.SetParams(ShaderParams.Instance.GetParams(SHADER_PARAM_TYPE.RED_SPEC_RIM));
            BlinkShader s2 = new BlinkShader();
            s2.SetParams(ShaderParams.Instance.GetParams(SHADER_PARAM_TYPE.COMMON_ALERT_BLINK));
            TexSemiTransparentShader s3 = new TexSemiTransparentShader();
            s3.SetParams(ShaderParams.Instance.GetParams(SHADER_PARAM_TYPE.COMMON_TSEMI_TRANSPARENT));
            SpecRimSemiTransparentShader s4 = new SpecRimSemiTransparentShader();
            // Id 4 takes the COMMON_TOTAL_TRANSPARENT preset, whose _Alpha is 0, on the
            // semi-transparent character shader.
            s4.SetParams(ShaderParams.Instance.GetParams(SHADER_PARAM_TYPE.COMMON_TOTAL_TRANSPARENT));
            

            ShaderIDMap.Add(1, s1);
            ShaderIDMap.Add(2, s2);
            ShaderIDMap.Add(3, s3);
            ShaderIDMap.Add(4, s4);
        }

        public void InitShaderParamMap()
        {
            //Others
            Dictionary<string, Type> mainTexOnlyMap = new Dictionary<string, Type>();
            // Shaders that only expose a main texture list just _MainTex.
            mainTexOnlyMap.Add("_MainTex", typeof(TextureParamWrapper));

            // Keys must equal the shader name string exactly, including spaces and parentheses.
            ShaderParamMap.Add("Mobile/Unlit (Supports Lightmap)", mainTexOnlyMap);

            Dictionary<string, Type> mobileDiffuseMap = new Dictionary<string, Type>();
            mobileDiffuseMap.Add("_MainTex", typeof(TextureParamWrapper));

            ShaderParamMap.Add("Mobile/Diffuse", mobileDiffuseMap);
            

            //Character
            Dictionary<string, Type> specRimMap = new Dictionary<string, Type>(13);
            // The 13 passed above is only the initial capacity; fourteen properties are added and
            // the dictionary grows as needed.
            specRimMap.Add("_MainTex", typeof(TextureParamWrapper));
            specRimMap.Add("_AmbientColor", typeof(Color));
            specRimMap.Add("_AmbientBrightness", typeof(float));
            specRimMap.Add("_DirectLightColor", typeof(Color));
            // The light direction is split into three float properties here, unlike the single
            // Vector4 _LightDir of the semi-transparent character shader.
            specRimMap.Add("_DirectLightDir_X", typeof(float));
            specRimMap.Add("_DirectLightDir_Y", typeof(float));
            specRimMap.Add("_DirectLightDir_Z", typeof(float));
            specRimMap.Add("_DiffuseBrightness", typeof(float));
            specRimMap.Add("_SpecularDensity", typeof(float));
            specRimMap.Add("_SpecularPower", typeof(float));
            specRimMap.Add("_RimColor", typeof(Color));
            specRimMap.Add("_RimColorBrightness", typeof(float));
            specRimMap.Add("_RimWidth", typeof(float));
            specRimMap.Add("_RimPow", typeof(float));

            ShaderParamMap.Add("Custom/XDiffSpecRim_SpecRimPerPixel", specRimMap);

            Dictionary<string, Type> onHitShineMap = new Dictionary<string, Type>(6);
            // A subset of the spec-rim layout, with ambient and rim terms but no direct light or
            // specular terms.
            onHitShineMap.Add("_MainTex", typeof(TextureParamWrapper));
            onHitShineMap.Add("_AmbientColor", typeof(Color));
            onHitShineMap.Add("_AmbientBrightness", typeof(float));
            onHitShineMap.Add("_RimColor", typeof(Color));
            onHitShineMap.Add("_RimColorBrightness", typeof(float));
            onHitShineMap.Add("_RimWidth", typeof(float));
            onHitShineMap.Add("_RimPow", typeof(float));

            ShaderParamMap.Add("Custom/ShineOnHit", onHitShineMap);

            Dictionary<string, Type> dissoveSpecialHitMap = new Dictionary<string, Type>(5);
            // Dissolve properties; the noise texture itself is not listed, only its tiling as a
            // float.
            dissoveSpecialHitMap.Add("_MainTex", typeof(TextureParamWrapper));
            dissoveSpecialHitMap.Add("_DissColor", typeof(Color));
            dissoveSpecialHitMap.Add("_DissColorLight", typeof(float));
            dissoveSpecialHitMap.Add("_DissPower", typeof(float));
            dissoveSpecialHitMap.Add("_AlphaTestValue", typeof(float));
            dissoveSpecialHitMap.Add("_NoiseTexTile", typeof(float));

            ShaderParamMap.Add("JQT4/Dissolve/RimSim", dissoveSpecialHitMap);

            Dictionary<string, Type> blinking = new Dictionary<string, Type>(4);
            // The COMMON_ALERT_BLINK preset in ShaderParams supplies every entry here except
            // _MainTex.
            blinking.Add("_MainTex", typeof(TextureParamWrapper));
            blinking.Add("_BlinkColor", typeof(Color));
            blinking.Add("_Brightness", typeof(float));
            blinking.Add("_BlinkRate", typeof(float));
            blinking.Add("_MixRate", typeof(float));

            ShaderParamMap.Add("Custom/Blinking", blinking);

            Dictionary<string, Type> specRimSemiTransMap = new Dictionary<string, Type>(8);
            // Every key here has a value in the COMMON_SEMI_TRANSPARENT and
            // COMMON_TOTAL_TRANSPARENT presets, apart from _MainTex.
            specRimSemiTransMap.Add("_MainTex", typeof(TextureParamWrapper));
            specRimSemiTransMap.Add("_SemiTransparentColor", typeof(Color));
            specRimSemiTransMap.Add("_RimColor", typeof(Color));
            specRimSemiTransMap.Add("_RimColorBrightness", typeof(float));
            specRimSemiTransMap.Add("_RimPow", typeof(float));
            specRimSemiTransMap.Add("_LightColor", typeof(Color));
            // _LightDir is held as a Vector4; the presets store (-0.25, 1, -0.22, 0).
            specRimSemiTransMap.Add("_LightDir", typeof(Vector4));
            specRimSemiTransMap.Add("_Brightness", typeof(float));
            specRimSemiTransMap.Add("_Alpha", typeof(float));

            ShaderParamMap.Add("CharacterEffect/SpecRimSemiTransparent", specRimSemiTransMap);

           
            //Weapon 
            Dictionary<string, Type> burstingLimitMap = new Dictionary<string, Type>();
            // Weapon overheat layout; _Forward is stored as a Vector4.
            burstingLimitMap.Add("_MainTex", typeof(TextureParamWrapper));
            burstingLimitMap.Add("_OverHeatColor", typeof(Color));
            burstingLimitMap.Add("_Heat", typeof(float));
            burstingLimitMap.Add("_Brightness", typeof(float));
            burstingLimitMap.Add("_Forward", typeof(Vector4));

            ShaderParamMap.Add("Custom/WeaponOverHeat", burstingLimitMap);

            Dictionary<string, Type> commonTextureSemiTrans = new Dictionary<string, Type>();
            // Matches the COMMON_TSEMI_TRANSPARENT preset key for key, and that preset also
            // supplies the _MainTex texture, offset and scale.
            commonTextureSemiTrans.Add("_MainTex", typeof(TextureParamWrapper));
            commonTextureSemiTrans.Add("_NetColor", typeof(Color));
            commonTextureSemiTrans.Add("_TexPanSpeed", typeof(Vector4));
            commonTextureSemiTrans.Add("_Spark", typeof(float));
            commonTextureSemiTrans.Add("_InnerMask", typeof(float));
            commonTextureSemiTrans.Add("_OutterMask", typeof(float));

            ShaderParamMap.Add("CharacterEffect/TexSemiTransparent", commonTextureSemiTrans);

            Dictionary<string, Type> bumpedDiffMap = new Dictionary<string, Type>();
            // This layout has two texture properties, the main texture and the normal map.
            bumpedDiffMap.Add("_MainTex", typeof(TextureParamWrapper));
            bumpedDiffMap.Add("_NormalMap", typeof(TextureParamWrapper));
            bumpedDiffMap.Add("_AmbientColor", typeof(Color));
            bumpedDiffMap.Add("_AmbientBrightness", typeof(float));
            bumpedDiffMap.Add("_DirectLightColor", typeof(Color));
            bumpedDiffMap.Add("_DirectLightDir_X", typeof(float));
            bumpedDiffMap.Add("_DirectLightDir_Y", typeof(float));
            bumpedDiffMap.Add("_DirectLightDir_Z", typeof(float));
            bumpedDiffMap.Add("_DiffuseBrightness", typeof(float));
            bumpedDiffMap.Add("_SpecularDensity", typeof(float));
            bumpedDiffMap.Add("_SpecularPower", typeof(float));

            // The same dictionary instance serves both the one-sided and two-sided variants, so a
            // change made through either key shows under the other.
            ShaderParamMap.Add("Custom/CustomBumpedDiffuse", bumpedDiffMap);
            ShaderParamMap.Add("Custom/CustomBumpedDiffuseDoubleSided", bumpedDiffMap);
  
            Dictionary<string, Type> colorMod = new Dictionary<string, Type>();
            colorMod.Add("_MainTex", typeof(TextureParamWrapper));
            colorMod.Add("_ModColor", typeof(Color));

            ShaderParamMap.Add("JQT4/NoLitColorModVF_TwoSide", colorMod);

            Dictionary<string, Type> dissTranspMap = new Dictionary<string, Type>();
            // Covers the keys of the DISSOLVE_APPEAR preset (_NoiseTex, _EdgeColor, _EdgeWidth,
            // _DissolveFactor) plus _MainTex.
            dissTranspMap.Add("_MainTex", typeof(TextureParamWrapper));
            dissTranspMap.Add("_NoiseTex", typeof(TextureParamWrapper));
            dissTranspMap.Add("_EdgeColor", typeof(Color));
            dissTranspMap.Add("_EdgeWidth", typeof(float));
            dissTranspMap.Add("_DissolveFactor", typeof(float));

            ShaderParamMap.Add("JQT4/Dissolve/Transparent", dissTranspMap);

            Dictionary<string, Type> bushMap = new Dictionary<string, Type>();
            // Environment shaders register only _MainTex.
            bushMap.Add("_MainTex", typeof(TextureParamWrapper));

            ShaderParamMap.Add("Nature/DiffuseWithShadow", bushMap);

            Dictionary<string, Type> waterMap = new Dictionary<string, Type>();
            waterMap.Add("_MainTex", typeof(TextureParamWrapper));

            ShaderParamMap.Add("Custom/RealtimeReflectionInWaterFlow", waterMap);
        }
    }
}
