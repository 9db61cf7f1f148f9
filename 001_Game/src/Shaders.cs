/*
 * The game's shader lookup: through finder (set to the GlobalShader once the shader bundle has
 * loaded), else Unity's Shader.Find; plus the shaders models and the UI are drawn with.
 */
using UnityEngine;

public class Shaders
{
    public static IShaderManager finder;

    public static Shader ModelShader
    {
        get { return Find("Custom/XDiffSpecRim_SpecRimPerPixel"); }
    }

    /// <summary>The dissolving model shader (its _DissPower fades a model out).</summary>
    public static Shader ModelAlphaShader
    {
        get { return Find("JQT4/Dissolve/RimSim"); }
    }

    public static Shader UGUIShader
    {
        get { return Find("UI/Default"); }
    }

    public static Shader Find(string shaderName)
    {
        Shader shader = finder != null ? finder.Find(shaderName) : null;
        return shader != null ? shader : Shader.Find(shaderName);
    }
}
