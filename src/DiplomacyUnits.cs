/*
 * Runs a channelled binding on a sphere collider object. FitUnitsEffect collects the caught units
 * and gives each a lightning link plus no-attack and no-move buffs lasting lastTime seconds.
 * Update then deals data damage to each living unit once per interval, for as long as the caster
 * keeps channelling. BaseData must run before either method. The effect ends when time runs out,
 * when the caster dies, or when the caster stops its delayed spell.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiplomacyUnits : MonoBehaviour {
	float lastTime;
	float data;
	GameObject[] fitUnits;
	GameObject[] lights;
	float runTime;
    State state;
    bool toBegin;
    SkillInfo skillInfo;
    UnitSpace.DamageType damageType;
    UnitSpace.SkillType skillType;
    GameObject speller;

    /// <summary>
    /// Seconds between damage ticks.
    /// </summary>
    float interval = 1f;
	public string lightName = "lightThunder";

    void Update() {
        if (!toBegin) {
            return;
        }
        lastTime -= Time.deltaTime;
        // runTime starts equal to lastTime, so the first frame ticks at once. Each tick then
        // lowers runTime by 1. With 6 s, ticks fall at about 6, 5, 4, 3, 2 and 1 seconds
        // remaining, six in all, at most one per frame.
        if (lastTime > 0f && lastTime < runTime) {
            runTime -= interval;
            State fitState;
            for (int i = 0; i < fitUnits.Length; i++) {
                if (fitUnits[i]) {
                    fitState = fitUnits[i].GetComponent<State>();
                    if (!fitState.IsDead) {
                        fitState.SkillDamage(speller, data, damageType, skillType);
                    }
                    else if (lights[i]) {
                        Destroy(lights[i]);
                    }
                }
            }
        }

        if (lastTime < 0f || state.IsDead || !state.IsDelaySpell) {
            // Bindings and lights are stripped from living units only when the effect ends with
            // time still left.
            if (lastTime > 0f) {
                State fitState;
                for (int i = 0; i < fitUnits.Length; i++) {
                    if (fitUnits[i]) {
                        fitState = fitUnits[i].GetComponent<State>();
                        if (!fitState.IsDead) {
                            UnitBuff.NoAtkUnitDelete(speller, fitUnits[i]);
                            UnitBuff.NoMoveUnitDelete(speller, fitUnits[i]);
                            if (lights[i]) {
                                Destroy(lights[i]);
                            }
                        }
                    }
                }
            }

            // The caster is stopped only on expiry or death; if the channel itself was dropped,
            // the caster is left running.
            if (lastTime < 0f || state.IsDead) {
                state.monoCtrl.Stop();
            }
            Destroy(gameObject);
        }
    }

    void FitUnitsEffect() {
        List<GameObject> lightTemp = new List<GameObject>();
        List<GameObject> unitTemp = new List<GameObject>();
        ColliderSphereFrame collider = GetComponent<ColliderSphereFrame>();

        // If no units were caught, the caster is stopped and this object is destroyed instead of
        // starting Update.
        if (collider.FitUnits.Length > 0) {
            foreach (GameObject obj in collider.FitUnits) {
                if (!obj) {
                    continue;
                }
                unitTemp.Add(obj);
                lightTemp.Add(Skill.LightiningUnits(lightName, speller, obj, lastTime));
                UnitBuff.NoAtkUnit(speller, obj, lastTime, true);
                UnitBuff.NoMoveUnit(speller, obj, lastTime);
            }
            // Entries are added to both lists together, so copying them keeps fitUnits[i] and
            // lights[i] paired.
            if (lightTemp.Count > 0) {
                fitUnits = new GameObject[lightTemp.Count];
                lights = new GameObject[lightTemp.Count];
                unitTemp.CopyTo(fitUnits);
                lightTemp.CopyTo(lights);

                toBegin = true;
            }
            else {
                state.monoCtrl.Stop();
                Destroy(gameObject);
            }
        }
        else {
            state.monoCtrl.Stop();
            Destroy(gameObject);
        }
    }

    public void BaseData(GameObject skill, float dataData, float lastData) {
        skillInfo = skill.transform.parent.GetComponent<SkillInfo>();
        speller = skillInfo.owner;
        skillType = skillInfo.skillType;
        damageType = skill.GetComponent<SpellTarget>().damageType;

        lastTime = lastData;
        data = dataData;
        // runTime starts at the full duration so that Update's first tick happens on the first
        // frame.
        runTime = lastTime;
        state = speller.GetComponent<State>();
    }
}
