/*
 * Init links the plugin's volume duck and restore hooks to SoundManager and sets the sound every
 * UI button click plays. It needs SoundManager.Instance to exist already.
 */
using Engine;
using UnityEngine;
using UnityEngine.UI;

public class SoundUtils
{
    public const string BUTTON_CLOSE = "sound_12";
    public const string BUTTON_DEFAULT = "sound_13";
    public static void Init()
    {
        PluginTool.Instance.downLittleVoume = SoundManager.Instance.DownLittleVolume;
        PluginTool.Instance.restoreVolume = SoundManager.Instance.RestoreVolume;
        // An explicit soundId wins. Otherwise, a button named "BtnClose" plays BUTTON_CLOSE and
        // every other click, including one with a null GameObject, plays BUTTON_DEFAULT.
        UGUIEventHandlerBase.onClickSound = (kGO, soundId) =>
          {
              if (!string.IsNullOrEmpty(soundId))
              {
                  SoundManager.Instance.PlaySound(DataEntry.soundModel.GetSoundVo(soundId));
              }
              else
              {
                  if (kGO != null && !string.IsNullOrEmpty(kGO.name))
                  {
                      switch (kGO.name)
                      {
                          case "BtnClose":
                              SoundManager.Instance.PlaySound(DataEntry.soundModel.GetSoundVo(BUTTON_CLOSE));
                              return;
                      }

                  }
                  SoundManager.Instance.PlaySound(DataEntry.soundModel.GetSoundVo(BUTTON_DEFAULT));

              }
          };

    }	
}
