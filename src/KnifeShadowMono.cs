/*
 * Keeps the two knife-shadow buffs on one unit, whose State sits on this object's parent. BaseData
 * creates both buffs on the first cast. Later casts overwrite their values and ask State to
 * re-apply them. RemoveEffect is reached through KnifeShadowBuff; it deletes the bloor buff and
 * this component.
 */
using UnityEngine;
using UnitSpace;

public class KnifeShadowMono : MonoBehaviour
{
    private GameObject atkBuff;
    private GameObject bloorBuff;

    public void BaseData(GameObject source, float delayTime, float atk, float bloor)
    {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        State state = transform.parent.GetComponent<State>();
        BuffInfo buffInfo;
        // atkBuff serves as the set-up flag, and bloorBuff is always created in the same branch.
        if (!atkBuff)
        {
            bloorBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/knifeShadow_suckBlood"));
            bloorBuff.transform.parent = transform;
            buffInfo = bloorBuff.GetComponent<BuffInfo>();
            buffInfo.data = bloor;
            state.AddUnitBuff(bloorBuff);

            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/knifeShadow_atk"));
            atkBuff.transform.parent = transform;
            // KnifeShadowBuff links the removal of this buff back to RemoveEffect.
            atkBuff.AddComponent<KnifeShadowBuff>();

            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(skillInfo.owner, source);
            SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            buffInfo.data = atk;
            buffInfo.isDelete = true;
            state.AddUnitBuff(atkBuff);
        }
        else
        {
            buffInfo = bloorBuff.GetComponent<BuffInfo>();
            buffInfo.data = bloor;
            state.ResetBuffEffect(buffInfo);

            buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data = atk;
            state.ResetBuffEffect(buffInfo);
        }
        // In both branches buffInfo now holds the attack buff, so the duration and owner are
        // applied to that buff.
        buffInfo.DelayBuffTiming(skillInfo.owner, delayTime);
    }

    public void RemoveEffect()
    {
        State state = transform.parent.GetComponent<State>();
        // Only the bloor buff is deleted here, because this runs when the attack buff itself is
        // being removed.
        state.DeleteSelectBuff(bloorBuff);
        Destroy(this);
    }
}
