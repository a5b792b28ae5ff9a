/*
 * Carries the target and duration for one flying missile; when SloderNoAtk is reached, it applies
 * NoAtkUnit to that target for that many seconds.
 */
using UnityEngine;
using UnitSpace;

public class SoldierTruceMissile : MonoBehaviour
{
    //目标对象
    private float delayTime;
    private GameObject target;

    //初始化佣兵契约
    public void InitSloderTruce(GameObject unit,float time)
    {
        target = unit;
        delayTime = time;
    }

    //佣兵契约接触准则
    private void SloderNoAtk()
    {
        UnitBuff.NoAtkUnit(target, delayTime);
    }
}
