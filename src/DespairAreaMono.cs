/*
 * Keeps the parent unit alive against friendly killing blows and makes nearby units attack it for
 * the buff's duration. BaseData attaches a timed icon buff to the parent. It also gives a timed
 * target buff to each unit found in range and orders the living ones to attack the parent. Start
 * registers the name DespairArea on the trigger controller's death-damage event list;
 * DespairAreaTrigger reads that controller's deadDamager. RemoveEffect unregisters the name, hands
 * the units stored by BaseData back to their normal attack AI, and removes this component.
 */
using UnityEngine;

public class DespairAreaMono : MonoBehaviour {
	GameObject target;
	GameObject skillBuff;
	GameObject[] fitUnits;
	
	void Start () {
		// The parent is cached here, so DespairAreaTrigger depends on Start having run.
		target = transform.parent.gameObject;
        TriggerCtrl trigCtrl = GetComponent<TriggerCtrl>();
        trigCtrl.AddEventString(ref trigCtrl.deathDamEvent, "DespairArea");
	}

    void DespairAreaTrigger() {
        TriggerCtrl trigCtrl = GetComponent<TriggerCtrl>();
        State targetState = target.GetComponent<State>();
        // Only a damager counted as a friend of the parent is answered, by setting HP to 1; other
        // killing blows are left alone.
        if (UnitBuff.RelationState(targetState, trigCtrl.deadDamager) == UnitSpace.RelaType.friend) {
            targetState.HP = 1f;
        }
    }

    public void BaseData(GameObject source, float delayData, float rangeData) {
        State state = transform.parent.GetComponent<State>();
        // The icon buff is created only on the first call; later calls skip it but still rescan
        // the range and add target buffs again.
        if (!skillBuff) {
            skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/despairArea_icon"));
            skillBuff.transform.parent = transform;
            skillBuff.AddComponent<DespairAreaBuff>();

            BuffInfo buffInfo = skillBuff.GetComponent<BuffInfo>();
            buffInfo.BaseData(state.gameObject, source);
            SkillMagic skillMagic = skillBuff.GetComponent<SkillMagic>();
            if (skillMagic) {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            state.AddUnitBuff(skillBuff);
            buffInfo.isDelete = true;
            buffInfo.DelayBuffTiming(state.gameObject, delayData); 
        }
        State fitState;
        Object prefab = Resources.Load("BuffMagic/despairAreaTarget");
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        // fitUnits is replaced on every call, so RemoveEffect releases only the units from the
        // most recent scan.
        fitUnits = Unit.GetRangeUnits(state, rangeData, skillInfo.unitType, skillInfo.relaType);
        foreach (GameObject fitUnit in fitUnits) {
            if (!fitUnit || fitUnit == skillInfo.owner) {
                continue;
            }
            fitState = fitUnit.GetComponent<State>();
            // Dead units and the parent itself are not forced to attack, but they still reach the
            // target-buff step below.
            if (!fitState.IsDead && fitUnit != state.gameObject) {
                fitState.monoCtrl.AttackForceUnit(state.gameObject);
            }

            // The prefab is checked once for the whole loop; each target buff then loads the same
            // resource again to instantiate it.
            if (!prefab) {
                continue;
            }
            GameObject skillAtk = (GameObject)Instantiate(Resources.Load("BuffMagic/despairAreaTarget"));
            skillAtk.transform.parent = transform;
            SkillMagic skillMagic = skillAtk.GetComponent<SkillMagic>();
            if (skillMagic) {
                skillMagic.AddTargetMagic(state.gameObject);
            }
            fitState.AddUnitBuff(skillAtk);
            BuffInfo buffInfo = skillAtk.GetComponent<BuffInfo>();
            buffInfo.isDelete = true;
            buffInfo.BaseData(fitState.gameObject, source);
            buffInfo.DelayBuffTiming(fitState.gameObject, delayData); 
        }
    }

    public void RemoveEffect() {
        TriggerCtrl trigCtrl = GetComponent<TriggerCtrl>();
        trigCtrl.RemoveEventString(ref trigCtrl.deathDamEvent, "DespairArea");

        State fitState;
        // Needs BaseData to have filled fitUnits first. Unlike BaseData, this loop does not skip
        // the skill owner.
        foreach (GameObject fitUnit in fitUnits) {
            if (!fitUnit) {
                continue;
            }
            fitState = fitUnit.GetComponent<State>();
            if (!fitState.IsDead && fitUnit != transform.parent.gameObject) {
                // Finds the AI_Attack component by the position of its name in monoOrder, then
                // restores relation-based targeting and lifts the forced-attack and no-order
                // flags.
                AI_Attack aiAtk = (AI_Attack)fitState.monoCtrl.mono[System.Array.IndexOf(fitState.monoCtrl.monoOrder, "AI_Attack")];
                aiAtk.IsRelation = true;
                aiAtk.IsForce = false;
                fitState.IsNoOrder = false;
            }
        }

        // Only this component is destroyed; the trigger object and its buffs remain.
        Destroy(this);
    }
}
