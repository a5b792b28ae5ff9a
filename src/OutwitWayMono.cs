/*
 * Moves attack and attack speed from targets to the caster, and keeps the totals in balance as
 * targets are recast, switch caster or leave. The caster's OutwitWayMono.BaseData hands each
 * target to an OutwitWayUnit. That unit puts negative attack and speed buffs on the target and
 * reports how much attack the caster should gain. The caster then adds that sum, plus atkSpd for
 * each target, to its own two buffs. When a target moves to another caster or its effect ends, the
 * unit calls RemoveOutwit on the previous caster with the counts it recorded, so each caster's
 * buff data matches the targets it still holds.
 */
using UnityEngine;

public class OutwitWayMono : MonoBehaviour
{
    /// <summary>
    /// Icon buff on the caster: created on the first cast, then only retimed.
    /// </summary>
    private GameObject skillBuff = null;
    /// <summary>
    /// The attack and speed buffs are created together in BaseData, so RemoveOutwit and BaseData's
    /// else branch expect both to exist or neither.
    /// </summary>
    private GameObject atkBuff = null;
    private GameObject atkSpdBuff = null;

    void Start()
    {

    }

    void Update()
    {

    }

    public void RemoveOutwit(float atk, float atkSpd)
    {
        // Nothing has been credited to this caster if its buffs don't exist, so there is nothing
        // to take back.
        if (!atkBuff || !atkSpdBuff)
            return;
        BuffInfo buffInfo;
        var state = transform.parent.GetComponent<State>();
        buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
        // Subtracts one target's recorded share and reapplies it. For example, speed data 30 from
        // three targets at 10 drops to 20 when one target leaves.
        buffInfo.data -= atkSpd;
        state.ResetBuffEffect(buffInfo);
        buffInfo = atkBuff.GetComponent<BuffInfo>();
        buffInfo.data -= atk;
        state.ResetBuffEffect(buffInfo);
        // Only the attack buff has its TimeValue zeroed once its data reaches zero or below; the
        // speed buff keeps whatever remains.
        if (buffInfo.data <= 0) {
            atkBuff.GetComponent<BuffInfo>().TimeValue = 0;
        }
    }

    /// <summary>
    /// Adds what the current targets report on every cast to the totals; targets already held by
    /// this caster report only their change, so earlier targets keep their share.
    /// </summary>
    public void BaseData(GameObject source, GameObject[] fitUnits, float atk, float atkSpd, float delay)
    {
        float allAtk = 0;
        int allNum = 0;
        
        foreach (var fitUnit in fitUnits){
            if (!fitUnit)
                continue;
            // allNum counts only live entries, so the speed gain is atkSpd times that count. Three
            // entries with one destroyed and atkSpd 10 add 20.
            ++allNum;
            State state = fitUnit.GetComponent<State>();
            // The per-target tracker sits on the target's TriggerCtrl object. It is added on first
            // contact and reused afterwards, which is how a target remembers its caster across
            // casts.
            OutwitWayUnit outwitUnit = state.triggerCtrl.GetComponent<OutwitWayUnit>();
            if (!outwitUnit){
                outwitUnit = state.triggerCtrl.gameObject.AddComponent<OutwitWayUnit>();          
            }
            // transform.parent.gameObject is this caster's unit; the tracker compares it with the
            // caster it recorded last time.
            allAtk += outwitUnit.OutwitUnitData(source, transform.parent.gameObject, state, atk, atkSpd, delay);
        }

        State parentState = transform.parent.GetComponent<State>();
        BuffInfo buffInfo;

        // On the first cast both buffs start from this cast's sums. Later casts add to the
        // existing data, because targets return only their attack change and a recast target's
        // speed share was taken back just before.
        if (!atkBuff) {
            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/outwitSpeller_atk"));
            atkBuff.transform.parent = transform;
            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data = allAtk;
            parentState.AddUnitBuff(atkBuff);

            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/outwitSpeller_atkSpd"));
            atkSpdBuff.transform.parent = transform;
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = atkSpd * allNum;
            parentState.AddUnitBuff(atkSpdBuff);
        } else {
            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data += allAtk;
            parentState.ResetBuffEffect(buffInfo);
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data += atkSpd * allNum;
            parentState.ResetBuffEffect(buffInfo);
        }

        if (!skillBuff) {
            skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/outwitWay_icon"));
            skillBuff.transform.parent = transform;
            buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(transform.parent.gameObject, source);
            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic){
                skillMagic.AddTargetMagic(parentState.gameObject);
            }
            parentState.AddUnitBuff(skillBuff);
        }
        // Every cast, first or repeated, retimes the icon buff by delay.
        skillBuff.GetComponent<BuffInfo>().DelayBuffTiming(transform.parent.gameObject, delay);
    }
}

