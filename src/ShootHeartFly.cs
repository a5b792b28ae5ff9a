/*
 * Carries one arrow's source, target and damage. ShootHeartAttack, named in the fly call, deals
 * soul attack damage on arrival unless the target is gone or dead.
 */
using UnityEngine;

public class ShootHeartFly : MonoBehaviour
{
    GameObject source;
    GameObject target;
    float damData;
    public void BaseData(GameObject sourceData, GameObject targetData, float damage)
    {
        this.source = sourceData;
        this.target = targetData;
        this.damData = damage;
    }

    void ShootHeartAttack()
    {
        if (!target)
            return;
        State ts = target.GetComponent<State>();
        if (!ts.IsDead)
        {
            ts.SkillDamage(source,damData,UnitSpace.DamageType.attack,UnitSpace.SkillType.soul);
        }
    }
}
