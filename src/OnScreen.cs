/*
 * Tracks whether a unit, the parent's State, is on screen through this renderer's visibility
 * callbacks, and manages its floating bar. PlayCameraJudge enables the renderer and
 * StopCameraJudge disables it, switching tracking on and off, since Unity only sends visibility
 * events for enabled renderers. Becoming visible sets State.IsOnScren, names the unit once and
 * creates the bar or cancels its pending removal. Becoming invisible clears the flag and schedules
 * removal through a UIMeshBloorDelete component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitSpace;

public class OnScreen : MonoBehaviour {

	/// <summary>
	/// When true, visibility events still request the model but leave IsOnScren and the bar alone.
	/// </summary>
	public bool stop = true;
	public bool showOnScreen = false;
	public bool showOnFog = false;
	public bool stopBloorBar = false;
	public bool isAppear = false;

	private FOWRenderers renderers;
	private UIMeshBloorDelete delete = null;
	private static Dictionary<string, int> dc;

	void Awake () {
		stop = true;
		renderer.enabled = false;
	}

	public void ResetOnScreen(){
		DisappearOnScreen ();
		PlayCameraJudge ();
	}

	public void DisappearOnScreen () {
		State state = transform.parent.GetComponent<State> ();
		state.IsOnScren = false;
		if(state.meshBloor) {
			Destroy(state.meshBloor.gameObject);
		}	
		StopCameraJudge ();
	}

	public void StopCameraJudge () {
		DeleteBloorBar ();
		stop = true;
		renderer.enabled = false;
	}

	public void PlayCameraJudge () {
		stop = false;
		renderer.enabled = true;
	}

	public void MeshBloorAdd () {
		State state = transform.parent.GetComponent<State> ();
		if (state.IsHideBar || !state.IsOnScren)
						return;
		if (!state.meshBloor) {
			// A bar that already exists only needs any pending delete timer removed.
			MeshBloorCreate ();
		}else if(delete) Destroy (delete);
	}

	public void DeleteBloorBarReady () {
		delete = GetComponent<UIMeshBloorDelete> ();
		// Reuses an existing timer component, so repeated invisibility restarts one countdown
		// instead of adding several.
		if (!delete) delete = gameObject.AddComponent<UIMeshBloorDelete> ();
		delete.ResetTime ();
	}

	public void DeleteBloorBar () {
		State state = transform.parent.GetComponent<State> ();
		// A unit back on screen keeps its bar.
		if (state.IsOnScren || !state.meshBloor)
			return;
		if (delete) {
			delete.Delete();
			delete = null;
		}
		if(state.meshBloor) state.meshBloor.DeleteBloor();
	}

	void Show () {
		State state = transform.parent.GetComponent<State>();
		state.IsOnScren = true;
	}

	void OnBecameVisible () {
		if (delete) {
			delete.Delete ();
			delete = null;
		}
		State state = transform.parent.GetComponent<State>();
		ArmatureEnable arm = state.GetComponent<ArmatureEnable> ();
		if(!arm) arm = state.gameObject.AddComponent<ArmatureEnable>();

		// This runs before the stop check, so the model is requested even while tracking is off.
		if(!state.armature && !state.GetComponent<ArmatureMark>()) Data.modelManager.ApplyToCreate(state);
		if (stop || state.IsOnScren) {
			return;
		}
		state.IsOnScren = true;

		UnitFirstOnScreen (state);

		MeshBloorAdd ();
	}

	void UnitFirstOnScreen (State state) {
		// isAppear limits naming to the first appearance per component.
		if (isAppear) return;
		isAppear = true;
		state = transform.parent.GetComponent<State> ();
		state.unitName = UnitName (state);
	}

	void OnBecameInvisible () {
		State state = transform.parent.GetComponent<State> ();
		// Living units stop animating off screen; dead ones keep their animator running.
		if(state.armature && !state.IsDead) {
			Animator anim = state.armature.GetComponent<Animator>();
			if(anim) anim.enabled = false;
		}
		state.DeleteCircle();
		if (stop || !state.IsOnScren)
						return;
		state.IsOnScren = false;

		DeleteBloorBarReady ();
	}
	
	void MeshBloorCreate () {
		State state = transform.parent.GetComponent<State> ();
		GameObject mBloorO;
		// AP and MP both use the bloorMagic prefab and NULL uses bloorOnly; any other type creates
		// no bar. Each name is reset to the prefab name to drop the suffix Instantiate adds.
		switch (state.consumeType) {
			case ConsumeType.AP :
				mBloorO = (GameObject)Instantiate(Data.meshManage.bloorMagic);
				mBloorO.transform.SetParent(Data.levelBase);
				mBloorO.name = Data.meshManage.bloorMagic.name;
				state.meshBloor = mBloorO.GetComponent<UIMeshBloor>();
				state.meshBloor.BaseData(state);
				state.meshBloor.enabled = true;
				break;
			case ConsumeType.MP :
				mBloorO = (GameObject)Instantiate(Data.meshManage.bloorMagic);
				mBloorO.transform.SetParent(Data.levelBase);
				mBloorO.name = Data.meshManage.bloorMagic.name;
				state.meshBloor = mBloorO.GetComponent<UIMeshBloor>();
				state.meshBloor.BaseData(state);
				state.meshBloor.enabled = true;
				break;
			case ConsumeType.NULL :
				mBloorO = (GameObject)Instantiate(Data.meshManage.bloorOnly);
				mBloorO.transform.SetParent(Data.levelBase);
				mBloorO.name = Data.meshManage.bloorOnly.name;
				state.meshBloor = mBloorO.GetComponent<UIMeshBloor>();
				state.meshBloor.BaseData(state);
				state.meshBloor.enabled = true;
				break;
		}
	}

	public string UnitName (State state) {
		// Only non-mirror units read from XML get a looked-up name, chosen by the first path
		// segment; for example, "levelData/x" uses Data.LevelUnitName(dataId). Other prefixes keep
		// the current name.
		if (!UnitBase.IsMirrorImage (state.gameObject) && state.unitData == UnitData.XMLFILE) {
			string[] filePath = state.filePath.Split ("/"[0]);
			switch (filePath[0]) {
				case "levelData":
					state.unitName = Data.LevelUnitName (state.dataId.ToString ());
					break;
				case "xmlFile":
					state.unitName = Data.BaseUnitName (state.dataId.ToString ());
					break;
			}
		}
		return state.unitName;
	}
}
