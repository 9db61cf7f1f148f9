/*
 * Builds the lists of assets to preload for a scene. GetPreLoadList calls GetUsedPrefabId, which
 * takes the scene's objects whose otype is 21 as monster ids. For each monster it collects the
 * model prefab, and through GetMonsterEffectPrefabId the effect ids and sounds of its skills. Unless
 * IsCityScene is true, it also adds the effects and sound names of all the player's skills from
 * GetMainRoleEffectList. GetPreLoadList then turns the ids into model and effect URLs through
 * URLConst, and the sound names into a separate list of sound URLs.
 */
using Cfg;
using Cfg.Table;
using Engine.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 资源预加载(只处理场景技能资源的预加载配置解析)
/// </summary>
public class PreLoadManager : Singleton<PreLoadManager> {
    public PreLoadManager() {

    }

    /// <summary>
    /// This always returns null; the static methods below build the lists.
    /// </summary>
    public List<string> GetLoadList() {
        return null;
    }

    /// <summary>
    /// 得到怪物的skillList
    /// </summary>
    /// <param name="monsterId"></param>
    /// <returns></returns>
    public static object[] GetMonsterSkillIdList(int monsterId) {

        // The monster's skills string is turned into an object array by BTTool.StrToList. A
        // monster id with no entry is not checked before its fields are read.
        MonsterVo monsterVo = DataEntry.monsterModel.GetMonsterVo(monsterId);
        string toStr = monsterVo.skills;
        object[] skillList = BTTool.Instance.StrToList(toStr);
        return skillList;
    }

    /// <summary>
    /// 主角可能释放技能里用到的Effect
    /// </summary>
    public static List<int> GetMainRoleEffectList(out HashSet<string> soundNameSet) {
        // Effect ids are deduplicated with List.Contains, so the list keeps the order in which
        // each id was first seen across all the player's skills.
        List<int> roleEffectPrefabIdList = new List<int>();

        List<int> roleSkillIdList = DataEntry.skillRoleModel.GetRoleAllSkill();
        soundNameSet = new HashSet<string>();
        for (int j = 0; j <= roleSkillIdList.Count - 1; j++) {
            int roleSkillId = roleSkillIdList[j];
            List<int> effectList = DataEntry.skillsModel.GetSkillEffectList(roleSkillId);
            for (int k = 0; k <= effectList.Count - 1; k++) {
                if (!roleEffectPrefabIdList.Contains(effectList[k])) roleEffectPrefabIdList.Add(effectList[k]);
            }

            //技能音效
            List<string> soundListStr = DataEntry.skillsModel.GetSkillSoundList(roleSkillId);
            for (int k = 0; k <= soundListStr.Count - 1; k++) {
                if (!soundNameSet.Contains(soundListStr[k])) soundNameSet.Add(soundListStr[k]);
            }
        }
       
        return roleEffectPrefabIdList;
    }

    /// <summary>
    /// 得到怪物需要的prefabId
    /// </summary>
    /// <param name="monsterId"></param>
    /// <returns></returns>
    public static List<int> GetMonsterEffectPrefabId(int monsterId, out HashSet<string> soundNameSet) {
        List<int> monsterEffectIdList = new List<int>();

        MonsterVo monsterVo = DataEntry.monsterModel.GetMonsterVo(monsterId);
        soundNameSet = new HashSet<string>();
        // Each entry is unboxed straight to int, so an element that is not a boxed int throws
        // InvalidCastException.
        object[] skillList = monsterVo.GetSkillList();
        for (int i = 0; i < skillList.Length; i++) {
            int skillId = (int)skillList[i];
            List<int> effectList = DataEntry.skillsModel.GetSkillEffectList(skillId);
            for (int k = 0; k <= effectList.Count - 1; k++) {
                if (!monsterEffectIdList.Contains(effectList[k])) monsterEffectIdList.Add(effectList[k]);
            }
            List<string> soundListStr = DataEntry.skillsModel.GetSkillSoundList(skillId);
            for (int k = 0; k <= soundListStr.Count - 1; k++) {
                if (!soundNameSet.Contains(soundListStr[k])) soundNameSet.Add(soundListStr[k]);
            }
        }
        return monsterEffectIdList;
    }



