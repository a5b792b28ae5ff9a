/*
 * Drives a placed healing box. Once per second it picks the living unit in its sphere frame with
 * the lowest HP ratio and launches a treatment missile carrying hpData toward it. When its
 * lifetime ends, it removes itself and its effect.
 */
using UnityEngine;

public class MedicalBoxUnit : MonoBehaviour 
{
    //************** define property **************b
    private float delayTime;
    private float runTime;
    private float intervalTime = 1;
    private float hpData;
    private GameObject speller;//spell source
    private GameObject effect;
    //************** define property **************e
    //************** method on the run **************b

    #region custom method
    public void BaseData(GameObject unit, GameObject eff, float delay, float data)
    {
        speller = unit;
        effect = eff;
        delayTime = delay;
        hpData = data;

        runTime = Time.time;
        // delayTime becomes an absolute end time; e.g. a cast at 20 with 10 seconds ends at 30.
        delayTime = runTime + delayTime;
    }
    //*** method end

    //**** frame state control
    void Update()
    {
        // runTime starts at the cast time, so the first missile fires on the first frame. With a
        // 10-second life, missiles go out at 0 through 9 seconds, and the tick that moves runTime
        // to 10 destroys the box.
        if(Time.time >= runTime)
        {
            runTime += intervalTime;
            //*** find target&&cruel
            GameObject target = LowestLifeTarget();
            if(target)
            {
                GameObject missle = Unit.CreateMissile("treatment", 3, 0);
                MedicalBoxFly fly = missle.AddComponent<MedicalBoxFly>();
                fly.HpData = hpData;
                // "RestroeLife" names the MedicalBoxFly method that adds hpData to a still-living
                // target.
                Unit.MissileFlyToUnit(speller, target, missle, missle, transform.position, "RestroeLife");
                target = null;
            }
            if(runTime >= delayTime)
            {
                if(effect)
                {
                    // EffectDelete is added to the effect object rather than destroying the effect
                    // here.
                    effect.AddComponent<EffectDelete>();
                }
                Destroy(gameObject);
            }
        }
    }
    #endregion //*** method custom end

    #region listen event method
    /// <summary>
    /// the target of lowestlive whitin sphere.
    /// </summary>
    private GameObject LowestLifeTarget()
    {
        ColliderSphereFrame fit = GetComponent<ColliderSphereFrame>();
        GameObject target = null;
        // Starting at 1 means units at full health are never picked. For example, 300 of 400 HP
        // gives 0.75 and beats 0.9, and on a tie the first unit found is kept.
        float lowestLife = 1;
        foreach(GameObject un in fit.FitUnits)
        {
            if(un)
            {
                State state = un.GetComponent<State>();
                if(state.IsDead)
                {
                    continue;
                }
                float currLife = state.HP / (state.HPBase + state.HPMagic);
                if(currLife < lowestLife)
                {
                    lowestLife = currLife;
                    target = un;
                }
            }
        }
        return target;
    }
    #endregion
    //************** method end **************e
}
