/*
 * Measures damage per second against its unit. Half a second after start, it hooks the
 * damagedEvent and deathEvent triggers on TriggerCtrl. The first damage starts a timer, and death
 * logs the parent State's HPBase divided by the elapsed time, then resets for the next run.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnitSpace;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DpsTest : MonoBehaviour
{
    float runTime;
    bool dpsCount;
    State state;
    int num;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        TriggerCtrl trigger = GetComponent<TriggerCtrl>();
        trigger.AddEventString(ref trigger.damagedEvent, "DpsTest");
        trigger.AddEventString(ref trigger.deathEvent, "DpsUnitDeath");
        state = transform.parent.GetComponent<State>();
    }

    void DpsTestTrigger()
    {
        if (!dpsCount)
        {
            // num counts the runs and labels each log line.
            num++;;
            dpsCount = true;
            runTime = 0;
        }
    }

    void DpsUnitDeathTrigger()
    {
        UnityEngine.Debug.Log("DPS: (" + num + ")" + (state.HPBase / runTime).ToString("0.00") + ":" + runTime.ToString("0.00"));
        dpsCount = false;
        runTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (dpsCount)
        {
            runTime += Time.deltaTime;
        }
    }
}
