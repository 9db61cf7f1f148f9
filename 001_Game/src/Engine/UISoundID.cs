/*
 * Holds fixed string IDs for interface sounds, such as button closes, equipment strengthening, gem
 * combining and inlaying, and skill upgrades.
 */
using UnityEngine;

namespace Engine
{
    class UISoundID
    {
        public static readonly string UICLOSE_BTN = "sound_12";
        public static readonly string UISYSTEM_BTN = "sound_13";
        public static readonly string STRENTH_EQUIP = "sound_14";
        public static readonly string GEM_COMBINE = "sound_16";
        public static readonly string GEM_INLAY = "sound_17";
        public static readonly string BAPTISE = "sound_18";
        public static readonly string SKILL_UPDATE = "sound_20";
    }
}
