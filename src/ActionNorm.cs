/*
 * Every interval, this passive skill damages nearby units whose action state changed since the
 * previous pulse. ActionNorm turns the skill level into an interval, range and damage rate from
 * its lists. It then registers with an ActionNormMono on the owner's trigger controller. That
 * component keeps every registered skill in skillSource but runs only the highest-level one as
 * curSource. Each pulse first judges the units recorded on the previous pulse, then records a
 * fresh snapshot of units in range and marks each with an effect.
 */
using UnityEngine;
using UnitSpace;
using System.Linq;
using System.Collections.Generic;
public class ActionNorm : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
    public int desIndex = 18;
    public int addKey = 2;
    public int maxParms = 4;
    public int intervalKey;
    public float[] intervalList = { 8f, 8f, 8f, 8f, 8f };
    float interval;
    public int rangeKey = 1;
    public float[] rangeList = { 500f, 525f, 550f, 575f, 600f };
    float range;
    public int rateKey = 2;
    public int[] rateList = { 75, 150, 225, 300, 375 };
    int rate;
    /// <summary>
    /// AssignSpeSkillParms must run before AddSource, because AddSource reads curParms and the
    /// Interval, Range and Rate values it leaves behind.
    /// </summary>
    void AddSpecialPassivity(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
        State state = unit.GetComponent<State>();
        GameObject manager = state.triggerCtrl.gameObject;
        ActionNormMono mono = manager.GetComponent<ActionNormMono>();
        if (!mono)
        {
            mono = manager.AddComponent<ActionNormMono>();
        }
        mono.AddSource(gameObject, this);
    }
    /// <summary>
    /// Relies on the ActionNormMono added by AddSpecialPassivity; RemoveSource destroys it once its
    /// last source is gone.
    /// </summary>
    void RemoveSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        ActionNormMono mono = state.triggerCtrl.GetComponent<ActionNormMono>();
        mono.RemoveSource(gameObject);
    }
    void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    /// <summary>
    /// Caps a pinned level one below maxParms: with maxParms 4, a level of 7 becomes 3.
    /// </summary>
    void AssignSubjoinParms(int level)
    {
        if (level < maxParms)
        {
            subjoinParms = level;
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }
    /// <summary>
    /// The capped level indexes all three five-entry lists, so only 0 to 4 are valid and a negative
    /// level is not raised. Example: SkillInfo parms 6 is capped to 4, giving interval 8, range 600
    /// and rate 375.
    /// </summary>
    void AssignSpeSkillParms()
    {
        int oldParms = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        interval = intervalList[curParms];
        range = rangeList[curParms];
        rate = rateList[curParms];
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Re-registering after a level change lets this skill take over the shared component if
        // its new level is now the highest.
        if (skillInfo.owner && oldParms != curParms)
        {
            ActionNormMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<ActionNormMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }
    /// <summary>
    /// The keys pick the slot each value fills in the three-entry array, so they must be distinct
    /// and within 0 to 2.
    /// </summary>
    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        string[] parames = new string[3];
        parames[intervalKey] = interval.ToString();
        parames[rangeKey] = range.ToString();
        parames[rateKey] = rate.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes = skillInfo.skillPassiveDes + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parames, fileName, desIndex.ToString());
    }
    public float Interval
    {
        get
        {
            return interval;
        }
    }
    public float Range
    {
        get
        {
            return range;
        }
    }
    /// <summary>
    /// Adds the SkillAddition bonus for addKey, read from the owner's State, to the base rate. The
    /// shared component caches the result, so a changed bonus only takes effect when it reloads
    /// this source.
    /// </summary>
    public float Rate()
    {
        float data = rate;
        SkillAddition addKeyMono = GetComponent<SkillAddition>();
        if (addKeyMono)
        {
            SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
            data += addKeyMono.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        return data;
    }
}
public class ActionNormMono : MonoBehaviour
{
    /// <summary>
    /// Index i here matches index i of effectsName and of the arrays built by UnitActionState.
    /// </summary>
    string[] order = { "IsStop", "IsMove", "IsAttacking", "IsMoveAttack" };
    string[] effectsName = { "actionNorm_green", "actionNorm_blue", "actionNorm_red", "actionNorm_purple" };
    float interval;
    float range;
    float rate;
    float runTime;
    /// <summary>
    /// Flipped each pulse so the spinning effect alternates direction between pulses.
    /// </summary>
    bool isPlus;
    DamageType damageType;
    SkillType skillType;
    GameObject speller;
    bool[] unitType;
    bool[] relaType;
    State state;
    CoolDelay coolDelay;
    /// <summary>
    /// curSource's slot in the skill border UI, where the cooldown text is shown or cleared.
    /// </summary>
    int border;
    int curCount;
    bool haveBorder;
    bool onCD;
    string borderStr;
    SkillInfo skillInfo;
    private class UnitAction
    {
        public GameObject unit;
        public GameObject effect;
        public bool[] action;
    };
    /// <summary>
    /// Units recorded on the last pulse; the next pulse judges and then clears them.
    /// </summary>
    UnitAction[] unitsAction = new UnitAction[0];
    //技能集
    public GameObject[] skillSource = new GameObject[0];
    GameObject curSource;
    int curParms;
    /// <summary>
    /// Removes itself if no speller was set by the time it starts.
    /// </summary>
    void Start()
    {
        if (!speller)
        {
            Destroy(this);
        }
    }
    /// <summary>
    /// Nothing runs unless IsAidoing holds. While the named cooldown runs, only the border text is
    /// refreshed. Once it ends and interval seconds have passed since runTime, the old snapshot is
    /// judged and a new one is taken. The cooldown then restarts for interval seconds.
    /// </summary>
    void Update()
    {
        if (!state.IsAidoing)
        {
            return;
        }
        if (curSource)
        {
            /*尝试获取冷却器*/
            if (!coolDelay)
            {
                coolDelay = state.AssignCoolDelay("ActionNorm");
            }
            if (coolDelay.OnCoolDelay)
            {
                if(!onCD)
                {
                    onCD = true;
                }
                //冷却时间
                borderStr = coolDelay.CoolTimeUI;
                skillInfo.BorderUISet(border, borderStr);
            }
            else if (Time.time > runTime + interval)
            {
                runTime = Time.time;
                UnitActionEffect();
                AssignUnitAction();
                coolDelay.StartCoolDelay(interval);
            }
        }
    }
    /// <summary>
    /// A recorded unit is hit only if it still exists, passes the target filter and lies within
    /// range on the XZ plane, ignoring height. It takes rate damage once if any flag differs from
    /// its snapshot. A unit that was standing at the last pulse and is moving now is hit, while one
    /// with unchanged flags is spared.
    /// </summary>
    void UnitActionEffect()
    {
        State fitState;
        foreach (UnitAction unitAction in unitsAction)
        {
            if (unitAction.unit && UnitBuff.AllowTarget(speller, unitAction.unit, unitType, relaType)
                && Vector2.Distance(new Vector2(speller.transform.position.x, speller.transform.position.z), new Vector2(unitAction.unit.transform.position.x, unitAction.unit.transform.position.z)) < Data.YardToRange(range))
            {
                fitState = unitAction.unit.GetComponent<State>();
                bool[] state = UnitActionState(fitState);
                for (int index = 0; index < 4; ++index)
                {
                    if (unitAction.action[index] != state[index])
                    {
                        fitState.SkillDamage(speller, rate, damageType, skillType);
                        break;
                    }
                }
            }
        }
        // Clearing the snapshot means each recorded unit is judged at most once.
        unitsAction = new UnitAction[0];
    }
    /// <summary>
    /// The effect colour follows the first true flag in order, so a unit both moving and attacking
    /// gets the blue IsMove effect. A unit with no true flag gets no effect. Effects destroy
    /// themselves after interval seconds, roughly at the next pulse.
    /// </summary>
    void AssignUnitAction()
    {
        isPlus = !isPlus;
        GameObject[] units = Unit.GetRangeUnits(speller, range, unitType, relaType);
        unitsAction = new UnitAction[units.Length];
        for (int index = 0; index < units.Length; ++index)
        {
            unitsAction[index] = new UnitAction();
            unitsAction[index].unit = units[index];
            State fitState = units[index].GetComponent<State>();
            unitsAction[index].action = new bool[order.Length];
            unitsAction[index].action = UnitActionState(fitState);
            for (int iteration = 0; iteration < unitsAction[index].action.Length; ++iteration)
            {
                if (unitsAction[index].action[iteration] == true)
                {
                    unitsAction[index].effect = Skill.EffectUnit(unitsAction[index].unit, effectsName[iteration], "chest", false);
                    break;
                }
            }
            if (unitsAction[index].effect)
            {
                AutoDestroyTime effectTimer = unitsAction[index].effect.AddComponent<AutoDestroyTime>();
                Rotate rotEffect = unitsAction[index].effect.transform.Find("rotEffect").GetComponent<Rotate>();
                if (isPlus)
                {
                    // Multiplying by 1 keeps the prefab's axis; the else branch reverses it.
                    rotEffect.axis = rotEffect.axis * 1;
                }
                else
                {
                    rotEffect.axis = rotEffect.axis * -1;
                }
                effectTimer.deleteTime = interval;
            }
        }
    }
    bool[] UnitActionState(State fitState)
    {
        bool[] state = new bool[4];
        foreach (string action in order)
        {
            switch (action)
            {
                case "IsStop":
                    state[0] = fitState.IsStop;
                    break;
                case "IsMove":
                    state[1] = fitState.IsMove;
                    break;
                case "IsAttacking":
                    state[2] = fitState.IsAttacking;
                    break;
                case "IsMoveAttack":
                    state[3] = fitState.IsMoveAttack;
                    break;
            }
        }
        return state;
    }
    /// <summary>
    /// Reloads the target rules, damage kind, speller and level values from the source. state comes
    /// from this component's parent, so the component must sit under the unit's trigger controller.
    /// </summary>
    void ResetCurSourceData(GameObject source, ActionNorm mono)
    {
        state = transform.parent.GetComponent<State>();
        skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
        skillInfo.BorderUISet(border, borderStr);
        SpellTarget spellTarget = source.GetComponent<SpellTarget>();
        unitType = skillInfo.unitType;
        relaType = skillInfo.relaType;
        damageType = spellTarget.damageType;
        skillType = skillInfo.skillType;
        speller = skillInfo.owner;
        interval = mono.Interval;
        range = mono.Range;
        rate = mono.Rate();
    }
    /// <summary>
    /// A source becomes curSource when none is running or its level is strictly higher; equal
    /// levels keep the current one. The old source's border text is cleared first. The source joins
    /// skillSource only once, so a repeat call from AssignSpeSkillParms can only change which
    /// source is current.
    /// </summary>
    public void AddSource(GameObject source, ActionNorm mono)
    {
        if (!curSource || mono.curParms > curParms)
        {
            if (curSource)
            {
                skillInfo.BorderUISet(border, string.Empty);
            }
            skillInfo = source.transform.parent.GetComponent<SkillInfo>();
            border = skillInfo.BorderIndex(source);
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        foreach (GameObject source_ in skillSource)
        {
            if (source_ && source_ == source)
            {
                return;
            }
        }
        List<GameObject> source__ = new List<GameObject>();
        source__ = skillSource.ToList<GameObject>();
        source__.Add(source);
        skillSource = new GameObject[source__.Count];
        source__.CopyTo(skillSource);
    }
    /// <summary>
    /// Rebuilds skillSource without the removed and destroyed entries while searching for the
    /// highest remaining level; the first one found wins ties. If sources remain, the chosen one is
    /// reloaded. Otherwise the snapshot effects are marked for deletion, the cooldown ends and this
    /// component is destroyed.
    /// </summary>
    public void RemoveSource(GameObject source)
    {
        List<GameObject> source_ = new List<GameObject>();
        if (source == curSource)
        {
            skillInfo.BorderUISet(border, string.Empty);
            curSource = null;
            curParms = -1;
        }
        ActionNorm mono;
        foreach (GameObject iteration in skillSource)
        {
            if (iteration && iteration != source)
            {
                source_.Add(iteration);
                mono = iteration.GetComponent<ActionNorm>();
                // If the removed source was not curSource, curParms keeps its value and only a
                // strictly higher remaining level replaces it.
                if (mono.curParms > curParms)
                {
                    curSource = iteration;
                    curParms = mono.curParms;
                    skillInfo = iteration.transform.parent.GetComponent<SkillInfo>();
                    border = skillInfo.BorderIndex(iteration);
                }
            }
        }
        if (source_.Count > 0)
        {
            skillSource = new GameObject[source_.Count];
            source_.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<ActionNorm>());
        }
        else
        {
            foreach (UnitAction unitAction in unitsAction)
            {
                if (unitAction.effect)
                {
                    unitAction.effect.AddComponent<EffectDelete>();
                }
            }
            if (coolDelay)
            {
                coolDelay.OnCoolDelay = false;
            }
            Destroy(this);
        }
    }
}
