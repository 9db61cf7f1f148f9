/*
 * Per-entity AI memory that behaviour-tree actions read and update: what the owner can see, which
 * entity it targets, who has damaged it and which skill to use. UpdateView fills the view lists,
 * ChooseTarget and GetCurTarget pick from them, Remember_Attacked accumulates damage per attacker,
 * and ThinkAboutSkillAndTarget chooses a skill against the current target. Candidates go through
 * CheckTarget, which calls GiveUpTarget to purge a failing entity from every slot. Assigning
 * curTrg has side effects: monster owners toggle the target's buff status effect, and a newly
 * acquired target is shared with nearby mates.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

/// <summary>
/// AI角色记忆.需要知道所有角色共同特征和个体差异
///     目标. 见过的敌人,见过的同伴. 上次攻击目标.上次面对目标. 扫描距离  齐射时间
///     通用. 所有角色都有相同特征
/// </summary>
public class AIMemory{
    /// <summary>
    /// Writing this field directly skips the curTrg setter, so the buff effect and sharing logic
    /// would not run.
    /// </summary>
    public EntityBase m_curTrg; // current target entity， do not use it directly
    public int curSkillId;
    public int curSkillLv;
    public float curSkillSpeed;
    public float curSkillRange;
    public bool canSeeTarget;
    public EntityBase owner;
    public float lastHitedTime;
    public Vector3 lastHitFromPos;
    public float fleeEndTime;
    public Vector3 fleeToPos;
    public int aiStep;
    public Vector3 veryPos;
    /// <summary>
    /// Only Remember_Attacked adds to it. Entries leave through GiveUpTarget, or when ClearTarget
    /// or Reset replace the whole dictionary.
    /// </summary>
    public Dictionary<int, int> threadDic; // dic<entityId, damage> if threadDic.count > 1, the monster chase the target with max damage, with the value >= cur target
    
    public List<EntityBase> viewListMates;
    public List<EntityBase> viewListEnemys;

    public bool jjcFleeFinished = false;
    public int jjcFleeType = 0;
    public bool jjcHasFlee = false;
    public bool jjcWillFlee = false;
    public float jjcFleeEndTime = 0f;
    public bool jjcForceAttack = false;
    public Vector3 jjcFleePos;

    public Dictionary<int, int> availableSkillDic;
    public Dictionary<int, float> skillTimeDic;
    public List<EntityBase> aroundMates;
    public List<EntityBase> aroundEnemys;

    private EntityBase m_lastAttacker = null;
    /// <summary>
    /// Returns null once the stored attacker is unavailable, and forgets it so the check is not
    /// repeated.
    /// </summary>
    public EntityBase lastAttacker
    {
        get {
            if (m_lastAttacker == null || m_lastAttacker.IsUnAvailable())
            {
                m_lastAttacker = null;
            }
            return m_lastAttacker;
        }
        set { m_lastAttacker = value; }
    }

    public EntityBase closestTarget = null;
    public EntityBase mostDamageTarget = null;
    public int defaultSkillId;
    public float lastEngageTime;
    public float lastHpPercent;
    /// <summary>
    /// ShareTarget turns this off while it writes into a mate's memory, so the mate does not pass
    /// the target on.
    /// </summary>
    public bool needShare = true;

    private float lastSaveHpPercenTime;
    private EntityBase m_master = null;
    public EntityBase master {
        get {
            if (m_master == null || m_master.IsUnAvailable())
            {
                m_master = null;
            }
            return m_master;
        } 
        set { m_master = value; }
    }

    /// <summary>
    /// Scratch lists, overwritten by the out parameters of GetObjsInView.
    /// </summary>
    List<EntityBase> shareTargetMates;
    List<EntityBase> shareTargetEnemys;
    List<EntityBase> tmpMates;
    List<EntityBase> tmpEnemys;
    List<int> m_tmp_cdskills;

    /// <summary>
    /// owner must be set before Reset, because Reset assigns curTrg and that setter reads
    /// owner.entityType.
    /// </summary>
    public AIMemory(EntityBase owner)
    {
        this.owner = owner;
        Reset();

        SetToDefaultSkill();
    }

    /// <summary>
    /// Collections are replaced with new instances rather than cleared, so lists obtained earlier
    /// keep their old contents. curTrg is cleared through its setter, so its side effects run.
    /// </summary>
    public void Reset(){
        curTrg = null;
        curSkillId = 0;
        curSkillLv = 0;
        curSkillSpeed = 0;
        curSkillRange = 0f;
        threadDic = new Dictionary<int, int>();
        viewListMates = new List<EntityBase>();
        viewListEnemys = new List<EntityBase>();
        availableSkillDic = new Dictionary<int, int>();
        skillTimeDic = new Dictionary<int, float>();
        m_tmp_cdskills = new List<int>();

        lastHitedTime = 0;
        lastHitFromPos = Vector3.zero;
        fleeEndTime = 0;
        lastEngageTime = 0;
        lastSaveHpPercenTime = 0;
        canSeeTarget = true;
        aiStep = 0;
        aroundMates = new List<EntityBase>();
        aroundEnemys = new List<EntityBase>();
        lastAttacker = null;
        master = null;

        jjcFleeFinished = false;
        jjcFleeType = 0;
        jjcHasFlee = false;
        jjcWillFlee = false;
        jjcFleeEndTime = 0;
        jjcForceAttack = false;
    }

    public EntityBase curTrg {
        get { return m_curTrg; }
        set {
            // change guards the effect toggling, so reassigning the same target leaves effects
            // alone.
            var change = m_curTrg != value;
            if (owner.entityType == (int)EntityType.TYPE_MONSTER && m_curTrg != null && change)
            {
                if (!m_curTrg.showBuffStatusEffect)
                    m_curTrg.HideBuffStatusEffect(null, true);
            }
            var oldTarget = m_curTrg;
            m_curTrg = value;
            if (owner.entityType == (int)EntityType.TYPE_MONSTER && m_curTrg != null && change)
            {
                if (!m_curTrg.showBuffStatusEffect)
                    m_curTrg.ShowBuffStatusEffect("monster");
            }
            // Shares only when the previous target was missing or is no longer a valid enemy, so
            // switching between two valid targets does not broadcast. The check may also purge the
            // old target through GiveUpTarget. The sharing radius is fixed at 5.
            if (needShare && value != null  && CheckTarget(oldTarget, (int)AICampJudge.enemy) == null)
            {
                ShareTarget(value, 5.0f);
            }
        }
    }

    public void ClearTarget()
    {
        closestTarget = null;
        curTrg = null;
        mostDamageTarget = null;
        threadDic = new Dictionary<int, int>();
        viewListMates = new List<EntityBase>();
        viewListEnemys = new List<EntityBase>();
    }

    public void ShareTarget(EntityBase target, float radius)
    {
        // Scans a full 360 degrees. Only mates whose GetCurTarget returns null receive the target,
        // so an existing target is never overwritten, including one taken from a master.
        owner.GetObjsInView(360, radius, out shareTargetMates, out shareTargetEnemys);
        for (int iMate = 0; iMate < shareTargetMates.Count; iMate++)
        {
            EntityBase mate = shareTargetMates[iMate];
            AIMemory memory = mate.GetAIMemory();
            if (memory != null)
            {
                EntityBase curTarget = memory.GetCurTarget();
                if (curTarget == null)
                {
                    // Without this toggle, the mate's curTrg setter would see its old target as
                    // null and call ShareTarget again, cascading the target through every mate in
                    // range.
                    memory.needShare = false;
                    memory.curTrg = target;
                    memory.needShare = true;
                }
            }
        }
    }

    public void GiveUpCurTaregt()
    {
        if (curTrg != null)
        {
            GiveUpTarget(curTrg);
        }
    }

    /// <summary>
    /// Clears the target from every slot that can hold it. Setting curTrg to null goes through the
    /// setter, so a monster owner hides the effect on it.
    /// </summary>
    public void GiveUpTarget(EntityBase target)
    {
        if (curTrg == target)
        {
            curTrg = null;
        }

        if (threadDic.ContainsKey(target.gid))
        {
            threadDic.Remove(target.gid);
        }

        if (mostDamageTarget == target)
        {
            mostDamageTarget = null;
        }

        if (closestTarget == target)
        {
            closestTarget = null;
        }

        viewListMates.Remove(target);
        viewListEnemys.Remove(target);
    }

    /// <summary>
    /// A master's non-null target takes priority over the owner's own, and this repeats up a chain
    /// of masters. The owner's own target is dropped if it fails CheckTarget with AICampJudge.all,
    /// meaning it is unavailable or invisible.
    /// </summary>
    public EntityBase GetCurTarget(float fitDis = 0f)
    {
        if (master != null) // follow master's target
        {
            EntityBase masterTarget = master.GetAIMemory().GetCurTarget();
            if (masterTarget != null)
            {
                return masterTarget;
            }
        }

        if (null == curTrg)
            return null;

        if (CheckTarget(curTrg, (int)AICampJudge.all) == null)
            return null;

        // With fitDis set, looks through the target's first view list within fitDis for an entity
        // whose own first list, at the same radius, is strictly larger than the target's. Example:
        // the target counts 2, mate A 3 and mate B 3, so A is returned. Ties keep the earlier
        // candidate, and if none is larger the target itself is returned. aroundMates and
        // aroundEnemys are overwritten here.
        if (fitDis != 0)
        {
            EntityBase ret = curTrg;
            curTrg.GetObjsInView(360, fitDis, out aroundMates, out aroundEnemys);
            int count = aroundMates.Count;
            for (int iMate = 0; iMate < aroundMates.Count; iMate++)
            {
                EntityBase mate = aroundMates[iMate];
                mate.GetObjsInView(360, fitDis, out tmpMates, out tmpEnemys);
                if (tmpMates.Count > count)
                {
                    ret = mate;
                    count = tmpMates.Count;
                }
            }
            return ret;
        }
        else
            return curTrg;
    }

    /// <summary>
    /// 不考虑相聚距离，射击时看需要匹配哪个射击技能
    /// </summary>
    public void SetToDefaultSkill()
    {
        int skillId, skillLv;
        float range;

        // When the owner reports skill id 0, the current skill is kept. Only a zero range is
        // raised to 2, so UpdateView's range fallback scans a non-zero radius.
        owner.GetDefaultSkillInfo(out skillId, out skillLv, out range);
        if (skillId != 0)
        {
            curSkillId = skillId;
            curSkillLv = skillLv;
            curSkillRange = range;
            defaultSkillId = skillId;
        }
        else
        {
            if (curSkillRange == 0)
            {
                curSkillRange = 2f;
            }
        }
    }

    /// <summary>
    /// 只改变了技能技能ID，标记为人为指定，不会被自动移动等位置关系而替换
    /// </summary>
    public void SetCurSkill(int skillId, int skillLv)
    {
        // For an unknown skill id, GetSkillInfo returns null and the current skill stays
        // unchanged.
        SkillInfo info = DataEntry.skillsModel.GetSkillInfo(skillId);
        if (info != null)
        {
            curSkillId = skillId;
            curSkillLv = skillLv;
            curSkillRange = info.aiRange;
            curSkillSpeed = DataEntry.skillsModel.GetSkillSpeed(skillId, skillLv);
        }
    }

    /// <summary>
    /// 选择一个合适距离的技能，可在Action_Attack中调用
    /// </summary>
    public void ThinkAboutSkillAndTarget(EntityBase trg = null, bool bSkillInRange = true)
    {
        EntityBase tgt = GetCurTarget();
        if (tgt == null)
        {
            return;
        }

        float dis = owner.GetShootingDisToTarget(tgt);

        Dictionary<int, int>.Enumerator enumer = availableSkillDic.GetEnumerator();

        int selSkillId = -1;
        int selSkillLv = -1;

        float now = Time.time;

        // For monsters, starting the threshold at now means only a skill with an earlier recorded
        // launch time can win, and the earliest launch wins. Skills missing from skillTimeDic
        // count as launched at 0.
        float skillLaunchIntervalDelay = now;    // 距离上次技能释放的时间差越大越好
        m_tmp_cdskills.Clear();

        while (enumer.MoveNext())
        {
            KeyValuePair<int, int> pair = enumer.Current;
            SkillInfo sinfo = DataEntry.skillsModel.GetSkillInfo(pair.Key);
            float skillRange = sinfo.aiRange;

            if (owner.entityType == (int)EntityType.TYPE_MONSTER){
                // Monster candidates are the default skill unconditionally, plus any skill off
                // cooldown that is in range. In range means bSkillInRange is false, aiRange is 0,
                // or aiRange is at least the shooting distance. Example: at now 20, A launched at
                // 10 and B never launched (counted as 0), so B wins whichever is enumerated first.
                if (pair.Key == defaultSkillId || (owner.SkillCDCoolDown(pair.Key) && (!bSkillInRange || skillRange == 0 || skillRange >= dis))){
                    m_tmp_cdskills.Add(pair.Key);

                float launchTime = 0;
                skillTimeDic.TryGetValue(pair.Key, out launchTime);
                if (launchTime < skillLaunchIntervalDelay)
                {
                    selSkillId = pair.Key;
                    selSkillLv = pair.Value;
                    skillLaunchIntervalDelay = launchTime;
                }
                }
            }else{
                if (owner.SkillCDCoolDown(pair.Key) && (!bSkillInRange || skillRange == 0 || skillRange >= dis))
                {
                    m_tmp_cdskills.Add(pair.Key);
                }
            }
        }

        // Other owners pick uniformly at random among cooled-down, in-range skills;
        // UnityEngine.Random.Range with int arguments excludes the upper bound.
        if (owner.entityType != (int)EntityType.TYPE_MONSTER && m_tmp_cdskills.Count > 0){
            int rdm = Random.Range(0, m_tmp_cdskills.Count);
            selSkillId = m_tmp_cdskills[rdm];
            selSkillLv = availableSkillDic[selSkillId];
            m_tmp_cdskills.Clear();
        }

        // When nothing was selected, fall back to the owner's default skill.
        if (selSkillId != -1)
        {
            SetCurSkill(selSkillId, selSkillLv);
        }
        else
        {
            SetToDefaultSkill();
        }
    }

    /// <summary>
    /// who sets the camp rule: enemy rejects the owner's camp, friend rejects other camps, and all
    /// only checks availability and visibility. A rejected target is purged through GiveUpTarget
    /// and null is returned.
    /// </summary>
    public EntityBase CheckTarget(EntityBase target, int who)
    {
        if (target != null)
        {
            if (who == (int)AICampJudge.enemy && target.camp == owner.camp)
            {
                GiveUpTarget(target);
                return null;
            }

            if (who == (int)AICampJudge.friend && target.camp != owner.camp)
            {
                GiveUpTarget(target);
                return null;
            }

            if(target.IsUnAvailable() || !target.IsVisible()){
                GiveUpTarget(target);
                return null;
            }
            return target;
        }

        return null;
    }

    /// <summary>
    /// Linear scan by straight-line distance from the owner. An empty list gives null, and equal
    /// distances keep the earlier entry.
    /// </summary>
    private EntityBase PickClosestTarget(List<EntityBase> list)
    {
        float shortestDistance = 0;
        Vector3 pos = owner.position;
        EntityBase target = null;
        for (int iEnemy = 0; iEnemy < list.Count; iEnemy++)
        {
            EntityBase enemy = list[iEnemy];
            if (null == target)
            {
                target = enemy;
                shortestDistance = Vector3.Distance(pos, enemy.position);
            }

            float enemyDistance = Vector3.Distance(pos, enemy.position);
            if (enemyDistance < shortestDistance)
            {
                target = enemy;
                shortestDistance = enemyDistance;
            }
        }
        return target;
    }

    /// <summary>
    /// Returns the first entity whose entityType equals type, scanning enemies before mates for
    /// AICampJudge.all. Returns null when none matches.
    /// </summary>
    public EntityBase PickTargetByType(int who, int type)
    {
        List<EntityBase> list;
        list = viewListEnemys;
        if (who == (int)AICampJudge.friend)
            list = viewListMates;
        else if (who == (int)AICampJudge.all)
        {
            list = new List<EntityBase>(viewListEnemys);
            list.AddRange(viewListMates);
        }
        return list.Find((EntityBase target) => { return target.entityType == type; });
    }

    private EntityBase PickRandomTarget(List<EntityBase> list)
    {
        var enumr = list.GetEnumerator();
        return enumr.Current;
    }

    /// <summary>
    /// Here type is a picking strategy, not an entity type: 1 prefers the closest entity, 0 and 3
    /// prefer the top damage dealer, and any type picks the closest when there is no target. update
    /// forces a fresh pick even when the current target is valid.
    /// </summary>
    public EntityBase ChooseTarget(int who = (int)AICampJudge.enemy, int from = 1, int type = 0, bool update = false)
    {
        // check current target
        if (curTrg != null && !update)
        {
            // curTrg,若不能通过检测，则disable，继续判断
            CheckTarget(curTrg, who);
            // CheckTarget above clears curTrg if it failed, so a non-null value here is still
            // valid.
            if (curTrg != null)
            {
                return curTrg;
            }
        }

        List<EntityBase> list = viewListEnemys;

        if (who == (int)AICampJudge.friend)
            list = viewListMates;
        else if (who == (int)AICampJudge.all)
        {
            list = new List<EntityBase>(viewListEnemys);
            list.AddRange(viewListMates);
        }

        EntityBase newTrg = curTrg;
        // pick closest
        if (type == 1 || newTrg == null)
        {
            // Runs when type is 1 or there is no target. A closest entity that fails CheckTarget
            // is purged, which also clears closestTarget.
            closestTarget = PickClosestTarget(list);
            if (null != CheckTarget(closestTarget, who))
            {
                newTrg = closestTarget;
            }
        }

        // Runs after the closest pick and can override it. With type 0 and no current target, the
        // closest entity is picked first and then replaced by a valid mostDamageTarget. For type 1
        // with a closest entity found, this block is skipped.
        if (type == 0 || type == 3 || newTrg == null)
        {
            if (null != CheckTarget(mostDamageTarget, who))
            {
                newTrg = mostDamageTarget;
            }
        }

        // Assigned through the setter, so effect toggling and sharing apply to the new choice.
        curTrg = newTrg;
        return newTrg;
    }

    public void UpdateView(int angle   // 扫描视角
        , float radius // 最大扫描距离 
        , int type = (int)AIViewType.ViewAll   // 设置范围内的对象
        , float rate = 1.0f // 默认扫描半径
        )
    {
        closestTarget = null;
        // A zero radius falls back to the current skill range scaled by rate: range 8 with rate
        // 1.5 scans 12.
        if (radius == 0f)
        {
            radius = curSkillRange * rate;
        }
        List<EntityBase> dummy = null;
        // Only the list matching type is replaced. In the single-camp modes the other list keeps
        // its previous scan, and dummy takes the unwanted result.
        if (type == (int)AIViewType.ViewAll)
        {
            owner.GetObjsInView(angle, radius, out viewListMates, out viewListEnemys);
        }
        else if (type == (int)AIViewType.ViewMates)
        {
            owner.GetObjsInView(angle, radius, out viewListMates, out dummy);
        }
        else if (type == (int)AIViewType.ViewEnemys)
        {
            owner.GetObjsInView(angle, radius, out dummy, out viewListEnemys);
        }
    }

    public void Remember_Attacked(EntityBase attacker, int damage)
    {
        // Ignores null attackers, self-damage and unavailable attackers, so none of them enter
        // threadDic.
        if (attacker == null || attacker == owner || attacker.IsUnAvailable())
        {
            return;
        }

        float now = Time.time;
        lastHitedTime = now;
        lastHitFromPos = attacker.position;
        lastAttacker = attacker;
        lastEngageTime = now;

        if (threadDic.ContainsKey(attacker.gid))
            threadDic[attacker.gid] += damage;
        else
        {
            threadDic[attacker.gid] = damage;
        }

        // refresh most damage
        if (null == CheckTarget(mostDamageTarget, (int)AICampJudge.enemy))
        {
            // If the previous leader was invalid, the attacker takes over regardless of totals;
            // this is why the leader is recomputed below before it becomes the target.
            mostDamageTarget = attacker;
        }
        else
        {
            int damageSum = 0;
            threadDic.TryGetValue(mostDamageTarget.gid, out damageSum);
            // The attacker replaces the leader only with a strictly larger total. Example: X at
            // 100, Y at 60 then hit for 50 reaches 110, so Y takes over; a tie keeps X.
            if (threadDic[attacker.gid] > damageSum)
            {
                mostDamageTarget = attacker;
            }
        }

        // if empty, choose it, try
        if (curTrg == null)
        {
            PickMostDamageTarget();
            curTrg = mostDamageTarget;
        }
    }

    /// <summary>
    /// The first entry seeds the maximum and only strictly larger totals replace it, so ties go to
    /// whichever gid is enumerated first. A targetId of 0 means none found, and an empty table sets
    /// mostDamageTarget to null.
    /// </summary>
    public void PickMostDamageTarget()
    {
        int max = 0;
        int targetId = 0;
        foreach (KeyValuePair<int, int> item in threadDic)
        {
            if (targetId == 0)
            {
                targetId = item.Key;
                max = item.Value;
            }
            else if (item.Value > max)
            {
                targetId = item.Key;
                max = item.Value;
            }
        }
        if (targetId > 0)
            mostDamageTarget = EntityManager.Instance.GetEntity(targetId);
        else
            mostDamageTarget = null;
    }

    /// <summary>
    /// 可用技能放在可用列表中，由BT中的行为选择使用。
    /// </summary>
    public void AddAvailibleSkill(int id, int lv)
    {
        // Dictionary.Add throws ArgumentException if the id is already listed.
        availableSkillDic.Add(id, lv);
    }

    /// <summary>
    /// 清空可用技能
    /// </summary>
    public void ClearAvailibleSkill()
    {
        // Launch times are cleared with the skills, so a refilled list starts with every skill
        // counted as never launched.
        availableSkillDic.Clear();
        skillTimeDic.Clear();
    }

    public void SaveHpPercent()
    {
        float t = Time.time;
        // Saves at most once per more than 5 seconds: after a save at 10, a call at 15 is skipped
        // and a call at 15.1 saves.
        if (t - lastSaveHpPercenTime > 5f)
        {
            lastSaveHpPercenTime = t;
            lastHpPercent = owner.GetHPPercent();
        }
    }

    /// <summary>
    /// index counts positions in availableSkillDic's enumeration. With includeShootingSkill false,
    /// the default skill is skipped and later skills shift down by one. An out-of-range index gives
    /// false with both outs zero.
    /// </summary>
    public bool GetSkillByIndex(int index, out int skillId, out int skillLv, bool includeShootingSkill = true)
    {
        int iSkill = 0;
        foreach (KeyValuePair<int, int> skillPair in availableSkillDic)
        {
            if (!includeShootingSkill && defaultSkillId == skillPair.Key){
                continue;
            }

            if (iSkill == index)
            {
                skillId = skillPair.Key;
                skillLv = skillPair.Value;
                return true;
            }
            iSkill++;
        }
        skillId = 0;
        skillLv = 0;
        return false;
    }
}
