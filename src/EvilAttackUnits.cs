/*
 * Applies the curse to every unit a sphere collider catches. Each unit is barred from attacking
 * for noAtk seconds and gets an EvilAttackUnit, or has its existing one refreshed. The effect then
 * plays at the sphere's centre. FitUnitsOver destroys the collider object, and BaseData must have
 * supplied the values first.
 */
using UnityEngine;

public class EvilAttackUnits : MonoBehaviour {
	GameObject source;
	float noAtk;
	float delay;
	float data;

    void FitUnitsEffect() {
        State fitState;
        ColliderSphereFrame collider = GetComponent<ColliderSphereFrame>();
        foreach (GameObject temp in collider.FitUnits) {
            if (!temp)
                continue;

            UnitBuff.NoAtkUnit(temp, noAtk);
            fitState = temp.GetComponent<State>();
            // An existing curse is reused, so overlapping casts refresh one curse instead of
            // stacking two.
            EvilAttackUnit evilUnit = fitState.triggerCtrl.GetComponent<EvilAttackUnit>();
            if (!evilUnit) {
                evilUnit = (fitState.triggerCtrl.gameObject).AddComponent<EvilAttackUnit>();
            }
            evilUnit.BaseData(source, delay, data);
        }
        Skill.EffectOnPoint(transform.position, "voiceShock");
    }
	
	void FitUnitsOver() {
		Destroy(gameObject);
	}
	
	public void BaseData(GameObject skill, float noAtkTime, float delayTime, float damage) {
		source = skill;
		noAtk = noAtkTime;
		delay = delayTime;
		data = damage;
	}
}
