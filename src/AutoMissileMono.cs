/*
 * Fires a periodic effect at the nearest fitting unit while the owning State reports IsAidoing.
 * Skill objects register through AddSource, and the one with the highest curParms supplies count,
 * interval, damage and rate from its AutoMissile. A buff icon is created on the first registration
 * and added to the State. Every interval, Update finds a target and loads the shared
 * AutoMissileUnit, then launches a missile or applies the hit at once. RemoveSource picks the
 * highest remaining source, or deletes the buff and this component when none remain.
 */
using UnityEngine;
using System.Linq;

public class AutoMissileMono : MonoBehaviour {
    private int count;//次数
    private float interval;//间隔
    private float damage;//伤害
    private float rate;//返还几率 
    private GameObject skillBuff;//角色身上的buff
    private GameObject speller;//英雄
    private SpellTarget spellTarget;//选取目标的算法类
    private SkillInfo skillInfo;
    /// <summary>
    /// Holds each registered source once. AddSource skips duplicates, and RemoveSource rebuilds the
    /// array without the removed source or any destroyed entries.
    /// </summary>
    public GameObject[] skillSource = new GameObject[0];//所有技能作为此buff的来源，为了叠加等级
    //用于在运算中进行效果释放
	private float runTime;//运算时间
    private State state;
    private AutoMissile attackDefense;
    private GameObject curSource;
    /// <summary>
    /// Level of the current source. RemoveSource sets it to -1 so that any remaining source, even
    /// one at level 0, wins the comparison.
    /// </summary>
    private int curParms;

    void Update() {
        // Does nothing while the unit is not in the IsAidoing state or no source is selected.
        if (!state.IsAidoing || !curSource)
            return;
        if (Time.time > runTime + interval) {
            // The timer resets before the target search, so a search that finds nothing still
            // waits a full interval. For example, with an interval of 2 and a shot at 10.0, the
            // next attempt comes after 12.0.
            runTime = Time.time;
            GameObject target = UnitRange.SearchClosestFitUnit(speller.transform, spellTarget);
            if (!target)
                return;
            // One AutoMissileUnit on the state group is reused for every shot, and BaseData
            // overwrites its fields each time.
            AutoMissileUnit takeMono = state.stateGroup.GetComponent<AutoMissileUnit>();
            if (!takeMono)
                takeMono = state.stateGroup.AddComponent<AutoMissileUnit>();
            takeMono.BaseData(curSource, target, count, damage, rate);
            // A SpellMissile on the source means a missile is spawned. It starts from the skill's
            // spellTarget state when sm.isTarget is set, or from the speller's state otherwise.
            // Without a SpellMissile, the effect is applied immediately.
            SpellMissile spellmm = curSource.GetComponent<SpellMissile>();
            if (spellmm) {
                if (spellmm.sm.isTarget)
                    skillInfo.missile = spellmm.MissileUnit(skillInfo.spellTarget.GetComponent<State>());
                else
                    skillInfo.missile = spellmm.MissileUnit(speller.GetComponent<State>());
                skillInfo.missile.AddComponent<MissileFly>();
                Missile missile = skillInfo.missile.GetComponent<Missile>();
                // The state group object and the "OrderBallMissle" name are handed to the missile;
                // that name matches the method on AutoMissileUnit.
                missile.SpellUnitMissile(skillInfo.owner, target, state.stateGroup.gameObject, "OrderBallMissle");  
            }
            else
                takeMono.OrderBallEffect();
        }
    }
    /// <summary>
    /// Reads SkillInfo from the source's parent and State from this object's parent. It creates the
    /// buff only when none exists, so changing source keeps the first buff and the source its
    /// BuffInfo was given. It then copies the new source's values.
    /// </summary>
    void ResetCurSourceData(GameObject source,AutoMissile mono) {
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        spellTarget = source.GetComponent<SpellTarget>();
        state = transform.parent.GetComponent<State>();
        speller = skillInfo.owner;
        if (!skillBuff) {
            skillBuff = Instantiate(Resources.Load("BuffMagic/autoMissile_icon"), transform.position, transform.rotation) as GameObject;
            skillBuff.transform.parent = transform;
            BuffInfo buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(state.gameObject, source);
            SkillMagic magic = skillBuff.GetComponent<SkillMagic>();
            if (magic)
                magic.AddTargetMagic(state.gameObject);
            state.AddUnitBuff(skillBuff);
        }
        interval = mono.Interval;
        count = mono.Count;
        damage = mono.Damage;
        rate = mono.Rate;
    }
    public void AddSource(GameObject source,AutoMissile mono) {
        // A source replaces the current one only if none is set or its level is strictly higher;
        // the winning source's level is stored in curParms for later comparisons.
        if (!curSource || mono.curParms > curParms) {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource,mono);
        }
        // A known source stops here after any level check. A new one is appended by copying
        // through a list, so [A,B] plus C gives [A,B,C].
        foreach (GameObject skill in skillSource) {
            if (skill && skill == source)
                return;
        }
        var myList = new System.Collections.Generic.List<GameObject>();
        myList = skillSource.ToList();
        myList.Add(source);
        skillSource = new GameObject[myList.Count];
        myList.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source) {
        var myList = new System.Collections.Generic.List<GameObject>();
        // After the current source is cleared, the scan below takes the first remaining source
        // with the strictly highest level. Example: removing A(2) with B(1) and C(3) left goes -1,
        // then B, then C. Removing a non-current source changes the choice only if a strictly
        // higher one exists. Each listed source must carry an AutoMissile.
        if (source == curSource) {
            curSource = null;
            curParms = -1;
        }       
        AutoMissile useMono;
        foreach (GameObject skill in skillSource) {
            if (skill && skill != source) {
                myList.Add(skill);
                useMono = skill.GetComponent<AutoMissile>();
                if (useMono.curParms > curParms) {
                    curSource = skill;
                    curParms = useMono.curParms;
                }
            }
        }
        // Survivors rebuild the array and reapply the chosen source's data. Otherwise the buff is
        // deleted from the State and this component destroys itself.
        if (myList.Count > 0) {
            skillSource = new GameObject[myList.Count];
            myList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<AutoMissile>());
        }
        else {
            state.DeleteSelectBuff(skillBuff);
            Destroy(this);
        }
    }
}
