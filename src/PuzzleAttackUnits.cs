/*
 * Applies the area hit. For each unit collected by the sibling ColliderSphereFrame, it deals skill
 * damage from the mirror and slows attack and move speed for lastTime seconds.
 */
using UnityEngine;

public class PuzzleAttackUnits : MonoBehaviour
{
    public float range;
    public float lastTime;
    public float data;
    public float atkSpd;
    public float movSpd;
    public bool[] unitType;
    public bool[] relaType;
    UnitSpace.DamageType damageType;
    UnitSpace.SkillType skillType;
    GameObject speller;
    void FitUnitsEffect()
    {
        ColliderSphereFrame sf = GetComponent<ColliderSphereFrame>();
        foreach (GameObject target in sf.FitUnits)
        {
            // Units destroyed since collection are skipped.
            if (!target)
                continue;
            target.GetComponent<State>().SkillDamage(speller, this.data, damageType, skillType);
            UnitBuff.RetardUnit(target, this.atkSpd, this.movSpd, this.lastTime);
        }
    }

    public void BaseData(GameObject unit, float delayData, float dataData, float atkSpdData, float movSpdData, UnitSpace.DamageType dType, UnitSpace.SkillType sType)
    {
        this.speller = unit;
        // lastTime receives the delay value from PuzzleAttack, so the slow lasts delayTime seconds
        // (5 by default).
        this.lastTime = delayData;
        this.data = dataData;
        this.atkSpd = atkSpdData;
        this.movSpd = movSpdData;
        this.skillType = sType;
        this.damageType = dType;
    }
}
