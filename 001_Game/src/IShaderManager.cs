/*
 * Looks shaders up by name for Shaders (GlobalShader serves the ones of the shader bundle).
 */
using UnityEngine;

public interface IShaderManager
{
    Shader Find(string shaderName);
}
