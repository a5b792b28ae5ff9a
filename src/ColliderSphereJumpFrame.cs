using UnityEngine;

/// <summary>
/// A bouncing effect: starting from the unit it hit first, it flies to another unit held by the
/// ColliderSphereFit beside it, sends JumpFrameEffect on arrival (ToUnit is the unit reached), and
/// repeats for the given count. Then it sends JumpFrameOver and removes itself and its effect.
/// </summary>
[RequireComponent(typeof(ColliderSphereFit))]
public class ColliderSphereJumpFrame : MonoBehaviour
{
    private GameObject toUnit;
    private GameObject form;
    private int count;
    private float speed;
    private bool isArrive;
    private int waitFrame;

    public GameObject ToUnit
    {
        get
        {
            return toUnit;
        }
    }

    /// <summary>
    /// unit was hit already; point is the effect that flies; time is the number of bounces and
    /// speed how far it flies a second.
    /// </summary>
    public void BaseData(GameObject unit, GameObject point, int time, float speed)
    {
        toUnit = unit;
        form = point;
        count = time;
        this.speed = speed;
        isArrive = true;
    }

    void Update()
    {
        if (!form)
        {
            return;
        }
        if (isArrive)
        {
            NextUnit();
            return;
        }
        if (!toUnit)
        {
            // The unit flown to is gone; another one is looked for.
            isArrive = true;
            return;
        }

        // Whichever of the collider and the effect holds the other is the one moved.
        Transform mover = transform.parent == form.transform ? form.transform : transform;
        Vector3 target = toUnit.GetComponent<State>().damagePoint.position;
        mover.position = Vector3.MoveTowards(mover.position, target, speed * Time.deltaTime);
        if (mover.position == target)
        {
            isArrive = true;
            count--;
            gameObject.SendMessage("JumpFrameEffect", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The nearest unit in the sphere other than the one just reached. The sphere gets two frames
    /// to collect the units around before the bouncing ends for want of one.
    /// </summary>
    void NextUnit()
    {
        if (count <= 0)
        {
            JumpOver();
            return;
        }
        GameObject next = null;
        float distance = 0;
        foreach (GameObject unit in GetComponent<ColliderSphereFit>().FitUnits)
        {
            if (!unit || unit == toUnit || !UnitBase.IsCanBeAttack(unit))
            {
                continue;
            }
            float d = Vector3.Distance(transform.position, unit.transform.position);
            if (!next || d < distance)
            {
                next = unit;
                distance = d;
            }
        }
        if (next)
        {
            toUnit = next;
            isArrive = false;
            waitFrame = 0;
        }
        else if (++waitFrame > 2)
        {
            JumpOver();
        }
    }

    void JumpOver()
    {
        gameObject.SendMessage("JumpFrameOver", SendMessageOptions.DontRequireReceiver);
        form.AddComponent<EffectDelete>();
        form = null;
        Destroy(gameObject);
    }
}
