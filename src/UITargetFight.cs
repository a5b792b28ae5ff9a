/*
 * Gathers which property types changed and, five frames after the first change, passes the flags
 * to the target slot if this unit's State has one. It then resets the flags, and the component
 * stays disabled while idle.
 */
using System;
using UnitSpace;
using UnityEngine;

public class UITargetFight : MonoBehaviour
{
    int[] property;
    int count;
    void Awake()
    {
        string[] names = Enum.GetNames(typeof(PropertyType));
        property = new int[names.Length];
    }
    void Update()
    {
        count ++;
        if (count == 5)
        {
            State mySt = GetComponent<State>();
            if (mySt.targetSlot)
            {
                Data.meshManage.targetSlot.UpdataTargetFight(property);
            }
            property = new int[property.Length];
            this.enabled = false;
        }
    }
    public void UpdateProperty(PropertyType type)
    {
        if (property == null)
        {
            return;
        }
        property[(int)type] = 1;
        if (!this.enabled)
        {
            count = 0;
            this.enabled = true;
        }
    }
}
