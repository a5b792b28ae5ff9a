/*
 * Fires the volley over time. InitShootHeartUnit sets the values, Start turns the duration into an
 * end time, and Update fires one arrow per interval at a random live unit from the sibling
 * FittingUnits until the end time, then destroys the effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootHeartUnit : MonoBehaviour
{
    bool begin;
    float delayTime;
    float intervalTime = 0.2f;
    float runTime;
    float damData;
    int number;
    int count;
    GameObject source;

    void Start()
    {
        runTime = Time.time;
        delayTime = runTime + this.delayTime;
        begin = true;
    }

    public void InitShootHeartUnit(GameObject unit,float delay,float data,int num)
    {
        this.source = unit;
        this.delayTime = delay;
        this.damData = data;
        this.number = num;
        // Spreads the arrows evenly: 3 seconds over 10 arrows gives 0.3.
        this.intervalTime = delay / number;
    }
    void Update()
    {
        if (!begin)
            return;
        // At most one shot per frame. The effect is destroyed after the shot that pushes runTime
        // to the end time, so 3 s at 0.3 s gives about ten shots.
        if (Time.time >= runTime)
        {
            runTime += intervalTime;
            ShootUnit();

            if (runTime >= delayTime)
            {
                if (transform.parent)
                {
                    Destroy(transform.parent.gameObject);
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    void ShootUnit()
    {
        this.count++;
        FittingUnits fu = GetComponent<FittingUnits>();
         
        List<GameObject> targetList = new List<GameObject>();
        foreach(GameObject fitUnit in fu.FitUnits)
        {
            if (fitUnit)
                targetList.Add(fitUnit);
        }

        // With no live units, the interval still passes without a shot.
        if (targetList.Count == 0)
            return;
         
        int i = Random.Range(0, targetList.Count);
        GameObject target = targetList[i];


        GameObject missile = Unit.CreateMissile("arrow", 10, 0);
        ShootHeartFly shf = missile.AddComponent<ShootHeartFly>();

        shf.BaseData(this.source, target, this.damData);

        // The arrow starts 15 units above the effect, with an integer jitter of -2 to 1 on each
        // horizontal axis.
        Unit.MissileFlyToUnit(this.source, target, missile, missile, transform.position + new Vector3(Random.Range(-2, 2), 15.0f, Random.Range(-2, 2)), "ShootHeartAttack");

    }
}
