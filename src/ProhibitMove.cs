/*
 * Defines an ability that marks units around the caster so that moving costs them HP. ProhibitMove
 * picks the level values and attaches ProhibitMoveUnits to a sphere centred on the caster.
 * FitUnitsEffect then gives each unit found a ProhibitMoveUnit on its stateGroup, which creates or
 * reuses an icon buff carrying ProhibitMoveBuff and extends its time. ProhibitMoveBuff checks the
 * target every frame. Every 0.2 seconds while the target moves, it adds a share of total HP to
 * pending damage, and it deals that damage once a second's worth has built up. Its removal
 * callback stops the effect and destroys the tracker.
 */
using UnityEngine;

public class ProhibitMove : MonoBehaviour 
{
    public string fileName = "HeroActive";
    public int desIndex = 82;
    /// <summary>
    /// addKey 2 picks which SkillAddition value extends the duration.
    /// </summary>
    public int addKey = 2;
    public int maxParms = 4;

    /// <summary>
    /// One entry per level, 0 to 4. rate is a percent of total HP charged per second of movement.
    /// </summary>
    public int[] rangeList = {350, 375, 400, 425, 450};
    public int[] rateList = {5, 5, 5, 5, 5};
    public int[] lastTimeList = {6, 7, 8, 9, 10};

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    /// <summary>
    /// These are positions in the three-slot description array; they must be distinct and below 3.
    /// </summary>
    public int rangeKey = 0;
    public int rateKey = 1;
    public int lastTimeKey = 2;

    private int range;
    private int rate;
    private int lastTime;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        // Reloads the level values first, as the level may have changed since the last call.
        AssignSpeSkillParms();
        //addition
        float curLastTime = lastTime;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition){
            curLastTime += skillAddition.AddData(unit.GetComponent<State>(), addKey);
        }

        // Unlike ProhibitAttack, the sphere is centred on the caster's own position, not on the
        // spell point.
        GameObject initiativePos = UnitRange.FitUnitSphereFrame(unit,
                                                                unit.transform.position,
                                                                range,
                                                                GetComponent<SpellTarget>());
        // ProhibitMoveUnits holds this cast's rate and duration until its FitUnitsEffect runs.
        ProhibitMoveUnits moveUnits = initiativePos.AddComponent<ProhibitMoveUnits>();
        moveUnits.BaseData(gameObject, rate, curLastTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = gameObject.GetComponent<SpellTarget>();

        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;

        AssignSpeSkillParms();
    }

    private void SubjoinParms(int level)
    {
        // Once set, later AssignSpeSkillParms calls use subjoinParms instead of SkillInfo.parms.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Claims the SkillInfo only if no active script holds it yet.
        if (!skillInfo.skillActive){
            skillInfo.skillActive = gameObject;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name)){
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul){
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    private void AssignSpeSkillParms()
    {
        if (isSubjoin){
            curParms = subjoinParms;
        }else{
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }

        // Clamped from above only: parms 9 becomes 4, giving range 450, rate 5 and lastTime 10. No
        // SpellParms entry is written here.
        if (curParms > maxParms){
            curParms = maxParms;
        }

        range = rangeList[curParms];
        rate = rateList[curParms];
        lastTime = lastTimeList[curParms];
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        string[] changeKeyValue = new string [3];
        changeKeyValue[rangeKey] = range.ToString();
        changeKeyValue[rateKey] = rate.ToString();
        changeKeyValue[lastTimeKey] = lastTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParmsData = GetComponent<SpellParms>();
        if (spellParmsData){
            skillInfo.currParms = spellParmsData.levelParms[curParms];
        }

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>()){
            oracle = "◆ ";
        }

        // Appends rather than replaces, so repeated calls add more text.
        skillInfo.skillActiveDes = skillInfo.skillActiveDes 
                                + oracle 
                                + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>() ,changeKeyValue, fileName, desIndex.ToString());
    }
}

public class ProhibitMoveBuff : MonoBehaviour
{
    private State state;
    private float rate;
    private float lastTime;
    /// <summary>
    /// runTime is the earliest time for the next tick; interval and damage accumulate between
    /// payouts.
    /// </summary>
    private float runTime;
    private float damage;
    private float interval;
    private GameObject speller = null;
    private UnitSpace.DamageType damageType;
    private UnitSpace.SkillType skillType;
    /// <summary>
    /// onMove records whether the effect is playing, so Play and Stop run only when movement
    /// changes.
    /// </summary>
    private bool onMove;
    private Effect effect;
    private GameObject typeName;

    void Start()
    {
        // DelayTime calls BaseData right after AddComponent, before Unity runs Start, so a real
        // buff has speller set. Without it, the component turns itself off and Update never runs.
        if (!speller){
            enabled = false;
            return;
        }

        BuffInfo buffInfo = GetComponent<BuffInfo>();
        state = buffInfo.target.GetComponent<State>();
        buffInfo.AddRemoveTargetEvent("RemoveProhibitMove");

        // The looping effect object is kept in typeName so the removal callback can stop and
        // detach it.
        typeName = Skill.EffectUnit(buffInfo.target, "prohibitMove", "chest", false);
        effect = typeName.GetComponent<Effect>();
    }

