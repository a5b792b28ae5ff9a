/*
 * Holds a HouseShock cast for two frames. Then it resets the caster's path, plays the "houseShock"
 * effect at its position, saves its location and spawns a sphere of the given range there. A
 * HouseShockUnit on that sphere carries the damage, the speed values and the duration. BaseData
 * must receive the skill object whose parent has SkillInfo. The frame object destroys itself once
 * the sphere is handed off.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;

public class HouseShockFrame : MonoBehaviour {

    private float range, damage,
        atkSpd, movSpd, lastTime;
    private GameObject skillSource, speller;
    private SpellTarget spellTarget;
    private DamageType damageType;
    private SkillType skillType;

    IEnumerator WaitSomeFrame(int frame)
    {
        for (int i = 0; i < frame; i++)
        {
            yield return null;
        }
        Unit.ResetAgentPath(speller);
        Skill.EffectOnPoint(speller.transform.position, "houseShock");
        Unit.LaunchSaveLocation(speller);
        GameObject atk = UnitRange.FitUnitSphereFrame(speller, speller.transform.position, range, spellTarget);
        HouseShockUnit houseShockUnit = atk.AddComponent<HouseShockUnit>();
        // lastTime becomes the RetardUnit duration in HouseShockUnit.
        houseShockUnit.BaseData(speller, damage, atkSpd, movSpd, lastTime, skillType, damageType);
        Destroy(this.gameObject);
    }

    public void BaseData(GameObject source, float rangeData, float damageData, float atkSpdData, float movSpdData, float lastData)
    {
        SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        spellTarget = source.GetComponent<SpellTarget>();
        skillType = skillInfo.skillType;
        damageType = spellTarget.damageType;
        speller = skillInfo.owner;
        range = rangeData;
        damage = damageData;
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        lastTime = lastData;
        StartCoroutine(WaitSomeFrame(2));
    }
}
