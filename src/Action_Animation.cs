/*
 * Plays an Animator action on this unit after a delay, then removes itself. OrderAnimatorPlay
 * stores the start time, delay, action and speed. FixedUpdate waits until the delay has passed and
 * calls UnitOrder.PlayAnimator once, holding off while the unit is dead.
 */
using UnityEngine;

public class Action_Animation : MonoBehaviour
{
    private State       state;
    private string      action;

    private float       runTime;
    private float       delayTime;
    private float       playSpeed;
	
	// Use this for initialization
	void Start ()
    {
        state = GetComponent<State>();
	}
	
    void FixedUpdate()
    {
        if (state.IsDead)
        {
            return;
        }

        if (Time.time > (runTime + delayTime))
        {
            UnitOrder.PlayAnimator(state, action, playSpeed);
            GameObject.Destroy(this);
        }
    }

    public void OrderAnimatorPlay(string data, float speed, float delay)
    {
        runTime = Time.time;
        delayTime = delay;
        action = data;
        playSpeed = speed;
    }
}
