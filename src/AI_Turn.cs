/*
 * Rotates the parent unit around Y toward state.turnAngle, with IsTurn set while enabled. Enabling
 * also clears the agent path and plays stand, and monoCtrl.Stop ends the turn once it settles or
 * after maxTime seconds.
 */
using UnityEngine;

public class AI_Turn : MonoBehaviour
{
    State state;
    Transform character;
    float maxTime = 5.0f;
    float runTime;
    float yVelocity;

    void Initialization()
    {
        character = transform.parent;
        state = character.GetComponent<State>();
    }
    void OnEnable()
    {
        if (!state)
            Initialization();

        state.IsTurn = true;
        runTime = Time.time;
        Unit.ResetAgentPath(character);
        UnitOrder.PlayAnimator(state, "stand", 1);
    }
    void OnDisable()
    {
        state.IsTurn = false;
    }
    void FixedUpdate()
    {
        float y = Mathf.SmoothDampAngle(character.eulerAngles.y, 
                                                    state.turnAngle,
                                                    ref yVelocity,
                                                    90f / state.turnSpeed);
        character.eulerAngles = new Vector3(character.eulerAngles.x,
                                                    y,
                                                    character.eulerAngles.z);
        // A velocity under 0.1 degrees per second counts as settled, and the 5 s cap ends the turn
        // even if it never settles.
        if (Mathf.Abs(yVelocity) < 0.1f || Time.time > runTime + maxTime)
        {
            state.monoCtrl.Stop();
        }
    }
}
