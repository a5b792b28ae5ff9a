/*
 * Deals the chain's real damage on each jump, cutting it by the rate first. With 100 damage and
 * rate 30, successive jumps deal 70, 49 and 34.3.
 */
using UnityEngine;

public class CatapultUnit : MonoBehaviour
{
    //传递的数据
    private GameObject speller;
    private float damage;
    private float rate;

    private void JumpFrameEffect()
    {
        damage *= (1 - rate);

        ColliderSphereJumpFrame collider = GetComponent<ColliderSphereJumpFrame>();
        collider.ToUnit.GetComponent<State>().DamageTargetUnEvent(speller, damage, UnitSpace.DamageType.real);
    }

    private void JumpFrameOver()
    {
    }


    public void BaseData(GameObject unit, float data, float rData)
    {
        speller = unit;
        damage = data;
        // Converts the percent to a fraction.
        rate = rData * 0.01f;
    }
}
