/*
 * Loads sound config rows keyed by string sound id and returns either the whole row or just its
 * sound name.
 */
using Engine;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class SoundModel : BaseModel
{
    private Dictionary<string, SoundVo> m_soundDic;
    public SoundModel()
    {
    }

    public void ParseConfig(string tableName, string errorTips)
    {
        this.m_soundDic = TextReader.ReadConfigs<string, SoundVo>(tableName, errorTips);
    }

    public SoundVo GetSoundVo(string soundId)
    {
        return this.m_soundDic.GetValue(soundId);
    }

    public string GetSoundName(string soundId)
    {
        // An unknown id gives string.Empty instead of throwing, so callers can test for an empty
        // name.
        if (m_soundDic.ContainsKey(soundId))
            return m_soundDic[soundId].soundName;
        else
            return string.Empty;
    }
}

public class SoundVo : IConfig<string>
{
    public string soundId;
    public string soundName;
    public int cycle;
    public float volume;
    public float pitch;
    public string GetKey()
    {
        return this.soundId;
    }
}