    /// <summary>
    /// 获取当前场景实际所需要用到的Prefab
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public static List<int> GetUsedPrefabId(int sceneId, out HashSet<int> effectIDSet, out HashSet<string> soundNameSet) {

        List<int> prefabIdList = new List<int>();

        HashSet<int> monsterIdSet = new HashSet<int>();
        effectIDSet = new HashSet<int>();
        soundNameSet = new HashSet<string>();

        // A null dictionary means the scene has no objects. The lists are then still returned,
        // empty, apart from the player's effects outside city scenes.
        Dictionary<int, SceneObjVo> sceneObjDic = DataEntry.sceneObjModel.GetSceneObjDic(sceneId);
        if (sceneObjDic != null) {
            foreach (KeyValuePair<int, SceneObjVo> item in sceneObjDic) {
                SceneObjVo sceneObjVo = item.Value;
                if (sceneObjVo.otype == 21) {

                    monsterIdSet.Add(sceneObjVo.protoid);
                }
            }
        }

        HashSet<string> monsterSoundSet = new HashSet<string>();

        //怪物的
        foreach (int item in monsterIdSet) {
            MonsterVo monsterVo = DataEntry.monsterModel.GetMonsterVo(item);
            // Each monster's model prefab is added once, in the order the set yields the monsters.
            if (!prefabIdList.Contains(monsterVo.prefabid)) prefabIdList.Add(monsterVo.prefabid);

            //怪物技能的Prefab
            List<int> effectIdList = GetMonsterEffectPrefabId(item, out monsterSoundSet);
            soundNameSet.UnionWith(monsterSoundSet);
            for (int i = 0; i <= effectIdList.Count - 1; i++) {
                if (!effectIDSet.Contains(effectIdList[i])) effectIDSet.Add(effectIdList[i]);
            }
        }

        //主角技能里用的特效Prefab等
        if (!IsCityScene(sceneId)) {
            HashSet<string> roleSoundSet;
            List<int> roleEffectList = PreLoadManager.GetMainRoleEffectList(out roleSoundSet);
            soundNameSet.UnionWith(roleSoundSet);
            for (int i = 0; i <= roleEffectList.Count - 1; i++) {
                if (!effectIDSet.Contains(roleEffectList[i])) effectIDSet.Add(roleEffectList[i]);
            }
        }

        return prefabIdList;
    }

    /// <summary>
    /// 得到场景资源预加载列表
    /// </summary>
    /// <param name="sceneId">场景Id</param>
    /// <param name="soundUrlList">战斗音效URL</param>
    /// <returns></returns>
    public static List<string> GetPreLoadList(int sceneId, out List<string> soundUrlList) {

        HashSet<int> effectIDSet = new HashSet<int>();
        HashSet<string> soundNameSet = new HashSet<string>();
        soundUrlList = new List<string>();
        List<string> loadList = new List<string>();

        //场景需要的prefabId
        List<int> loadPrefabIdList = PreLoadManager.GetUsedPrefabId(sceneId, out effectIDSet, out soundNameSet);
        // Each prefab id is turned into a model bundle path. Duplicate paths are skipped, and the
        // first-seen order is kept.
        for (int i = 0; i <= loadPrefabIdList.Count - 1; i++) {
            int prefabId = loadPrefabIdList[i];
            string bundleResPath = URLConst.GetModel(prefabId.ToString());
            if (!loadList.Contains(bundleResPath)) loadList.Add(bundleResPath);
        }

        foreach (int item in effectIDSet) {
            string effectURL = URLConst.GetEffect(item.ToString());
            if (!loadList.Contains(effectURL)) loadList.Add(effectURL);
        }

        // Each sound name is looked up in the sound table, and the URL comes from that entry's
        // soundName.
        foreach (string item in soundNameSet) {
            SoundVo soundVo = DataEntry.soundModel.GetSoundVo(item.ToString());
            string soundUrl = URLConst.GetSound(soundVo.soundName);
            // A URL is added only if it is not already in the list and IsExistAudioClip reports
            // false for it, so clips that are already present are not loaded again.
            if (!(soundUrlList.Contains(soundUrl) || Engine.SoundManager.Instance.IsExistAudioClip(soundUrl))) {
                soundUrlList.Add(soundUrl);
            }
        }


        return loadList;
    }

    /// <summary>
    /// 是否城市场景
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public static bool IsCityScene(int sceneId) {
        SceneVo sceneVo = DataEntry.sceneModel.GetSceneVo(sceneId);
        // A scene counts as a city scene when its stype is 1. The scene entry is read without a
        // null check.
        return sceneVo.stype == 1;
    }
}
