/*
 * Saves the unit's State, then caps HP and MP at base plus magic, saves those capped values
 * separately, and removes itself.
 */
using UnityEngine;
using UnitSpace;

//状态保存
public class Action_StateSave : MonoBehaviour
{
    //状态保存
    public void SaveUnitState()
    {
		State state = GetComponent<State>();
		SaveMapUnit.SaveState(state);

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
