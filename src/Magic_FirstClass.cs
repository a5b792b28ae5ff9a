/*
 * Components that attach passive skill, career and summon effects to game units, mostly reading
 * the unit's State from the parent transform. Most of them register a name on a TriggerCtrl or
 * Missile event list in Start and define a method with that name plus "Trigger", which holds the
 * effect; the Missile variants act on behalf of the missile's speller. StuneMono keeps every skill
 * object that grants the stun and applies the data of the one with the highest curParms,
 * refreshing its cooldown text each frame. SummonUnit counts a summon's remaining life down in
 * State and kills the unit when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//　——————————————————————————————————————

public class StuneMono : MonoBehaviour // 眩晕<——　被击目标添加眩晕效果
{

    /// <summary>
    /// Proc chance compared against Random.Range(0, 99), whose int form excludes 99 and so yields
    /// 0..98; a rate of 25 passes on 0..24, 25 of 99 outcomes.
    /// </summary>
    int rate;
    /// <summary>
    /// Extra damage, re-read from stune.Vaul() on every successful IsCanDone; zero or less means
    /// the hit only stuns.
    /// </summary>
    float vaul;
    float delayTime;
    float interval;
    float runTime;

    public float Vaul { get { return vaul; } }
    public float Delay { get { return delayTime; } }

    /// <summary>
    /// Stune component of the current source; it supplies vaul and the data copied in
    /// ResetCurSourceData.
    /// </summary>
    Stune stune;

    /// <summary>
    /// Set in ResetCurSourceData, not in Start, whose local of the same name shadows it; Update
    /// needs it once a source exists.
    /// </summary>
    State state;
    UnitSpace.DamageType damType;
    GameObject speller;
    /// <summary>
    /// Replaced by the current source's SpellTarget arrays; array assignment shares those arrays
    /// rather than copying them.
    /// </summary>
    bool[] unitType = new bool[2];
    bool[] relaType = new bool[5];

    /// <summary>
    /// Fetched lazily in Update from state.AssignCoolDelay("Stune").
    /// </summary>
    CoolDelay coolDelay;
    /// <summary>
    /// Icon slot from SkillInfo.BorderIndex; ResetCurSourceData skips the icon update when it is
    /// -1.
    /// </summary>
    int border;
    int curCount;
    bool haveBorder;
    /// <summary>
    /// Mirrors coolDelay.OnCoolDelay once per frame in Update, and IsCanDone reads this flag rather
    /// than the cooldown itself.
    /// </summary>
    bool onCD = false;
    string borderStr;
    SkillInfo skillInfo;

    /// <summary>
    /// Every distinct source added, current or not, so RemoveSource can fall back to the next best
    /// one.
    /// </summary>
    GameObject[] skillSource = new GameObject[0];
    GameObject curSource;
    /// <summary>
    /// Priority of the current source; RemoveSource sets it to -1 so any remaining source with
    /// curParms of 0 or more wins the rescan.
    /// </summary>
    int curParms;

    public UnitSpace.DamageType DamType { get { return damType; } }

    //////////////////////////////////////// Run

    void Start()
    {
        // Registers on the parent's TriggerCtrl so StuneTrigger runs when an attack ends.
        State state = transform.parent.GetComponent<State>();
        state.triggerCtrl.AddEventString(ref state.triggerCtrl.atkEndEvent, "Stune");
    }

    void Update()
    {

        // Nothing runs until AddSource has set curSource, state and skillInfo.
        if (curSource)
        {
            if (!coolDelay)
            {
                coolDelay = state.AssignCoolDelay("Stune");
            }

            if (coolDelay.OnCoolDelay)
            {
                if (!onCD)
                {
                    onCD = true;
                }
                // While cooling down, the remaining-time text is pushed to the skill icon every
                // frame.
                borderStr = coolDelay.CoolTimeUI;
                skillInfo.BorderUISet(border, borderStr);
            }
            else if (onCD)
            {
                // Runs once when the cooldown ends, blanking the icon text.
                onCD = false;
                borderStr = string.Empty;
                skillInfo.BorderUISet(border, borderStr);
            }
        }
    }

    //////////////////////////////////////// Logic

    void StuneTrigger()	// 事件触发
    {
		
        // attacked is the unit the finished attack hit.
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        if (IsCanDone(triggerCtrl.attacked))
        {
            // The stun is applied before the damage check, so a vaul of zero or less still stuns.
            UnitBuff.StuneUnit(speller, triggerCtrl.attacked, delayTime);
            if (vaul <= 0)
                return;
            triggerCtrl.attacked.GetComponent<State>().DamageTarget(speller, vaul, damType);
        }
    }

    //////////////////////////////////////// Methods

    // 冷却倍率
    public void CoolDelay(float data)
    {
        coolDelay.StartCoolDelay(data);
    }

    /// <summary>
    /// Checks cooldown, then the random roll, then the target relation; success starts the cooldown
    /// and refreshes vaul, so a true result commits the proc.
    /// </summary>
    public bool IsCanDone(GameObject target)
    {

        if (!onCD &&		//　冷却期间
			UnityEngine.Random.Range(0, 99) < rate &&		// 发动几率
			UnitBuff.AllowTarget(speller, target, unitType, relaType)) // 对目标关系要求
        {
            CoolDelay(interval);
            vaul = stune.Vaul();
            return true;
        }
        return false;
    }


    // 重设当前状态的技能数据
    void ResetCurSourceData(GameObject source, Stune mono)
    {

        // State and skillInfo are re-read because the current source may have changed.
        state = transform.parent.GetComponent<State>();

        // Reads from curSource, not the source argument; both callers pass curSource.
        skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
        if (border != -1)
            skillInfo.BorderUISet(border, borderStr);

        // 设置可攻击的目标
        SpellTarget spell = source.GetComponent<SpellTarget>();
        unitType = spell.unitType;
        relaType = spell.relaType;
        damType = spell.damageType;
		
        // The damage source is the owner of the skill, not this unit's component.
        speller = skillInfo.owner;
		
        rate = mono.Rate;
        delayTime = mono.StuneTime;
        interval = mono.Interval;
    }

    //////////////////////////////////////// Data

    // 添加技能来源
    public void AddSource(GameObject source, Stune mono)
    {
        // A new source replaces the current one only when there is none or its curParms is
        // strictly higher; with current 2, a new 2 is kept aside and a new 3 takes over.
        if ((curSource == null) || mono.curParms > curParms)
        {
            // The old source's icon text is cleared before skillInfo is switched to the new
            // source.
            if (curSource)
                skillInfo.BorderUISet(border, string.Empty);


            skillInfo = source.transform.parent.GetComponent<SkillInfo>();
			
            // 技能图标索引
            border = skillInfo.BorderIndex(source);
			
            stune = mono;
            curSource = source;
            curParms = mono.curParms;

            ResetCurSourceData(curSource, mono);
        }
		
        // A source already in the list is not added twice; the switch above has already happened
        // by then.
        foreach (var skill in skillSource)
        {
            if (skill && skill == source)
            {
                return;	// 已经拥有的技能
            }
        }
		
        // The array is rebuilt one entry longer through a list.
        List<GameObject> skillList = new List<GameObject>();
        skillList = skillSource.ToList();
        skillList.Add(source);
        skillSource = new GameObject[skillList.Count];
        skillList.CopyTo(skillSource);
    }


    // 移除技能来源
    public void RemoveSource(GameObject source)
    {

        List<GameObject> skillList = new List<GameObject>();
        // Dropping the current source resets the priority so the scan below picks a new current
        // one.
        if (source == curSource)
        {  
            curSource = null;
            curParms = -1;
        }
        // Keeps sources that are not null and not the removed one, choosing the highest curParms;
        // with a strict comparison the first of equal entries wins, and with remaining 1, 3 and 3
        // the first 3 becomes current.
        foreach (var skill in skillSource)
        {
            if (skill && skill != source)
            {
                skillList.Add(skill);
                Stune mono = skill.GetComponent<Stune>();
                if (mono.curParms > curParms)
                {
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }

        //　是否全掉
        if (skillList.Count > 0)
        {

            // 重置
            skillSource = new GameObject[skillList.Count];
            // Remaining sources exist, so the icon slot, Stune data and targets are reloaded from
            // the new current source.
            skillList.CopyTo(skillSource);
            skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
            border = skillInfo.BorderIndex(curSource);
            stune = curSource.GetComponent<Stune>();
            ResetCurSourceData(curSource, stune);

        }
        else
        {
			
            // No source is left: the attack-end subscription, the cooldown flag and this component
            // are all removed.
            TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
            triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "Stune");
            if (coolDelay)
            {
                coolDelay.OnCoolDelay = false;
            }
            Destroy(this);
        }
    }
}

//　——————————————————————————————————————
// 职业‘顾问’
public class CareerAdviser : MonoBehaviour
{
    ///////////////////////// Run  <<<

    void Start()
    {
        State state = transform.parent.GetComponent<State>();

        //Unit Halo
        GameObject haloObj = (GameObject)MonoBehaviour.Instantiate(Resources.Load("BuffMagic/adviserHalo"));
        // The halo object is parented under the unit's halo group and centred on it.
        haloObj.transform.parent = state.haloGroup;
        haloObj.transform.localPosition = Vector3.zero;
        BuffHalo haloThis = haloObj.GetComponent<BuffHalo>();
        // The last argument is built from this type's name, giving "CareerAdviserHalo", the class
        // below.
        haloThis.BaseData(state.gameObject, null, 450.0f, new float[1], GetType().Name + "Halo");
    }
}

public class CareerAdviserHalo : MonoBehaviour
{
    ///////////////////////// Run

    void Start()
    {
        State state = transform.parent.GetComponent<State>();

        // 增益对象不对镜像生命生效
        if (!transform.parent.GetComponent<MirrorImage>())
        {
            // Normal units subscribe to damage events; mirror images unsubscribe and drop the
            // component.
            state.triggerCtrl.AddEventString(ref state.triggerCtrl.damagedEvent, "CareerAdviser");
        }
        else
        {
            state.triggerCtrl.RemoveEventString(ref state.triggerCtrl.damagedEvent, "CareerAdviser");
            Destroy(this);
        }
    }

    ///////////////////////// Logic

    void CareerAdviserTrigger()
    {
        // Holds "CareerAdviserHalo", compared against buff object names below.
        string careerAdviser = GetType().Name;
        GameObject Obj = transform.parent.gameObject;
        State state = Obj.GetComponent<State>();
        // Without a recorded damager there is no one to charge the shared damage to.
        if (!state.damager)
            return;
        // Sharing starts below a third of maximum HP; HP 30 of 80 base plus 20 magic gives 0.3,
        // which triggers.
        if (state.HP / (state.HPBase + state.HPMagic) < 0.33f)
        {
            foreach (var buff in state.buffList)
            {
				if(!buff || buff.name != careerAdviser)
					continue;
                BuffHaloUnit buffThis = buff.GetComponent<BuffHaloUnit>();
                int count = buffThis.HaloUnits.Length;
                // A halo list with fewer than two units leaves nobody to share with.
                if (count < 2)
                    return;
                // lastDamage 90 with 3 halo units gives 30: this unit's pending damage is zeroed,
                // it takes 30 from the damager, and each other unit takes 30 through
                // DamageTargetUnDead.
                float vaule = state.lastDamage / count;
                state.lastDamage = 0;
                state.DamageTargetUnEvent(state.damager, vaule, UnitSpace.DamageType.real);	// 即死判断之前完成

                foreach (UnitSpace.HaloUnits target in buffThis.HaloUnits)	// 计算元素的分摊
                {
                    if (target.target == Obj)
                        continue;
                    state = target.target.GetComponent<State>();
                    state.DamageTargetUnDead(vaule, UnitSpace.DamageType.real);
                }
                // Only the first matching halo buff is used.
                break;
            }
        }
    }
}

//　——————————————————————————————————————
// 职业‘副将’
public class CareerGeneral : MonoBehaviour
{
    /// <summary>
    /// Time of the last range scan; scans run about once a second.
    /// </summary>
    float runTime;
    /// <summary>
    /// Count the buffs currently reflect, used as the dataList index and as the base of the basis
    /// delta.
    /// </summary>
    int lastNum;

    State state;
    /// <summary>
    /// Caps the count, so each buff's dataList needs at least 8 entries, indices 0 to 7.
    /// </summary>
    int maxNum = 7;
    bool[] unitType = new bool[] { true, false, };
    bool[] relaType = new bool[] { false, false, true, false, false };
    /// <summary>
    /// One instance per entry of buffName, created in Start.
    /// </summary>
    GameObject[] buffs = new GameObject[4];
    string[] buffName = new string[] { "general_atk", "general_atkSpd", "general_def", "general_movSpd" };


    ///////////////////////// Run  <<<

    void Start()
    {
        // Run
        runTime = Time.time;

        // 状态
        state = transform.parent.GetComponent<State>();

        // Property
        for (int i = 0; i < 4; ++i)
        {
            // Only missing buffs are created, so existing ones are not duplicated.
            if (!buffs[i])
            {
                buffs[i] = (GameObject)MonoBehaviour.Instantiate(Resources.Load("BuffMagic/" + buffName[i]),
                    transform.position, Quaternion.identity);
                buffs[i].transform.parent = transform;
                BuffInfo buffThis = buffs[i].GetComponent<BuffInfo>();
                // Only buff-type entries go through AddUnitBuff; basis entries are applied through
                // AddUnitBaseProperty in RangeTargetCount.
                if (buffThis.skillEffect == UnitSpace.SkillEffect.buff)
                    state.AddUnitBuff(buffs[i]);
            }
        }

    }

    void Update()
    {
        if (state.IsSearch)
        {
            if (Time.time > runTime + 1.0f)
            {
                runTime = Time.time;
                int count = Unit.GetRangeUnitNumber(transform.parent, state.atkRange, unitType, relaType);
                if (count > maxNum)
                    count = maxNum;
                // Buffs are recomputed only when the clamped count changes.
                if (lastNum != count)
                    RangeTargetCount(count);
            }
        }
        else if (lastNum > 0)
        {
            // When the unit stops searching the buffs drop back to the zero-count values, once.
            RangeTargetCount(0);
        }
    }

    void RangeTargetCount(int count)
    {
        foreach (var buff in buffs)
        {
            BuffInfo buffThis = buff.GetComponent<BuffInfo>();
            switch (buffThis.skillEffect)
            {
			case UnitSpace.SkillEffect.buff:	// 增益
                // Buff-type data is absolute, replaced with the value for the new count.
                buffThis.data = buffThis.dataList[count];
                state.ResetBuffEffect(buffThis);
                break;
			case UnitSpace.SkillEffect.basis:	// 基础
                // Basis data is added, so only the difference is applied; going from 2 to 5 adds
                // dataList[5] minus dataList[2], and returning to 0 adds dataList[0] minus
                // dataList[5].
                buffThis.data = buffThis.dataList[count] - buffThis.dataList[lastNum];
                buffThis.AddUnitBaseProperty(state.gameObject);
                break;
            }
        }
        lastNum = count;	// 更新允许的数量
    }
}

//　——————————————————————————————————————
// 职业‘主意兵’
public class CareerIdeaMan : MonoBehaviour
{
    /// <summary>
    /// Limits the effect to one run between Update calls, which clear it.
    /// </summary>
    bool isTrigger;

    TriggerCtrl triggerCtrl;

    ///////////////////////// Run

    void Start()
    {
        triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.soulSkillDamage, "CareerIdeaMan");
    }

    ///////////////////////// Logic

    void CareerIdeaManTrigger()
    {
        if (isTrigger)
            return;
        isTrigger = true;
        // spelled is the target of the soul skill damage.
        State attackState = triggerCtrl.spelled.GetComponent<State>();
        // The debuff holder lives on the target's TriggerCtrl object and is added on first use.
        CareerIdeaManMono careerIdeaManMono = attackState.triggerCtrl.GetComponent<CareerIdeaManMono>();
        if (!careerIdeaManMono)
        {
            careerIdeaManMono = attackState.triggerCtrl.gameObject.AddComponent<CareerIdeaManMono>();
        }
        // Arguments are def 8, magic 15 and delay 5.
        careerIdeaManMono.BaseData(8.0f, 15.0f, 5.0f);
    }

    ///////////////////////// Logic

    void Update()
    {
        if (isTrigger)
            isTrigger = false;
    }

}

public class CareerIdeaManBuff : MonoBehaviour
{

    ///////////////////////// Run

    void Awake()
    {
        BuffInfo buffThis = GetComponent<BuffInfo>();
        // Registers RemoveCareerIdeaMan, handled by RemoveCareerIdeaManTrigger when the buff
        // leaves its target.
        buffThis.AddRemoveTargetEvent("RemoveCareerIdeaMan");
    }

    ///////////////////////// Logic

    void RemoveCareerIdeaManTrigger()
    {
        BuffInfo buffThis = GetComponent<BuffInfo>();
        State state = buffThis.target.GetComponent<State>();
        // The holder on the target is cleaned up only if it still exists.
        CareerIdeaManMono careerIdeaManMono = state.triggerCtrl.GetComponent<CareerIdeaManMono>();
        if (careerIdeaManMono)
        {
            careerIdeaManMono.RemoveEffect();
        }
    }

}

// 附属
public class CareerIdeaManMono : MonoBehaviour
{
    /// <summary>
    /// Whether this is set decides between first application and refresh in BaseData.
    /// </summary>
    GameObject defBuff;
    GameObject magicBuff;

    string fileName = "BuffMagic";
    string defName = "ideaMan_def";
    string magicDef = "ideaMan_magicDef";

    /// <summary>
    /// Both values are stored negated as reductions; the first call creates both buffs and the
    /// duration goes on the def buff only, and later calls rewrite the data and restart that timer.
    /// </summary>
    public void BaseData(float def, float magic, float delay)
    {
        State state = transform.parent.GetComponent<State>();

        BuffInfo buffThis;
        if (!defBuff)
        {
            magicBuff = (GameObject)MonoBehaviour.Instantiate(Resources.Load(fileName + "/" + magicDef));
            magicBuff.transform.parent = this.transform;

            buffThis = magicBuff.GetComponent<BuffInfo>();
            buffThis.data = -magic;
            state.AddUnitBuff(magicBuff);

            defBuff = (GameObject)MonoBehaviour.Instantiate(Resources.Load(fileName + "/" + defName));
            defBuff.transform.parent = this.transform;

            buffThis = defBuff.GetComponent<BuffInfo>();
            buffThis.data = -def;
            state.AddUnitBuff(defBuff);
            buffThis.DelayBuffTiming(state.gameObject, delay);	// 持续时间

            // The removal hook goes on the def buff only, so its removal clears the whole effect.
            defBuff.AddComponent<CareerIdeaManBuff>();
        }
        else   // 刷新技能
        {
            buffThis = magicBuff.GetComponent<BuffInfo>();
            buffThis.data = -magic;
            state.ResetBuffEffect(buffThis);

            buffThis = defBuff.GetComponent<BuffInfo>();
            buffThis.data = -def;
            state.ResetBuffEffect(buffThis);
            buffThis.DelayBuffTiming(state.gameObject, delay);
        }
    }

    public void RemoveEffect()
    {
        State state = transform.parent.GetComponent<State>();

        // Only the magic buff is deleted here; destroying this component lets a later proc create
        // a fresh pair.
        state.DeleteSelectBuff(magicBuff);

		Destroy(this);
    }
}



//　——————————————————————————————————————
// 职业‘奋勇’
public class CareerValiant : MonoBehaviour
{
    string block;
    /// <summary>
    /// Block threshold: the roll returns when above 25, so blocking is possible on 0..25, 26 of 99
    /// values.
    /// </summary>
    int data = 25;
    ///////////////////////// Run

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Melee blocks react to taken damage, ranged blocks to arriving missiles.
        triggerCtrl.AddEventString(ref triggerCtrl.atkedDamagEvent, "BlockingMelee");
        triggerCtrl.AddEventString(ref triggerCtrl.atkMissileArrive, "BlockingRemote");
    }

    ///////////////////////// Logic

    void BlockingMeleeTrigger()
    {
        if (UnityEngine.Random.Range(0, 99) > data)
            return;

        Transform victim = transform.parent;
        State state = victim.GetComponent<State>();
        // Both forward vectors are flattened to the ground plane and normalized; a dot below -0.75
        // means they face apart by more than about 138.6 degrees, a head-on hit.
        Vector3 forwardA = state.damager.transform.TransformDirection(Vector3.forward);
        forwardA.y = 0;
        forwardA.Normalize();
        Vector3 forwardB = victim.TransformDirection(Vector3.forward);
        forwardB.y = 0;
        forwardB.Normalize();
        float result = Vector3.Dot(forwardA, forwardB);
        if (result < -0.75)
        {
            // A frontal melee hit has its pending damage zeroed.
            state.lastDamage = 0;
            Skill.EffectUnit(victim.gameObject, "valiantBlock", "chest", false);
        }
    }

    void BlockingRemoteTrigger()
    {
        if (UnityEngine.Random.Range(0, 99) > data)
            return;

        Transform victim = transform.parent;
        State state = victim.GetComponent<State>();
        Vector3 forwardA = state.triggerCtrl.arriveMissile.transform.TransformDirection(Vector3.forward);
        forwardA.y = 0;
        forwardA.Normalize();
        Vector3 forwardB = victim.TransformDirection(Vector3.forward);
        forwardB.y = 0;
        forwardB.Normalize();
        float result = Vector3.Dot(forwardA, forwardB);
        if (result < -0.75)
        {
            // A frontal missile has its damage value zeroed before it applies.
            state.triggerCtrl.arriveMissile.GetComponent<Missile>().damValue = 0;
            Skill.EffectUnit(victim.gameObject, "valiantBlock", "chest", false);
        }
    }
}

//　——————————————————————————————————————
// 少校技能‘活跃头脑’
public class MajorActiveMind : MonoBehaviour
{
    ///////////////////////// Run

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.spellSkillEvent, "MajorActiveMind");
    }

    ///////////////////////// Logic

    void MajorActiveMindTrigger()
    {
        // 25 of the 99 roll outcomes pass.
        if (UnityEngine.Random.Range(0, 99) < 25)
        {
            State state = transform.parent.GetComponent<State>();
            // strategySum 10 restores 20 HP and 20 MP.
            state.AddHP(state.soulCore.strategySum * 2);
            state.AddMP(state.soulCore.strategySum * 2);
        }
    }
}
public class MajorAgility : MonoBehaviour
{
    ///////////////////////// Run

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "MajorAgility");
    }

    ///////////////////////// Logic

    void MajorAgilityTrigger()
    {
        if (UnityEngine.Random.Range(0, 99) < 25)
        {
            State state = transform.parent.GetComponent<State>();
            // Heals by the unit's agility sum on a 25 in 99 roll.
            state.AddHP(state.soulCore.agilitySum);
        }
    }
}
public class MajorAgilityMissile : MonoBehaviour
{

    void Start()
    {
        Missile missile = GetComponent<Missile>();
        missile.AddEventString(ref missile.atkEndEvent, "MajorAgility");
    }

    void MajorAgilityTrigger()
    {
        if (UnityEngine.Random.Range(0, 99) < 25)
        {
            Missile missile = GetComponent<Missile>();
            State state = missile.speller.GetComponent<State>();
            // The missile form heals the missile's speller.
            state.AddHP(state.soulCore.agilitySum);
        }
    }
}
public class MajorAnger : MonoBehaviour
{
    float runTime;
    string anger;
    /// <summary>
    /// False during the 8 second cooldown after a proc.
    /// </summary>
    bool ready = true;

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkBeginEvent, "MajorAnger");
    }

    void Update()
    {
        if (ready)
            return;
        // The cooldown counts from the proc time set in MajorAngerTrigger.
        if (Time.time > runTime + 8.0f)
        {
            runTime = Time.time;
            ready = true;
        }
    }

    void MajorAngerTrigger()
    {
        if (!ready)
            return;
        if (UnityEngine.Random.Range(0, 99) < 25)
        {
            runTime = Time.time;
            State state = transform.parent.GetComponent<State>();
            // The float Range is inclusive; angerSum 40 gives a value from 20 to 60.
            float vaule = UnityEngine.Random.Range(state.soulCore.angerSum * 0.5f, state.soulCore.angerSum * 1.5f);
            Skill.MAGIC_UNIT(transform.parent.gameObject, "majorAnger", vaule, 4.0f);
            ready = false;
        }
    }
}

public class MajorCommand : MonoBehaviour
{
    float runTime;
    /// <summary>
    /// Starts at 0, so a commandSum of 0 does not refresh the buff.
    /// </summary>
    float lastNum;

    State state;

    GameObject buff;
    string buffName = "majorCommand";

    void Start()
    {
        state = transform.parent.GetComponent<State>();

        // Mirror images get no buff and lose the component.
        if (!UnitBase.IsMirrorImage(state.gameObject))
        {
            buff = (GameObject)MonoBehaviour.Instantiate(Resources.Load("BuffMagic/" + buffName), transform.position, Quaternion.identity);
            buff.transform.parent = transform;
            state.AddUnitBuff(buff);
            runTime = Time.time;
        }
        else 
            Destroy(this);
    }

    void Update()
    {
        // runTime is not advanced here, so after the first second the comparison below runs every
        // frame.
        if(Time.time > runTime + 1.0f) {
            if(state.soulCore.commandSum != lastNum) {

                // recount
                lastNum = state.soulCore.commandSum;

                // 附加属性
                BuffInfo BuffThis = buff.GetComponent<BuffInfo>();
                // Buff data scales with the command sum.
                BuffThis.data = lastNum * Data.pHP2;
                state.ResetBuffEffect(BuffThis);
            }
        }
    }
}
public class MajorForce : MonoBehaviour
{
    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "MajorForce");
    }

    void MajorForceTrigger()
    {
        State state = transform.parent.GetComponent<State>();
        State stateChild = state.triggerCtrl.attacked.GetComponent<State>();
        // forceSum 40 deals 10 real damage to the unit just hit.
        stateChild.DamageTarget(state.gameObject, state.soulCore.forceSum * 0.25f, UnitSpace.DamageType.real);
    }
}
public class MajorForceMissile : MonoBehaviour
{

    void Start()
    {
        Missile missile = GetComponent<Missile>();
        missile.AddEventString(ref missile.atkEndEvent, "MajorForce");
    }

    void MajorForceTrigger()
    {
        Missile missile = GetComponent<Missile>();
        State state = missile.speller.GetComponent<State>();
        State stateChild = missile.target.GetComponent<State>();
        // The missile form deals the same damage to its target on the speller's behalf.
        stateChild.DamageTarget(missile.speller, state.soulCore.forceSum * 0.25f, UnitSpace.DamageType.real);
    }
}

public class MajorIntelligence : MonoBehaviour
{
    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.soulSkillDamage, "MajorIntelligence");
    }

    void MajorIntelligenceTrigger()
    {
        State state = transform.parent.GetComponent<State>();

        // 伤害提升
        State stateChild = state.triggerCtrl.spelled.GetComponent<State>();
        // The multiplier grows with the attacker's intellect lead; 100 against 60 gives 0.12, a
        // factor of 1.12, and a lead below zero shrinks the damage.
        float data = 0;
        // A target without a soul core is treated as having no intellect.
        if(!stateChild.soulCore) {
            data = (state.soulCore.intellectSum) * 0.003f;
        }
        else {
            data = (state.soulCore.intellectSum - stateChild.soulCore.intellectSum) * 0.003f;
        }
        stateChild.lastDamage *= (1 + data);
    }
}
public class MajorPolitics : MonoBehaviour
{
    float runTime;
    State state;

    void Start()
    {
        state = transform.parent.GetComponent<State>();
        if (!UnitBase.IsMirrorImage(state.gameObject))
        {
            runTime = Time.time;
        }
        else
            Destroy(this);
    }

    void Update()
    {
        // Healing needs the unit's search component for its range list.
        if (!state.search)
            return;
        if (Time.time > runTime + 1.0f)
        {
            runTime = Time.time;

            // 治疗
            State stateChild;
            foreach (var target in state.search.rangeUnits)
            {
                if (!target)
                    continue;
                // Only friendly units in range are healed, 0.3 per politics point each second.
                if (UnitBuff.RelationState(state, target) == UnitSpace.RelaType.friend)
                {
                    stateChild = target.GetComponent<State>();
                    stateChild.AddHP(state.soulCore.politicsSum * 0.3f);
                }
            }
        }
    }
}



//　——————————————————————————————————————
// 子体
public class MirrorImage : MonoBehaviour
{
    ///////////////////////// Run

    void Start()
    {
        // Mirror images get a buff purge and lose any audio listener.
        gameObject.AddComponent<Action_PurgeBuff>();
        State state = GetComponent<State>();
        AudioListener audioListener = GetComponent<AudioListener>();
        if (audioListener)
        {
            Destroy(audioListener);
        }
        // The copy cannot use spells, weapons, soul or items, and does not keep a corpse.
        state.IsNoSpell = state.IsNoWeapon = state.IsNoSoul = state.IsNoItem = true;
        state.IsOutcast = state.IsActive = true;
        state.isHoldCorpse = false;
        // Search and on-screen state are reset after the flags change.
        state.ResetSearch();
        state.onScreen.ResetOnScreen();
    }
}

//　——————————————————————————————————————
// 单位冻结恢复
public class ReActive : MonoBehaviour
{
    public GameObject unit;
    ///////////////////////// Run

    void Start()
    {
        // Reactivates the assigned unit when this component starts.
        unit.SetActive(true);
    }
}

//　——————————————————————————————————————
// 职业‘生气’
public class RestoreAnger : MonoBehaviour
{
    void Start()
    {
        State state = transform.parent.GetComponent<State>();
        state.triggerCtrl.AddEventString(ref state.triggerCtrl.atkEndEvent, "RestoreAnger");
    }

    void RestoreAngerTrigger()
    {
        State state = transform.parent.GetComponent<State>();
        State attacked = state.triggerCtrl.attacked.GetComponent<State>();
        // Anger is restored only when a melee attack hits a Person unit.
        if (attacked.unitType == UnitSpace.UnitType.Person)
        {
            state.AddAP(state.APRestore);
        }
    }
}
public class RestoreAngerMissile : MonoBehaviour
{

    void Start()
    {
        Missile missile = GetComponent<Missile>();
        missile.AddEventString(ref missile.atkEndEvent, "RestoreAnger");
    }

    void RestoreAngerTrigger()
    {
        Missile missile = GetComponent<Missile>();
        State state = missile.speller.GetComponent<State>();
        // The missile form restores anger with no unit type check.
        state.AddAP(state.APRestore);
    }
}


//　——————————————————————————————————————
// 召唤单位机制
public class SummonUnit : MonoBehaviour
{
    UnitSpace.SummonType summonType;
	/// <summary>
	/// Empty means no birth effect is spawned.
	/// </summary>
	string birthType = string.Empty;
	string deathType = "summonDeath";
    /// <summary>
    /// These flags are set by IsBirthEvent, IsDeathEvent and IsOverEvent and gate the SendMessage
    /// calls.
    /// </summary>
    bool isBirthEvent;
    bool isDeathEvent;
    bool isOverEvent;
    /// <summary>
    /// Receiver of the summon messages; when unset, this unit's own object gets them.
    /// </summary>
    GameObject message;
    public float delayTime;     // 寿命
    State state;

    ///////////////////////// Run

    void Start()
    {
        // The birth effect and message fire at start; a delayTime of 0 removes the component so no
        // countdown runs.
        BirthTrigger();
        if(delayTime == 0f)
            Destroy(this);
    }

    void FixedUpdate()
    {
        // A summonLast of 0 (a permanent summon) or less turns the countdown off.
        if(state.summonLast <= 0f)
            return;

        if (!state.IsDead)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step.
            state.summonLast -= Time.deltaTime;
            if (state.meshBloor)
            {
                // The bar shows life left; delayTime 20 with 5 left fills it to 0.25.
                state.meshBloor.FillAmountDL(state.summonLast / delayTime);
            }
            if (state.summonLast <= 0)
            {
                // Expiry kills the unit and sends the over message, not the death one; disabling
                // stops further ticks.
                Unit.KillUnit(state);
                OverTrigger();
                enabled = false;
            }
        }
        else
        {
            // A unit that died before expiry gets the death effect and message once.
            DeathTrigger();
            enabled = false;
        }
    }

    ///////////////////////// Logic

    void BirthTrigger()
    {
        if (birthType.Length != 0)
        {
            GameObject effect = Skill.EffectUnitPoint(gameObject, birthType, "chest");
            effect.AddComponent<EffectDelete>();
        }

        if (!isBirthEvent)
            return;

        if (message)
        {
            message.SendMessage("SummonBirth");
        }
        else
        {
            gameObject.SendMessage("SummonBirth");
        }
    }

    void DeathTrigger()
    {
        if (deathType.Length != 0)
        {
            GameObject effect = Skill.EffectUnitPoint(gameObject, deathType, "chest");
            effect.AddComponent<EffectDelete>();
        }

        if (!isDeathEvent)
            return;

        if (message)
        {
            message.SendMessage("SummonDeath");
        }
        else
        {
            gameObject.SendMessage("SummonDeath");
        }
    }

    /// <summary>
    /// Expiry reuses the death effect, followed by the over message.
    /// </summary>
    void OverTrigger()
    {
        if (deathType.Length != 0)
        {
            GameObject effect = Skill.EffectUnitPoint(gameObject, deathType, "chest");
            effect.AddComponent<EffectDelete>();
        }

        if (!isOverEvent)
            return;

        if (message)
        {
            message.SendMessage("SummonOver");
        }
        else
        {
            gameObject.SendMessage("SummonOver");
        }
    }

    ///////////////////////// Method

    public UnitSpace.SummonType SummonType
    {
        set { summonType = value; }
        get { return summonType; }
    }

    public float DelayTime
    {
        set
        {
            delayTime = value;

            // This is the only place state is assigned; total and remaining summon time are both
            // set to the new lifespan.
            state = GetComponent<State>();
            state.summonTime = delayTime;

            state.summonLast = delayTime;
        }
        get { return delayTime; }
    }

    public GameObject Message { set { message = value; } }
    public string BirthType  { set { birthType = value; } }
    public string DeathType  { set { deathType = value; } }

    public void IsBirthEvent() { isBirthEvent = true; }
    public void IsDeathEvent() { isDeathEvent = true; }
    public void IsOverEvent() { isOverEvent = true; }
}

//　——————————————————————————————————————
// 单位隐身Missile
public class UnitCloakingAtkMissile : MonoBehaviour
{
    // factors
	int overlay;
	float poison;
	float atkSpd;
	float movSpd;
	float delayTime;

    // system
	bool toDone;

    ///////////////////////// Run

    void Start()
    {
        Missile missile = GetComponent<Missile>();
        missile.AddEventString(ref missile.atkEndEvent, "UnitCloaking");
    }

    ///////////////////////// Logic

    void UnitCloakingTrigger()
    {
        Missile missile = GetComponent<Missile>();
        State state = missile.speller.GetComponent<State>();
		// The cloaking holder is looked up on the speller; without it the missile hit does nothing
		// extra.
		UnitCloakingMono mono = state.triggerCtrl.GetComponent<UnitCloakingMono>();
		if(!mono)
            return;
		mono.UnitCloakingAtkMissile(missile);
    }
}
public class UnitCloakingBuff : MonoBehaviour
{
    ///////////////////////// Run

	void Start() {
		BuffInfo buff = GetComponent<BuffInfo>();
		// Registers RemoveUnitCloaking, handled by RemoveUnitCloakingTrigger when the buff leaves
		// its target.
		buff.AddRemoveTargetEvent("RemoveUnitCloaking");
	}

    ///////////////////////// Logic

	void RemoveUnitCloakingTrigger() {
		BuffInfo buffTarget = GetComponent<BuffInfo>();
		State state = buffTarget.target.GetComponent<State>();
		UnitCloakingMono mono = state.triggerCtrl.GetComponent<UnitCloakingMono>();
		// Cloaking is ended only if the holder still exists on the target.
		if(mono) {
			mono.RemoveCloaking();
		}
	}
}
