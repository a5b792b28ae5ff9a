/*
 * Removes a halo buff from a unit some time after the unit leaves the halo. ClearUnitBuff arms the
 * timer with the target, the buff and the start time. Once deleteTime has passed, Update removes
 * the buff through the target's BuffHaloManage, frees the target's entry in the buff's
 * BuffHaloUnit, and then destroys its own GameObject.
 */
using UnityEngine;

public class BuffHaloTimer : MonoBehaviour
{
    private float deleteTime = 1.5f;
    private GameObject target;
    private GameObject buff;
    private bool isDelete;
    private float runTime;

    public float DeleteTime
    {
        set { deleteTime = value; }
    }

    public void ClearUnitBuff(GameObject unit, GameObject effect)
    {
        target = unit;
        buff = effect;
        runTime = Time.time;
    }

    void Update()
    {
        // Example: armed at 20 s with the default 1.5 s, it fires on the first frame after 21.5 s;
        // if the target or the buff is gone by then, it only destroys itself.
        if (Time.time > runTime + deleteTime)
        {
            if (target && buff)
            {
                BuffHaloManage bhm = target.GetComponent<BuffHaloManage>();
                bhm.RemoveHaloBuff(buff);
                BuffHaloUnit bhu = buff.GetComponent<BuffHaloUnit>();
                bhu.BuffsTargetToNull(target);
            }
            Destroy(gameObject);
        }
    }
}