public class OutwitWayUnit : MonoBehaviour
{
    /// <summary>
    /// atkCount and atkSpdCount record exactly what this target last credited to speller, so that
    /// amount can be subtracted when the target changes caster or ends.
    /// </summary>
    private float atkCount = 0;
    private float atkSpdCount = 0;
    private GameObject speller = null;
    private OutwitWayMono outwitWayMono;
    private GameObject atkBuff = null;
    private GameObject atkSpdBuff = null;
    
    void Start()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        // Hooks the death event. The string pairs with OutwitWayTrigger below, and RemoveEffect
        // unregisters it.
        triggerCtrl.AddEventString(ref triggerCtrl.deathEvent, "OutwitWay");
    }

    /// <summary>
    /// Removes only the target's attack buff; the caster's credit is not returned in this method.
    /// </summary>
    private void OutwitWayTrigger()
    {
        State state = transform.parent.GetComponent<State>();
        state.DeleteSelectBuff(atkBuff);
    }

    public float OutwitUnitData(GameObject source, GameObject unit, State state, float atkData, float atkSpdData, float delayData)
    {
        float oldAtkCount = 0;
        // A different caster takes over: the previous caster loses this target's full share.
        // oldAtkCount stays 0, so the new caster receives the full atkCount.
        if (speller && speller != unit ){
            State outwitState = speller.GetComponent<State>();
            OutwitWayMono outwitWay = outwitState.triggerCtrl.GetComponent<OutwitWayMono>();
            outwitWay.RemoveOutwit(atkCount, atkSpdCount);
        } else if (speller) {
            // Same caster again: its old speed share is taken back and only the attack change is
            // returned.
            oldAtkCount = atkCount;
            speller.GetComponent<State>().triggerCtrl.GetComponent<OutwitWayMono>().RemoveOutwit(0, atkSpdCount);
        }

        BuffInfo buffInfo;
        // Both target buffs are created on first contact. Later casts overwrite their data rather
        // than adding to it, so repeated casts on one target don't deepen its penalty.
        if (!atkBuff){
            atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/outwitTarget_atkSpd"));
            atkSpdBuff.transform.parent = transform;
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = -atkSpdData;
            state.AddUnitBuff(atkSpdBuff);

            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/outwitTarget_atk"));
            atkBuff.transform.parent = transform;
            atkBuff.AddComponent<OutwitWayBuff>();
            SkillMagic skillMagic = atkSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic){
                skillMagic.AddSpellerMagic(state.gameObject);
            }
            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, source);
            buffInfo.data = -atkData;
            state.AddUnitBuff(atkBuff);
        } else {
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = -atkSpdData;
            state.ResetBuffEffect(buffInfo);
            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data = -atkData;
            state.ResetBuffEffect(buffInfo);
        }
        // Recorded after the removals above, so the next cast compares against this caster.
        speller = unit;
        // buffInfo here is always the attack buff's, so only that buff's timing is extended.
        buffInfo.DelayBuffTiming(state.gameObject, delayData);
        // The credit is atkData percent of the target's atkBase, rounded up: atkBase 83 and
        // atkData 20 give 16.6, so 17. The speed share is the raw atkSpdData.
        atkCount = Mathf.CeilToInt(state.atkBase*atkData*0.01f);
        atkSpdCount = atkSpdData;

        // Returns what the caster gains on this cast; its total from this target equals atkCount
        // later passed to RemoveOutwit.
        return atkCount - oldAtkCount;
    }

    /// <summary>
    /// Undoes everything this tracker holds: the death hook, the target's speed buff and the
    /// caster's full credit, and then the component itself, so a later cast starts fresh.
    /// </summary>
    public void RemoveEffect()
    {
        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.RemoveEventString(ref triggerCtrl.deathEvent, "OutwitWay");
        State state = transform.parent.GetComponent<State>();
        // Only the speed buff is deleted here; this method leaves the attack buff alone.
        state.DeleteSelectBuff(atkSpdBuff);
        State outwitState = speller.GetComponent<State>();
        OutwitWayMono outwitWay = outwitState.triggerCtrl.GetComponent<OutwitWayMono>();
        outwitWay.RemoveOutwit(atkCount, atkSpdCount);
        Destroy(this);
    }

}
