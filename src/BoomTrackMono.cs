/*
 * Runs BoomTrack for one unit. At each attack start it records the attacked unit and shows an
 * effect on its own unit. Each frame it then checks whether that target is alive, farther away
 * than the range and allowed by the current source's targeting rules. When all three hold, it
 * launches a missile carrying BoomTrackFly data toward the target, kills its own unit and clears
 * the effect and the target. Sources are tracked by level as in the other shared passive
 * components, and the highest level supplies the values.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class BoomTrackMono : MonoBehaviour
{
    private float atk;
    private float misSpd;
    private float delay;
    private float range;

    private Transform trackTarget;

    private GameObject speller;
    private GameObject effect;

    private bool[] unitType;
    private bool[] relaType;

    public GameObject[] skillSource = new GameObject[0];
    private GameObject curSource;
    private int curParms;

    void Start()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        tc.AddEventString(ref tc.atkBeginEvent, "BoomTrack");
    }

    void BoomTrackTrigger()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        trackTarget = tc.attacked.transform;
        // The effect is made once and reused until a launch or the removal of the last source
        // destroys it.
        if (!effect)
        {
            effect = Skill.EffectUnit(transform.parent.gameObject, "boomTrack", "chest");
        }
    }

    void Update()
    {
        // With no target there is nothing to track. A dead target stays recorded until the next
        // attack start replaces it.
        if (!trackTarget || trackTarget.GetComponent<State>().IsDead)
        {
            return;
        }
        if (Vector3.Distance(trackTarget.position, transform.position) > range && UnitBuff.AllowTarget(speller, trackTarget.gameObject, unitType, relaType))
        {
            GameObject missile = Unit.CreateMissile("fireBall", Data.YardToRange(misSpd), 0);

            BoomTrackFly fly = missile.AddComponent<BoomTrackFly>();
            // atk is truncated to an int here, so an attack of 20.6 becomes 20.
            fly.BaseData(speller.GetComponent<State>().playerId, (int)atk, delay);
            Unit.MissileFlyToUnit(transform.parent.gameObject, trackTarget.gameObject, missile, missile, transform.position, "BoomTrackDamage");

            var attackTime = missile.AddComponent<AutoDestroyTime>();
            // The missile is removed after the delay value through AutoDestroyTime.
            attackTime.deleteTime = delay;

            Unit.KillUnit(transform.parent.gameObject);
            if (effect)
            {
                Destroy(effect);
            }

            // Clearing the target stops further launches until a new attack start sets one.
            trackTarget = null;
        }
    }

    private void ResetCurSourceData(GameObject source, BoomTrack mono)
    {
        // speller is this object's parent unit, unlike in AnimalPowerMono, which uses the skill
        // owner.
        speller = transform.parent.gameObject;
        SpellTarget spell = source.GetComponent<SpellTarget>();
        unitType = spell.unitType;
        relaType = spell.relaType;

        atk = mono.Atk;
        misSpd = mono.MisSpd;
        delay = mono.Delay;
        // The range is converted here with Data.YardToRange, the same conversion the missile speed
        // gets at launch.
        range = Data.YardToRange(mono.Range);
    }

    public void AddSource(GameObject source, BoomTrack mono)
    {
        // The first source, or one with a strictly higher level, becomes current and supplies all
        // of the values.
        if (!curSource || mono.curParms > curParms)
        {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }

        foreach (var skill in skillSource)
        {
            if (skill && skill == source)
            {
                return;
            }
        }
        var skillList = new List<GameObject>();
        skillList = skillSource.ToList();
        skillList.Add(source);
        skillSource = new GameObject[skillList.Count];
        skillList.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source)
    {
        var skillList = new List<GameObject>();

        // A curParms of -1 lets any remaining source win the scan. The scan only picks the winner,
        // and the reset after the loop loads its values.
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }

        foreach (var skill in skillSource)
        {
            if (skill && skill != source)
            {
                skillList.Add(skill);
                BoomTrack mono = skill.GetComponent<BoomTrack>();
                if (mono.curParms > curParms)
                {
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }

        if (skillList.Count > 0)
        {
            skillSource = new GameObject[skillList.Count];
            skillList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<BoomTrack>());
        }
        else
        {
            TriggerCtrl tc = GetComponent<TriggerCtrl>();
            tc.RemoveEventString(ref tc.atkBeginEvent, "BoomTrack");
            if (effect)
            {
                Destroy(effect);
            }
            Destroy(this);
        }
    }
}
