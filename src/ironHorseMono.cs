/*
 * Keeps the IronHorse state on the owner for a shared duration. The first DelayTime call creates
 * the aura and the attack and move-speed buffs. Every call reapplies NoAtkUnit, reconfigures the
 * aura's IronHorseUnit, sets both buff values, restarts their timers and reapplies them. Update
 * counts the duration down and, once it passes zero, destroys the aura and this component. It does
 * not touch the buffs, which were timed through DelayBuffTiming.
 */
using UnityEngine;

public class IronHorseMono : MonoBehaviour {

    private float data, range;
    private GameObject ironHorse, atkBuff, movSpdBuff,source;
    private SkillInfo skillInfo;
    /// <summary>
    /// Overwritten by each DelayTime call, which IronHorse makes right after AddComponent.
    /// </summary>
    private float delayTime = 8;

	public void DelayTime(float atk, float mov, float atkSpd,float movSpd,float reduce,float time)
    {
        delayTime = time;
        State state = transform.parent.GetComponent<State>();
        UnitBuff.NoAtkUnit(transform.parent.gameObject, delayTime);
        if (!ironHorse)
        {
            ironHorse = Instantiate(Resources.Load("BuffMagic/IronHorse")) as GameObject;
            ironHorse.transform.position = transform.position;
            ironHorse.transform.parent = transform;
            ColliderSphereHit colliderUnits = ironHorse.GetComponent<ColliderSphereHit>();
            // The aura follows the unit and hits enemy units within a radius of 125.
            colliderUnits.BaseData(state.gameObject, 125, new bool[] { true, false }, new bool[] { false, false, true, false, false });

            atkBuff = Instantiate(Resources.Load("BuffMagic/ironHorse_atk")) as GameObject;
            state.AddUnitBuff(atkBuff);
            movSpdBuff = Instantiate(Resources.Load("BuffMagic/ironHorse_movSpd")) as GameObject;
            SkillMagic magic = movSpdBuff.GetComponent<SkillMagic>();
            if (magic)
                magic.AddSpellerMagic(state.gameObject);
            state.AddUnitBuff(movSpdBuff);
        }
        IronHorseUnit unit = ironHorse.GetComponent<IronHorseUnit>();
        // Runs on every call, so a recast updates the existing aura's values instead of creating a
        // second aura.
        unit.InitIronHorse(atkSpd, movSpd, reduce);

        BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
        buffInfo.data = atk;
        buffInfo.DelayBuffTiming(transform.parent.gameObject, delayTime);
        state.ResetBuffEffect(buffInfo);

        buffInfo = movSpdBuff.GetComponent<BuffInfo>();
        buffInfo.data = mov;
        buffInfo.DelayBuffTiming(transform.parent.gameObject, delayTime);
        state.ResetBuffEffect(buffInfo);
    }

    void Update()
    {
        delayTime -= Time.deltaTime;
        if (delayTime < 0)
        {
            Destroy(ironHorse);
            Destroy(this);
        }
    }
}
