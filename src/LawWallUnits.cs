/*
 * Lives on the wall's box collider and holds the values LawWall passes in. BaseData must run
 * before any trigger, because it caches the ColliderBox. Update counts down the wall's lifetime,
 * then hands the parent effect to EffectDelete and removes this component. LawWallTrigger poisons
 * and slows the last unit the box touched.
 */
using UnityEngine;
using UnitSpace;

public class LawWallUnits : MonoBehaviour
{
    private GameObject curSource;
    private float damage;
    private float atkSpd;
    private float movSpd;
    private float poisonTime;

    private float delayTime;

    private ColliderBox colliderBox;

    // Update is called once per frame
    void Update()
    {
        delayTime -= Time.deltaTime;
        if (delayTime < 0f)
        {
            // The parent is the "lawWall" effect object, so the whole wall, collider included,
            // goes to EffectDelete.
            transform.parent.gameObject.AddComponent<EffectDelete>();
            Destroy(this);
        }
    }

    private void LawWallTrigger()
    {
        // LastUnit is the unit that set off this trigger.
        State state = colliderBox.LastUnit.GetComponent<State>();
        // Every crossing poisons and slows again, credited to the skill's owner.
        UnitBuff.PoisonUnit(curSource.transform.parent.GetComponent<SkillInfo>().owner, state.gameObject, damage, atkSpd, movSpd, poisonTime);
    }

    public void BaseData(GameObject source, float dataData, float atkSpdData, float movSpdData, float poison, float delay)
    {
        colliderBox = GetComponent<ColliderBox>();
        curSource = source;
        damage = dataData;
        atkSpd = atkSpdData;
        movSpd = movSpdData;
        poisonTime = poison;
        delayTime = delay;
    }
}
