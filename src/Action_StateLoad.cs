/*
 * Loads saved state into the unit's State, then caps HP and MP at base plus magic, saving any
 * capped value, and removes itself.
 */
using UnityEngine;
using UnitSpace;

//状态读取
public class Action_StateLoad : MonoBehaviour 
{
    //状态读取
    public void LoadUnitState()
    {
		State state = GetComponent<State>();
		SaveMapUnit.LoadState(state);

		if(state.HP > state.HPBase + state.HPMagic)
		{
			state.HP = state.HPBase + state.HPMagic;
			SaveMapUnit.SaveUnitHP(state.prefabId,state.HP);
		}
		if(state.MP > state.MPBase + state.MPMagic)
		{
			state.MP = state.MPBase + state.MPMagic;
			SaveMapUnit.SaveUnitMP(state.prefabId,state.MP);
		}

        Destroy(this);
    }
}
