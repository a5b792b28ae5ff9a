/*
 * Hands the player's control to this component's unit when the selected event fires, and keeps the
 * pool of ControlUnit sources that owns the component. Start records the unit's IsOutcast flag.
 * When control later moves to another unit, this unit's flag is restored from that recorded value,
 * and the newly controlled unit is marked outcast. Sources are pooled by level as in the other
 * monos, and removing the last one destroys the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ControlUnitMono : MonoBehaviour
{
    public bool isOutcast;

    //埋藏池
    private GameObject curSource;
    private int curParms;
    private GameObject[] skillSource = new GameObject[0];

    private void Start()
    {
        // Captured once at start; later trigger calls on other units restore this unit's flag from
        // this value.
        isOutcast = transform.parent.GetComponent<State>().IsOutcast;

        TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
        triggerCtrl.AddEventString(ref triggerCtrl.selectedEvent, "ControlUnit");
    }

    private void ControlUnitTrigger()
    {
        // Does nothing when this unit is already the controlled one.
        if (Data.ctrlTarget != transform.parent.gameObject)
        {
            State outcast = Data.ctrlTarget.GetComponent<State>();
            ControlUnitMono mono = outcast.triggerCtrl.GetComponent<ControlUnitMono>();
            // A unit without this component keeps its current flag.
            if (mono)
            {
                outcast.IsOutcast = mono.isOutcast;
            }
            Data.playerCtrl.PlayerTargetAtOnce(transform.parent.gameObject);

            State incast = transform.parent.GetComponent<State>();
            incast.IsOutcast = true;
        }
    }

    /// <summary>
    /// 添加技能
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mono"></param>
    public void AddSource(GameObject source, ControlUnit mono)
    {
        // Only the level is tracked; no values are copied from the source.
        if (!curSource)
        {
            curSource = source;
            curParms = mono.curParms;
        }
        else
        {
            if (mono.curParms > curParms)
            {
                curSource = source;
                curParms = mono.curParms;
            }
        }

        foreach (GameObject i in skillSource)
        {
            if (i && i == source)
            {
                return;
            }
        }

        List<GameObject> list = new List<GameObject>();
        list = skillSource.ToList<GameObject>();
        list.Add(source);
        skillSource = new GameObject[list.Count];
        list.CopyTo(skillSource);
    }

    /// <summary>
    /// 移除技能
    /// </summary>
    /// <param name="source"></param>
    public void RemoveSource(GameObject source)
    {
        List<GameObject> list = new List<GameObject>();

        // Setting -1 lets any remaining source win the rescan.
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }
        ControlUnit mono;
        foreach (GameObject i in skillSource)
        {
            if (i && i != source)
            {
                list.Add(i);
                mono = i.GetComponent<ControlUnit>();
                if (mono.curParms > curParms)
                {
                    curSource = i;
                    curParms = mono.curParms;
                }
            }
        }


        // Unlike the monos that carry values, nothing is read again from the new current source.
        if (list.Count > 0)
        {
            skillSource = new GameObject[list.Count];
            list.CopyTo(skillSource);
        }
        else
        {
            Destroy(this);
        }
    }
}
