/*
 * Lives on a unit's trigger object. On each arriving attack missile, it cancels that hit and fires
 * a copy back at the sender, together with a small splash sphere whose ReboundUnit cuts damage per
 * hit. BaseData sets the charges and rate and creates the buff icon once. Running out of charges
 * deletes the buff, and RemoveRebound unregisters and destroys this component.
 */
using UnityEngine;

public class ReboundMono : MonoBehaviour
{
    int count;
    float rate;
    float delayTime;
    State state;
    GameObject skillBuff;
    bool[] unitType;
    bool[] relaType;
    void Start()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        tc.AddEventString(ref tc.atkMissileArrive, "Rebound");
    }

    void ReboundTrigger()
    {
        this.count--;
        Missile arriveMissile = state.triggerCtrl.arriveMissile.GetComponent< Missile>();

        //Repeated default damage
        float damageValue = arriveMissile.damValue;
        arriveMissile.damValue = 0;

        GameObject speller = arriveMissile.speller;

        // The copy starts at this unit's damage point, muted and with misRate 0, and is aimed at
        // the original speller.
        GameObject newMissile = (GameObject)Instantiate(state.triggerCtrl.arriveMissile, state.damagePoint.position, state.transform.rotation);
        Missile nm = newMissile.GetComponent<Missile>();
        nm.isMute = true;
        nm.misRate = 0;
        nm.damValue = damageValue;
        nm.AttackUnitMissile(state.gameObject, speller, arriveMissile.damageType, arriveMissile.damageState);

        // A 50-unit sphere is parented to the copy so it travels with it. Its ReboundUnit gets the
        // fraction of damage lost per hit.
        GameObject unitsRange = UnitRange.FitUnitSphereHit(state.gameObject,(newMissile).transform.position,50.0f,this.unitType,this.relaType);
        unitsRange.transform.parent = newMissile.transform;
        ReboundUnit ru = unitsRange.AddComponent<ReboundUnit>();
        ru.Rate = rate;

        // Charges drop by one per rebound, so with 5 charges the buff is deleted on the fifth
        // missile.
        if (this.count == 0)
        {
            state.DeleteSelectBuff(this.skillBuff);
        }
    }

    public void BaseData(GameObject source, int countData, int rateData, float timeData)
    {
        this.count = countData;
        // Percent to fraction: 20 becomes 0.2.
        this.rate = rateData * 0.01f;
        this.delayTime = timeData;

        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        this.unitType = skillInfo.unitType;
        this.relaType = skillInfo.relaType;
        this.state = transform.parent.GetComponent<State>(); 
        BuffInfo bi;
        // The buff is built only once per component. Later calls just reset the count and rate and
        // push the buff's timing by delayTime.
        if (!this.skillBuff)
        {
            this.skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/rebound_icon"));
            this.skillBuff.transform.parent = transform;
            skillBuff.AddComponent<ReboundBuff>();
            
            bi = skillBuff.GetComponent<BuffInfo>();
            bi.BaseData(state.gameObject, source);

            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            bi.isDelete = true;
            state.AddUnitBuff(this.skillBuff);
        }
        else
        {
            bi = skillBuff.GetComponent<BuffInfo>();
        }
        bi.DelayBuffTiming(state.gameObject, delayTime);
    }

    public void RemoveRebound()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        tc.RemoveEventString(ref tc.atkMissileArrive, "Rebound");
        Destroy(this);
    }
}
