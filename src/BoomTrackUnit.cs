/*
 * Makes a unit attack a stored target once, on the first fixed step after the ordered delay has
 * passed, then removes the component. Nothing happens while the unit is dead.
 */
using UnityEngine;


public class BoomTrackUnit : MonoBehaviour
{
    private State state;

    private GameObject target;
    private float runTime;
    private float delayTime;



    private void Start()
    {
        state = GetComponent<State>();
    }

    private void FixedUpdate()
    {
        if (state.IsDead)
        {
            return;
        }

        // For an order given at time 10 with delay 1, this fires on the first step after time 11.
        if (Time.time > runTime + delayTime)

        {
            state.monoCtrl.AttackUnit(target);
            Destroy(this);
        }
    }

    public void OrderAttack(GameObject unit, float delay)
    {
        runTime = Time.time;
        delayTime = delay;

        target = unit;
    }


}
