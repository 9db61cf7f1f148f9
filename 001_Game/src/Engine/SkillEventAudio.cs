/*
 * Describes a skill sound event with a sound type and two playback slots, each holding two sound
 * names, a volume and a pitch. The fields are stored as a binary record, and the sound search
 * reports names needed for loading.
 */
using System.Collections.Generic;
using System.IO;

namespace Engine
{
    /*
    * 播放技能音效
    */
    public class SkillEventAudio : BaseSkillEvent
    {
        //播放音效的类型
        public SKILL_SOUND_TYPE audioType = SKILL_SOUND_TYPE.普通;

        // 播音方式1的变量
        public SKILL_SOUND_PLAY_TYPE playType1 = SKILL_SOUND_PLAY_TYPE.无;    // 播音方式
        public string soundId11 = string.Empty;    // 音效1ID
        public string soundId12 = string.Empty;    // 音效2ID
        public float volume1 = 0.5f;   // 播声方式1的音量
        public float pitch1 = 0.5f;    // 播声方式1的的声调

        // 播音方式2的变量
        public SKILL_SOUND_PLAY_TYPE playType2 = SKILL_SOUND_PLAY_TYPE.无;   // 播音方式
        public string soundName21 = string.Empty;  // 音效1ID
        public string soundName22 = string.Empty;  // 音效2ID
        public float volume2 = 0.5f;   // 播声方式2的音量
        public float pitch2 = 0.5f;    // 播声方式2的的声调

        protected override void SerializeType(BinaryWriter bw)
        {
            // Both play types are written before any of the strings, so the record is not grouped
            // per slot; DeserializeType reads in this same order. BinaryWriter writes each string
            // with a length prefix and throws on a null string, so these fields must stay
            // non-null.
            bw.Write((int)audioType);
            bw.Write((int)playType1);
            bw.Write((int)playType2);
            bw.Write(soundId11);
            bw.Write(soundId12);
            bw.Write(volume1);
            bw.Write(pitch1);
            bw.Write(soundName21);
            bw.Write(soundName22);
            bw.Write(volume2);
            bw.Write(pitch2);
        }

        protected override void DeserializeType(BinaryReader br)
        {
            audioType = (SKILL_SOUND_TYPE)br.ReadInt32();
            playType1 = (SKILL_SOUND_PLAY_TYPE)br.ReadInt32();
            playType2 = (SKILL_SOUND_PLAY_TYPE)br.ReadInt32();
            soundId11 = br.ReadString();
            soundId12 = br.ReadString();
            volume1 = br.ReadSingle();
            pitch1 = br.ReadSingle();
            soundName21 = br.ReadString();
            soundName22 = br.ReadString();
            volume2 = br.ReadSingle();
            pitch2 = br.ReadSingle();
        }

        protected override void SearchUsedSoundByType(ref List<string> list)
        {
            // Every non-empty sound name is reported, and unlike the effect searches there is no Contains
            // check, so the same name can be added more than once.
            foreach (string soundName in new[] { soundId11, soundId12, soundName21, soundName22 })
            {
                if (!soundName.Equals(string.Empty))
                {
                    list.Add(soundName);
                }
            }
        }
    }
}
