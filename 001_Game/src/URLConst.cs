/*
 * Names of the resource bundles, as ResourceManager takes them: a path under the bundle folder,
 * "<kind>/<name>.assetbundle". listInitGameRes holds the bundles loaded before the game starts
 * (GameApp adds the movies to it), the Get* builders name the bundles loaded on demand.
 */
using System.Collections.Generic;

public class URLConst
{
    private const string EXT = ".assetbundle";

    /// <summary>The text, XML and binary tables DataManager serves.</summary>
    public const string DATA_CONFIG = "config/data" + EXT;
    /// <summary>The Lua scripts, one TextAsset per file named like "GameApp.lua".</summary>
    public const string LUA_CONFIG = "config/lua" + EXT;
    public const string SHADER_CONFIG = "config/shader" + EXT;
    /// <summary>Folder of the movie bundles, listed through the bundle version list.</summary>
    public const string MOVIE_PATH = "movie/";
    public const string ICON_ATLAS_PATH = "ui/icon/iconatlas" + EXT;
    public const string ICON_ATLAS_MATERIAL_PATH = "ui/icon/iconatlasmaterial" + EXT;
    public const string ICON_PATH = "ui/icon/icon" + EXT;

    public static List<string> listInitGameRes = new List<string>
    {
        DATA_CONFIG, LUA_CONFIG, SHADER_CONFIG, ICON_ATLAS_PATH, ICON_ATLAS_MATERIAL_PATH, ICON_PATH
    };

    public static string GetUI(string name)
    {
        return "ui/" + name + EXT;
    }

    public static string GetEffect(string id)
    {
        return "effect/" + id + EXT;
    }

    public static string GetModel(string id)
    {
        return "model/" + id + EXT;
    }

    public static string GetSound(string name)
    {
        return "sound/" + name + EXT;
    }

    public static string GetMusic(string name)
    {
        return "music/" + name + EXT;
    }

    public static string GetTracer(string id)
    {
        return "tracer/" + id + EXT;
    }

    public static string GetUIParticleEffect(int id)
    {
        return "uieffect/" + id + EXT;
    }

    public static string GetRunTimeMaterial(string name)
    {
        return "material/" + name + EXT;
    }

    public static string GetRunTimeTexture(string name)
    {
        return "texture/" + name + EXT;
    }
}
