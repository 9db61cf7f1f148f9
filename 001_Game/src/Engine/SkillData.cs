/*
 * Holds a skill's buff settings; GetBuffTime picks a level's duration from time_group and falls
 * back to time.
 */
using UnityEngine;

namespace Engine {
    internal class SkillData {

        public SkillData() { }
    }

    public class SkillBuffData {
        public SKILL_BUFF_ADD_TYPE type = SKILL_BUFF_ADD_TYPE.自己;
        public int id = 0;
        public float rate = 1;
        public float time = 0f;
        public float[] time_group = new float[BaseSkillEvent.SKILL_LEVEL];
        
        public float GetBuffTime(int lv) {
            float _time = 0f;
            if (lv >= 1 && lv <= BaseSkillEvent.SKILL_LEVEL)
                _time = time_group[lv - 1];
            // A level outside 1 to SKILL_LEVEL, or an entry of 0, uses the default time.
            if (_time == 0)
                _time = time;
            return _time;
        } 
    }
}
