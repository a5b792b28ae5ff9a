/*
 * Carries the speller's catapult effect on a missile. At start it copies the CatapultMono's values
 * and filters and registers on the missile's attack-end event, or removes itself if the speller
 * has no mono. On trigger it spawns the jump-frame collider at the target's chest effect point and
 * passes it the missile's damage.
 */
using UnityEngine;


public class CatapultMissile : MonoBehaviour
{
    private float range;
    private int time;
    private int rate;

    private bool[] unitType;
    private bool[] relaType;

    private void Start()
    {
        Missile missile = GetComponent<Missile>();

        CatapultMono mono = missile.speller.GetComponent<State>().triggerCtrl.GetComponent<CatapultMono>();
        if (mono)
        {
            missile.AddEventString(ref missile.atkEndEvent, "Catapult");
            range = mono.Range;
            time = mono.Time;
            rate = mono.Rate;
            unitType = mono.UnitType;
            relaType = mono.RelaType;
        }
        else
        {
            Destroy(this);
        }
    }

    private void CatapultTrigger()
    {
        Missile missile = GetComponent<Missile>();

        GameObject attaackPoint = Skill.EffectUnitPoint(missile.target, "catapult", "chest");

        // The collider object is parented to the effect point, so it moves with that point.
        GameObject obj = (GameObject)Instantiate(Resources.Load("BuffCollider/colliderSphereJumpFrame"));
        obj.transform.position = attaackPoint.transform.position;
        obj.transform.parent = attaackPoint.transform;

        ColliderSphereFit collider = obj.GetComponent<ColliderSphereFit>();
        collider.BaseData(missile.speller, range, unitType, relaType);
        ColliderSphereJumpFrame jump = obj.GetComponent<ColliderSphereJumpFrame>();
        // This path passes 8 where CatapultMono passes 6.
        jump.BaseData(missile.target, attaackPoint, time, 8);
        CatapultUnit buff = obj.AddComponent<CatapultUnit>();
        buff.BaseData(missile.speller, missile.damValue, rate);
    }
}
