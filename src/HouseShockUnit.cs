/*
 * Applies one HouseShock hit to every unit the sibling ColliderSphereFrame collected. Each takes
 * skill damage from the speller and gets RetardUnit for delay seconds. The object is then
 * destroyed so the hit happens once. BaseData must run before FitUnitsEffect.
 */
using UnityEngine;
using UnitSpace;

public class HouseShockUnit : MonoBehaviour {

    private float damage, atkSpd, movSpd, delay;
    private SkillType skillType;
    private DamageType damageType;
    private GameObject speller;

    public void BaseData(GameObject unit, float dData, float atkSpdData, float movSpdData, float delayData,
        SkillType sType, DamageType dType)
    {
        speller = unit;
        damage = dData;
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        delay = delayData;
        skillType = sType;
        damageType = dType;
    }

    void FitUnitsEffect()
    {
        ColliderSphereFrame colliderSphere = GetComponent<ColliderSphereFrame>();
        if (colliderSphere.FitUnits.Length > 0)
        {
            State unitState;
            foreach (GameObject obj in colliderSphere.FitUnits)
            {
                // Skips null or destroyed entries.
                if (!obj) continue;
                unitState = obj.GetComponent<State>();
                unitState.SkillDamage(speller, damage, damageType, skillType);
                UnitBuff.RetardUnit(obj, atkSpd, movSpd, delay);
            }
        }
        Destroy(this.gameObject);
    }
}
