using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A chain that jumps from unit to unit: starting on the unit it is parented to, it moves every
/// quarter second to the nearest unit held by the FittingUnits beside it that it has not reached
/// yet, and sends JumpOnTweUnit with From (the unit left) and To (the unit reached). After JumpTime
/// jumps, or with no unit left to reach, the object is destroyed.
/// </summary>
[RequireComponent(typeof(FittingUnits))]
public class FittingUnitsJump : MonoBehaviour
{
    public int JumpTime;

    private Transform from;
    private Transform to;
    private float runTime;
    private List<GameObject> jumped = new List<GameObject>();

    public Transform From
    {
        get
        {
            return from;
        }
    }

    public Transform To
    {
        get
        {
            return to;
        }
    }

    void Start()
    {
        to = transform.parent;
        if (to)
        {
            jumped.Add(to.gameObject);
        }
        runTime = Time.time;
    }

    void Update()
    {
        if (Time.time < runTime + 0.25f)
            return;
        runTime = Time.time;

        GameObject next = null;
        float distance = 0;
        if (JumpTime > 0)
        {
            foreach (GameObject unit in GetComponent<FittingUnits>().FitUnits)
            {
                if (!unit || jumped.Contains(unit) || !UnitBase.IsCanBeAttack(unit))
                    continue;
                float d = Vector3.Distance(transform.position, unit.transform.position);
                if (!next || d < distance)
                {
                    next = unit;
                    distance = d;
                }
            }
        }
        if (!next)
        {
            Destroy(gameObject);
            return;
        }

        JumpTime--;
        jumped.Add(next);
        from = to;
        to = next.transform;
        transform.parent = to;
        transform.localPosition = Vector3.zero;
        // The unit left may have died meanwhile; the jump then starts from where the chain was.
        if (!from)
        {
            from = to;
        }
        gameObject.SendMessage("JumpOnTweUnit", SendMessageOptions.DontRequireReceiver);
    }
}