    void Update()
    {
        // Pending damage and interval survive a stop, so a partial second carries into the
        // target's next move.
        if (state.IsMove){
            // Ticks at most every 0.2 s. runTime starts at 0, so the first moving frame ticks at
            // once.
            if (Time.time > runTime){
                runTime = Time.time + 0.2f;
                interval += 0.2f;
                // Each tick adds rate times total HP times 0.2. With rate 0.05 and HP 1000 that is
                // 10 per tick, paid out as about 50 once interval reaches 1.
                damage += (state.HPBase + state.HPMagic)*rate*0.2f;
                if (interval >= 1){
                    state.SkillDamage(speller, damage, damageType, skillType);
                    Skill.EffectUnit(state.gameObject, "prohibitMove", 1.5f, "chest");
                    interval = 0;
                    damage = 0;
                }

                // The effect starts on the first tick of a move, which is not always the first
                // moving frame.
                if (!onMove){
                    onMove = true;
                    effect.Play();
                }
            }
        }else{
            if (onMove){
                onMove = false;
                effect.Stop();
            }
        }
    }

    public void BaseData(GameObject unit, float rateData, UnitSpace.DamageType damageData, UnitSpace.SkillType skillData)
    {
        speller = unit;
        // Percent to fraction: 5 becomes 0.05.
        rate = rateData*0.01f;
        damageType = damageData;
        skillType = skillData;
    }

    private void RemoveProhibitMoveTrigger()
    {
        // effect stays null when Start returned early, hence the check. The effect object is
        // detached and given EffectDelete, so it is not removed along with the buff.
        if (effect){
            effect.Stop();
            typeName.transform.parent = null;
            typeName.AddComponent<EffectDelete>();
        }       

        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        ProhibitMoveUnit moveUnit = state.triggerCtrl.GetComponent<ProhibitMoveUnit>();
        if (moveUnit){
            Destroy(moveUnit);
        }
    }
}

public class ProhibitMoveUnit : MonoBehaviour
{
    private GameObject skillBuff= null;
    
    public void DelayTime(GameObject source, float rate, float lastTime)
    {
        // source is the ability object: its parent's SkillInfo supplies the owner and skill type,
        // and its SpellTarget supplies the damage type.
        SkillInfo sourceSkillInfo = source.transform.parent.GetComponent<SkillInfo>();
        SpellTarget sourceSpellTarget = source.GetComponent<SpellTarget>();
        // The unit's State sits on the parent of the object this tracker is on.
        State state = transform.parent.GetComponent<State>();
        BuffInfo buffInfo;
        ProhibitMoveBuff moveBuff;

        // The first cast creates the icon buff with ProhibitMoveBuff and the debuff, delete and
        // purge flags; later casts reuse both.
        if (!skillBuff) {
            skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/prohibitMove_icon"));
            skillBuff.transform.parent = transform;
            moveBuff = skillBuff.AddComponent<ProhibitMoveBuff>();
            moveBuff.BaseData(sourceSkillInfo.owner,
                              rate,
                              sourceSpellTarget.damageType,
                              sourceSkillInfo.skillType);
            buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(sourceSkillInfo.owner, source);
            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic){
                skillMagic.AddTargetMagic(state.gameObject);
            }
            buffInfo.isDeBuff = true;
            buffInfo.isDelete = true;
            buffInfo.isPurge = true;
            state.AddUnitBuff(skillBuff);
        } else {
            buffInfo = skillBuff.GetComponent<BuffInfo>();
            moveBuff = skillBuff.GetComponent<ProhibitMoveBuff>();
        }
        // Runs for new and reused buffs alike, so the latest caster, rate and types replace the
        // old ones. On a new buff it repeats the call made above.
        moveBuff.BaseData(sourceSkillInfo.owner, 
                          rate,
                          sourceSpellTarget.damageType,
                          sourceSkillInfo.skillType);
        // Each cast extends the buff by lastTime.
        buffInfo.DelayBuffTiming(transform.parent.gameObject, lastTime);           
    }
}

public class ProhibitMoveUnits : MonoBehaviour
{
    private float rate;
    private float delayTime;
    private GameObject curSource;

    public void FitUnitsEffect()
    {
        State state;
        ProhibitMoveUnit moveUnit;
        ColliderSphereFrame colSphere = GetComponent<ColliderSphereFrame>();
        foreach (var fitUnit in colSphere.FitUnits) { 
            if (!fitUnit){
                continue;
            }
            state = fitUnit.GetComponent<State>();
            // Trackers here sit on the unit's stateGroup object, not on triggerCtrl as in
            // ProhibitAttack.
            moveUnit = state.stateGroup.GetComponent<ProhibitMoveUnit>();
            if (!moveUnit){
                moveUnit = state.stateGroup.AddComponent<ProhibitMoveUnit>();
            }
            moveUnit.DelayTime(curSource, rate, delayTime);
        }
    }

    private void FitUnitsOver()
    {
        // Removes the whole sphere object once fitting is over.
        Destroy(gameObject);
    }

    public void BaseData(GameObject source, float rateData, float delay)
    {
        curSource = source;
        rate = rateData;
        delayTime = delay;
    }
}
