/*
 * Defines a cast ability that marks units inside a sphere so that their atkSpellEvent trigger
 * damages them. ProhibitAttack picks the level's numbers, places a sphere at the spell point and
 * attaches ProhibitAttackUnits. That component's FitUnitsEffect gives each unit found a
 * ProhibitAttackUnit holding damage, rate and source. The unit hooks the spell event, and when the
 * event fires it deals flat damage plus a share of the unit's total HP. Its icon buff carries a
 * ProhibitAttackBuff whose removal callback unhooks and destroys that tracker.
 */
using UnityEngine;

public class ProhibitAttack : MonoBehaviour 
{
    /// <summary>
    /// fileName and desIndex select the name and description text; addKey picks which SkillAddition
    /// value extends the duration.
    /// </summary>
    public string fileName = "HeroActive";
    public int desIndex = 83;
    public int addKey = 3;
    public int maxParms = 4;
    
    /// <summary>
    /// Each table holds one entry per level, 0 to 4, so maxParms must not exceed 4.
    /// </summary>
    public int[] rangeList = {250, 275, 300, 325, 350};
    public int[] damageList = {25, 50, 75, 100, 125};
    public int[] rateList = {5, 5, 5, 5, 5};
    public int[] lastTimeList = {4, 5, 6, 7, 8};
    public int[] distanceList = {350, 350, 350, 350, 350};

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    /// <summary>
    /// These are positions in the four-slot description array. The four used must be distinct and
    /// below 4, or the assignments throw.
    /// </summary>
    public int rangeKey = 0;
    public int damageKey = 1;
    public int rateKey = 2;
    public int lastTimeKey = 3;
    public int distanceKey = 0;

    private int range;
    private int damage;
    private int rate;
    private int lastTime;
    private int distance;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        // Reloads the level values first, since SkillInfo.parms or a subjoined level may have
        // changed since the last call.
        AssignSpeSkillParms();

        float curLastTime = lastTime;
        SkillAddition skillAddition = GetComponent<SkillAddition>();
        if (skillAddition){
            // Only the duration grows from additions: level 0's lastTime 4 plus an addition of 1
            // gives 5. Damage and rate stay as they are.
            curLastTime += skillAddition.AddData(unit.GetComponent<State>(), addKey);
        }

        // The sphere is centred on the chosen spell point with radius range, filtered by this
        // ability's SpellTarget.
        GameObject initiativePos = UnitRange.FitUnitSphereFrame(unit,
                                                                skillInfo.spellPoint,
                                                                range,
                                                                GetComponent<SpellTarget>());
        // The returned object carries this cast's data. ProhibitAttackUnits applies it when
        // FitUnitsEffect runs, and destroys the object in FitUnitsOver.
        ProhibitAttackUnits attackUnits = initiativePos.AddComponent<ProhibitAttackUnits>();
        attackUnits.BaseData(gameObject, damage, rate, curLastTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();

        // Copies the targeting types so SkillInfo holds the same rules that SpellTarget gives the
        // sphere.
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;

        AssignSpeSkillParms();
    }

    private void SubjoinParms(int level)
    {
        // Once set, isSubjoin makes every later AssignSpeSkillParms use this level instead of
        // SkillInfo.parms.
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
           
            skillInfo.scriptName = GetType().Name;
        }
        // Loads the icon named after the class only when none is set and that resource exists.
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
        
        // Clamped from above only: parms 7 becomes 4, giving range 350, damage 125, rate 5,
        // lastTime 8 and distance 350.
        if (curParms > maxParms){
            curParms = maxParms;
        }
        range = rangeList[curParms];
        damage = damageList[curParms];
        rate = rateList[curParms];
        lastTime = lastTimeList[curParms];
        distance = distanceList[curParms];

        SpellParms spellParms;
        spellParms = GetComponent<SpellParms>();
        // Writes distance and range into this level's SpellParms entry, which UploadSpeSkillIniDes
        // then copies to SkillInfo.currParms.
        spellParms.levelParms[curParms].distance = distance;
        spellParms.levelParms[curParms].range = range;
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();

        string[] changeKeyValue = new string [4];
        changeKeyValue[rangeKey] = range.ToString();
        changeKeyValue[damageKey] = damage.ToString();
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

        // Appends rather than replaces, so each call adds another description. The diamond prefix
        // marks abilities that have a SkillOracle component.
        skillInfo.skillActiveDes = skillInfo.skillActiveDes 
                                + oracle 
                                + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>() ,changeKeyValue, fileName, desIndex.ToString());
    }
}

