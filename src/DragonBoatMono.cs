/*
 * Spawns boats at a steady rate for delayTime seconds. Each boat is shifted sideways by a random
 * distance and sent toward the caster side, carrying a hit sphere that damages units. BaseData
 * sets the timing and the path geometry from the caster's transform. Update counts down and calls
 * CreateBoat once per interval, then removes this component when less than one interval remains.
 */
using UnityEngine;
using UnitSpace;

public class DragonBoatMono : MonoBehaviour {
    int range;
    float intervalTime;
	float runTime;
    float delayTime;
    float forward;
    float data;
    Vector3 staPoint;
    Vector3 endPoint;
    Vector3 direction;
    GameObject speller;
    DamageType damageType;
    SkillType skillType;
    SpellTarget spellTarget;
    bool[] unitType;
    bool[] relaType;

    void Start() {
        
    }

	void Update() {
        delayTime -= Time.deltaTime;
        // With count 5 and 6 s, the interval is 0.2 s, so about 30 boats spawn before the
        // component removes itself.
        if (delayTime < runTime) {
            runTime -= intervalTime;
            CreateBoat();
            if (delayTime < intervalTime) {
                Destroy(this);
            }
        }
    }
	
	public void BaseData(GameObject soucre, int rangeData, float forwardData, 
	                     float dataData, int countData, float delayData) {
        SkillInfo skillInfo = soucre.transform.parent.GetComponent<SkillInfo>();
        speller = skillInfo.owner;
        skillType = skillInfo.skillType;
        spellTarget = soucre.GetComponent<SpellTarget>();
        damageType = spellTarget.damageType;
        unitType = spellTarget.unitType;
        relaType = spellTarget.relaType;

        delayTime = delayData;
		range = rangeData;
		forward = forwardData;
        data = dataData;
        
        runTime = delayTime;
        // A count of 0 makes the interval infinite in float arithmetic.
        intervalTime = 1f / countData; 
        staPoint = Unit.TransformDirectionDistance(speller.transform,
                Vector3.left, rangeData / 2);
        Vector3 leftD = base.transform.parent.TransformDirection(Vector3.left);
        // The parent's left axis is flattened onto the ground plane and renormalised, so sideways
        // offsets stay horizontal.
        Vector2 d = new Vector2(leftD.x, leftD.z);
        d.Normalize();
        direction = new Vector3(d.x, 0f, d.y);
        endPoint = Unit.TransformDirectionDistance(speller.transform,
                Vector3.forward, forward);
        endPoint += direction * Data.YardToRange(range / 2);
    }

    void CreateBoat() {
        // With no caster, spawning stops but the countdown carries on until the component is
        // removed.
        if (!speller) {
            return;
        }

        GameObject boat = Unit.CreateMissile("dragonBoat", 5f, 0f);
        boat.transform.position = endPoint;
        // The integer Random.Range excludes its maximum, so the offset runs from 0 to range-1
        // before conversion.
        float distance = Data.YardToRange(Random.Range(0, range));
        Unit.MissileMoveToPoint(speller, endPoint - direction * distance, boat, boat,
            staPoint - direction * distance, "null");

        // A 25-unit sphere just above the boat is parented to it so that it travels with the boat.
        GameObject colliderObj = UnitRange.FitUnitSphereHit(speller, 
            boat.transform.position + Vector3.up * 0.3f, 25f, unitType, relaType);
        colliderObj.transform.parent = boat.transform;
        DragonBoatUnit dragonUnit = colliderObj.AddComponent<DragonBoatUnit>();
        dragonUnit.BaseData(speller, data, damageType, skillType);
    }
}
