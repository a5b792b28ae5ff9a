/*
 * Applies the two buffs of a SellBlood cast to the State on this object's parent. The first cast
 * instantiates the attack-speed and move-speed buff objects, parents them here and registers them
 * with that State; later casts only rewrite the buff data and reset the effect. Either way, both
 * buffs then have their timers extended by the cast's duration.
 */
using UnityEngine;
using UnitSpace;

public class SellBloodMono : MonoBehaviour {

    private float atkSpd = 0f;
    private float movSpd = 0f;
    private float timing = 0f;
    /// <summary>
    /// Kept across casts; if a buff object is null or destroyed, it is recreated on the next cast.
    /// </summary>
    private GameObject atkSpdBuff = null;
    private GameObject movSpdBuff = null;


    public void SellBoolrTiming(GameObject unit, SellBlood mono)
    {
        // Reads the values SellBlood cached at its last parameter refresh, plus the current
        // duration bonus.
        atkSpd = mono.AtkSpd;
        movSpd = mono.MovSpd;
        timing = mono.Timing;

        BuffInfo buffInfo;
        State state = transform.parent.GetComponent<State>();
        if (!atkSpdBuff)
        {
            atkSpdBuff = Instantiate(
                Resources.Load("BuffMagic/sellBlood_atkSpd"), transform.position, transform.rotation) as GameObject;
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, mono.gameObject);
            SkillMagic skillMagic = atkSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            // Marked purgeable and deletable, with the skill's attack-speed value as the buff
            // data.
            buffInfo.isPurge = true;
            buffInfo.isDelete = true;
            buffInfo.data = atkSpd;
            state.AddUnitBuff(atkSpdBuff);
            atkSpdBuff.transform.parent = transform;
        }
        else {
            buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = atkSpd;
            // An existing buff gets the new value and has its effect reapplied instead of being
            // duplicated.
            state.ResetBuffEffect(buffInfo);
        }
        // buffInfo refers to whichever attack-speed BuffInfo the branch above selected.
        buffInfo.DelayBuffTiming(unit, timing);

        if (!movSpdBuff)
        {
            movSpdBuff = Instantiate(
                Resources.Load("BuffMagic/sellBlood_movSpd"), transform.position, transform.rotation) as GameObject;
            buffInfo = movSpdBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(unit, mono.gameObject);
            SkillMagic skillMagic = movSpdBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            buffInfo.isPurge = true;
            buffInfo.isDelete = true;
            buffInfo.data = movSpd;
            state.AddUnitBuff(movSpdBuff);
            movSpdBuff.transform.parent = transform;
        }
        else
        {
            buffInfo = movSpdBuff.GetComponent<BuffInfo>();
            buffInfo.data = movSpd;
            state.ResetBuffEffect(buffInfo);
        }
        buffInfo.DelayBuffTiming(unit, timing);
    }
}
