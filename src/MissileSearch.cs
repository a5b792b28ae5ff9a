/*
 * Damages each allowed unit that the projectile's trigger box touches. MissileDamage must be
 * called before Start, because Start sizes the BoxCollider from range: a range of 4 gives a box of
 * 4 × 2 × 1. Each unit that enters and passes AllowTarget with the skill's filters takes
 * SkillDamage. If colEffect lists events, the unit also becomes spellTarget and those events fire.
 */
using UnityEngine;
using UnitSpace;

public class MissileSearch:MonoBehaviour
{
    #region 和技能3-d相关
    private SkillInfo skillInfo;
    private GameObject source;
    private float damData;
    private float range;
    private DamageType damType;
    #endregion
    private Missile missile;
    private void Start()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        missile = GetComponent<Missile>();
        Vector3 size = new Vector3(range, range / 2, 1);
        box.size = size;
    }
    public void MissileDamage(GameObject s, float d, float r, DamageType g, SkillInfo i)
    {
        source = s;
        damData = d;
        range = r;
        damType = g;
        skillInfo = i;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!UnitBase.IsUnit(other.gameObject))
            return;
        // Nothing limits the hits per unit, so a unit that enters the box again is damaged again.
        if (!UnitBuff.AllowTarget(source, other.gameObject, skillInfo.unitType, skillInfo.relaType))
            return;
        Unit.SkillDamage(source, other.gameObject, damData, damType, skillInfo.skillType);
        if (missile.colEffect.Length > 0)
        {
            missile.spellTarget = other.gameObject;
            missile.TriggerMethod(missile.colEffect);
        }
    }
}
