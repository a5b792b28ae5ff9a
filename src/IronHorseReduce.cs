/*
 * Applies a timed attack-speed and movement-speed slow to the unit whose State sits on this
 * object's parent. DelayTime creates the two buff objects on its first call. On every call it
 * writes the negated amounts into both buffs, restarts their timers and asks State to re-apply
 * them. Update counts the same duration down and removes this component once it runs out.
 */
using UnityEngine;
using UnitSpace;

public class IronHorseReduce : MonoBehaviour
{
    private float atkSpd;
    private float movSpd;
    private float reduceTime;

    private GameObject atkSpdBuff;
    private GameObject movSpdBuff;

    public void DelayTime(float atkSpdData, float movSpdData, float reduce)
    {
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        reduceTime = reduce;

        State state = transform.parent.GetComponent<State>();
        // Repeated hits reuse the existing buffs instead of stacking new ones. Only atkSpdBuff is
        // tested, because both buffs are always created together in this branch.
        if (!atkSpdBuff)
        {
            atkSpdBuff = (GameObject)GameObject.Instantiate(Resources.Load("BuffMagic/ironHorse_atkSpd"));
            state.AddUnitBuff(atkSpdBuff);

            movSpdBuff = (GameObject)GameObject.Instantiate(Resources.Load("BuffMagic/ironHorse_movSpd2"));
            SkillMagic magic = movSpdBuff.GetComponent<SkillMagic>();
            if (magic)
            {
                magic.AddTargetMagic(state.gameObject);
            }
            state.AddUnitBuff(movSpdBuff);
        }

        BuffInfo buffInfo = atkSpdBuff.GetComponent<BuffInfo>();
        // Amounts arrive positive and are negated here, so atkSpdData 20 becomes data -20.
        buffInfo.data = -atkSpd;
        buffInfo.DelayBuffTiming(transform.parent.gameObject, reduceTime);
        state.ResetBuffEffect(buffInfo);

        buffInfo = movSpdBuff.GetComponent<BuffInfo>();
        buffInfo.data = -movSpd;
        buffInfo.DelayBuffTiming(transform.parent.gameObject, reduceTime);
        state.ResetBuffEffect(buffInfo);
    }

    // Update is called once per frame
    void Update()
    {
        reduceTime -= Time.deltaTime;
        if (reduceTime < 0f)
        {
            Destroy(this);
        }
    }
}
