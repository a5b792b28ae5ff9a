/*
 * Rebuilds a unit's armature over several frames. StartFrame reads the State on the same object
 * and passes the old armature to an added AutoDestroyTime. It then runs a three-step coroutine
 * chosen by model type, one step per frame, and removes this component when the coroutine ends.
 * Unaction models are reset at once and the component is removed immediately.
 */
using UnityEngine;
using System.Collections;

public class ArmatureModel : MonoBehaviour 
{
	State state;
	public void StartFrame(){
		state=GetComponent<State>();
		DeleteOldArmature(state);
		switch(state.modelType){
		case UnitSpace.ModelType.humanoid:
			StartCoroutine(HumanoidFrame(3));
		break;
		case UnitSpace.ModelType.generic:
			StartCoroutine(GenericFrame(3));
		break;
		case UnitSpace.ModelType.unaction:
			Unit.ResetUnactionModel(state);
			Destroy(this);
		break;
		}
	}
	/// <summary>
	/// Each pass runs one setup step and then yields, so step 1 runs a frame after step 0. With
	/// frame=3, the last step runs on the third frame, just before Destroy.
	/// </summary>
	IEnumerator HumanoidFrame(int frame){
		for(int i=0;i<frame;i++){
			switch(i){
			case 0: Unit.ResetHumanoidAnimator(state,state.action,state.partsModel); break;
			case 1: Unit.ResetHumanoidWeapon(state,state.weaponBone); break;
			case 2: 
				ArmatureDoing mono=state.gameObject.AddComponent<ArmatureDoing>();
				mono.BaseData(state.partsModel,state.weaponBone);
			break;
			}
			yield return null;
		}
		Destroy(this);
	}
	IEnumerator GenericFrame(int frame){
		for(int i=0;i<frame;i++){
			switch(i){
			case 0: Unit.GenericArmature(state); break;
			case 1: 
				Unit.GenericWeapon(state,state.weaponBone);
			break;
			case 2: 
				state.partsBone.ShowModelReneder(LayerMask.NameToLayer("Default"));
			break;
			}
			yield return null;
		}
		Destroy(this);
	}
	/// <summary>
	/// Clearing the reference frees the slot for the new armature, while the old object keeps its
	/// added AutoDestroyTime component.
	/// </summary>
	void DeleteOldArmature(State state){
		if(state.armature){
			state.armature.AddComponent<AutoDestroyTime>();
			state.armature=null;
		}
	}
}
