/*
 * Runs one cast's aura. On Start it builds a sphere frame around the buff that ticks time times at
 * interval seconds. Each tick damages and slows every unit inside and shows an effect on the
 * target, or at its last head position after it dies. BaseData must run before Start, because
 * Start reads range, time, interval and spellTarget. When the target dies, Update detaches the
 * buff so the frame keeps ticking in place, and FitUnitsOver then either removes the target's
 * LowerMoraleMono or destroys this object.
 */
using UnityEngine;

public class LowerMoraleBuff : MonoBehaviour 
{
    //************** define property **************b
    //**** assignd on innit
    private GameObject speller;//spell source
    private GameObject prefab;
    private UnitSpace.SkillType skillType;
    private UnitSpace.DamageType damageType;
    private SpellTarget spellTarget;
    //**** assignd on running
    private State targetState;
    private bool isDead;
    private Vector3 point;

    private int time;
    private float interval;
    private float range;
    private float damage;
    private float atkSpd;
    private float movSpd;
    private float dealy;//how long the units stay slowed
    //************** define property **************e
    //************** method on the run **************b
    void Start()
    {
        BuffInfo info = GetComponent<BuffInfo>();
        info.isPurge = true;
        info.isDelete = true;

        speller = info.speller;
        targetState = info.target.GetComponent<State>();

        // The frame is parented to this object, so it follows the buff and is destroyed with it;
        // Message points it back at this object.
        prefab = UnitRange.FitUnitSphereFrame(speller, transform.position, range, time, spellTarget, interval);
        prefab.GetComponent<ColliderSphereFrame>().Message = gameObject;
        prefab.transform.parent = transform;
    }
    #region thornArea public method

    public void BaseData( float interv, int count, float dam, float ran, float aSpd, float mSpd, float dTime, SpellTarget sTarget, UnitSpace.SkillType sType)
    {
        interval = interv;
        time = count;
        damage = dam;
        range = ran;
        atkSpd = aSpd;
        movSpd = mSpd;
        dealy = dTime;
        skillType = sType;
        spellTarget = sTarget;
        // The damage type is taken from the SpellTarget rather than passed separately.
        damageType = sTarget.damageType;
    }
    #endregion

    #region sphereFrame method of event trigger

    ///<summary>
    ///damage and slow the units whitin the sphere
    ///</summary>
    private void FitUnitsEffect()
    {
        State state;
        ColliderSphereFrame collider = prefab.GetComponent<ColliderSphereFrame>();
        foreach (GameObject un in collider.FitUnits)
        {
            // Units destroyed since entering the frame appear as null and are skipped.
            if (!un)
                continue;

            state = un.GetComponent<State>();
            state.SkillDamage(speller, damage, damageType, skillType);
            // Each tick reapplies the slow for dealy seconds.
            UnitBuff.RetardUnit(un, atkSpd, movSpd, dealy);
        }
        //*** special effect
        if (!isDead)
        {
            Skill.EffectUnit(targetState, "lowerMorale", "headtop");
        }
        else
        {
            Skill.EffectOnPoint(point, "lowerMorale");
        }
    }
    ///<summary>
    ///Deal hurt time event
    ///</summary>
    private void FitUnitsOver()
    { 
        BuffInfo info = GetComponent<BuffInfo>();
        // With a living target, the LowerMoraleMono is removed so the next cast creates a new one;
        // otherwise this detached buff object is destroyed.
        if (info.target && !info.target.GetComponent<State>().IsDead)
        {
            State state = info.target.GetComponent<State>();
            LowerMoraleMono mono = state.triggerCtrl.GetComponent<LowerMoraleMono>();
            if(mono)
            {
                mono.RemoveEffect();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion

    #region frame state control

    private void Update()
    {
        // isDead makes this run once: the buff moves under Data.levelBase, and the target's head
        // point is stored for later effects.
        if(!isDead && targetState.IsDead)
        {
            //******* deal target
            BuffInfo info = GetComponent<BuffInfo>();
            State state = info.target.GetComponent<State>();
            LowerMoraleMono mono = state.triggerCtrl.GetComponent<LowerMoraleMono>();
            if(mono)
            {
                mono.RemoveEffect();
            }
            isDead = true;
            transform.parent = Data.levelBase;
            point = Unit.FindBuffPoint(targetState, "headtop").position;
        }
    }
    #endregion
    //************** method end **************e

}
