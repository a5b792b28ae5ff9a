/*
 * Blocks attacking while the unit finishes its AI action. Once the unit stops, it orders a turn to
 * the stored turnAngle; when turning starts, it lifts only a block it set itself and removes
 * itself.
 */
using UnityEngine;

public class MoveThenTurn : MonoBehaviour
{
    State state;
    bool setNoAtk;
    void Start()
    {
        state = GetComponent<State>();
        if (!state.IsNoAtk)
        {
            setNoAtk = true;
            state.IsNoAtk = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!state.IsAidoing)
        {
            return;
        }
        if (state.IsStop && !state.IsTurn)
        {
            state.monoCtrl.TurnToAngle(state.turnAngle);
        }
        else if (state.IsTurn)
        {
            if (setNoAtk)
            {
                state.IsNoAtk = false;
            }
            Destroy(this);
        }
    }
}