public class ProhibitAttackBuff : MonoBehaviour
{
    void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        // Registers a removal callback whose name pairs with RemoveProhibitMoveTrigger below.
        buffInfo.AddRemoveTargetEvent("RemoveProhibitMove");
    }

    private void RemoveProhibitMoveTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        // The tracker sits on the target's TriggerCtrl object, where ProhibitAttackUnits adds it;
        // if it's gone, nothing happens.
        ProhibitAttackUnit attackUnit = state.triggerCtrl.GetComponent<ProhibitAttackUnit>();
        if (attackUnit){
            attackUnit.RemoveEffect();
        }
    }
}

public class ProhibitAttackUnit : MonoBehaviour
{
    private float damage;
    private float rate;
    private GameObject speller;
    private UnitSpace.DamageType damageType;
    private GameObject skillBuff = null;

    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Hooks atkSpellEvent; the string pairs with ProhibitAttackTrigger, and RemoveEffect
        // unregisters it.
        triggerCtrl.AddEventString(ref triggerCtrl.atkSpellEvent, "ProhibitAttack");
    }

    private void ProhibitAttackTrigger()
    {
        State state = transform.parent.GetComponent<State>();

        // Deals damage plus rate times total HP, with speller as the source. With damage 25, rate
        // 0.05 and HP 800 + 200, the unit takes 75.
        state.DamageTargetUnEvent(speller, damage + rate*(state.HPBase + state.HPMagic), damageType);
        Skill.EffectUnit(state.gameObject, "prohibitAttack", 1.5f, "chest");
    }

    public void DelayTime(GameObject source, float data, float rateData, float lastTime)
    {
        SkillInfo sourceSkillInfo = source.transform.parent.GetComponent<SkillInfo>();
        SpellTarget sourceSpellTarget = source.GetComponent<SpellTarget>();

        damageType = sourceSpellTarget.damageType;
        speller = sourceSkillInfo.owner;
        damage = data;
        // Converts the percent to a fraction, so 5 gives 0.05. Every call overwrites speller,
        // damage and rate, so the latest cast's values apply.
        rate = rateData*0.01f;

        BuffInfo buffInfo;
        // The icon buff is created once per tracker, with its debuff, delete and purge flags set
        // before it is added; later casts only retime it.
        if (!skillBuff) {
            skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/prohibitAttack_icon"),
                                                transform.position,
                                                Quaternion.identity);
            skillBuff.transform.parent = transform;
            skillBuff.AddComponent<ProhibitAttackBuff>();
            buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(sourceSkillInfo.owner, source);
            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic){
                skillMagic.AddTargetMagic(transform.parent.gameObject);
            }
            State state = transform.parent.GetComponent<State>();
            buffInfo.isDeBuff = true;
            buffInfo.isDelete = true;
            buffInfo.isPurge = true;
            state.AddUnitBuff(skillBuff);
        } else {
            buffInfo = skillBuff.GetComponent<BuffInfo>();
        }
        // Every cast, new or repeated, extends the buff by lastTime.
        buffInfo.DelayBuffTiming(transform.parent.gameObject, lastTime);
    }

    public void RemoveEffect()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Unhooks before destroying, so the event no longer names a handler on a component that is
        // gone.
        triggerCtrl.RemoveEventString(ref triggerCtrl.atkSpellEvent, "ProhibitAttack");
        Destroy(this);
    }
}

public class ProhibitAttackUnits : MonoBehaviour
{
    private float damage;
    private float rate;
    private float delayTime;
    private GameObject curSource;

    public void FitUnitsEffect()
    {
        State state;
        ProhibitAttackUnit attackUnit;
        ColliderSphereFrame colSphere = GetComponent<ColliderSphereFrame>();
        // Each live unit in the sphere gets one tracker, reused if already present, so overlapping
        // casts refresh values rather than stacking trackers.
        foreach (var fitUnit in colSphere.FitUnits) { 
            if (!fitUnit){
                continue;
            }
            state = fitUnit.GetComponent<State>();
            attackUnit = state.triggerCtrl.GetComponent<ProhibitAttackUnit>();
            if (!attackUnit){
                attackUnit = state.triggerCtrl.gameObject.AddComponent<ProhibitAttackUnit>();
            }
            attackUnit.DelayTime(curSource, damage, rate, delayTime);
        }
    }

    private void FitUnitsOver()
    {
        // The whole sphere object goes once fitting is over, together with this component.
        Destroy(gameObject);
    }

    /// <summary>
    /// Only stores values; nothing is applied until FitUnitsEffect runs.
    /// </summary>
    public void BaseData(GameObject source, float data, float rateData, float delay)
    {
        curSource = source;
        damage = data;
        rate = rateData;
        delayTime = delay;
    }
}
