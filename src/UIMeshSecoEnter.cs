/*
 * Shows or hides a preview copy of the local player's model. The first opening instantiates the
 * prefab under Data.levelBase and dresses it to match the player's State; later openings and every
 * closing only toggle the copy together with this object's children.
 */
using UnityEngine;

public class UIMeshSecoEnter : MonoBehaviour
{
	public GameObject prefab;
	private GameObject ctrlCam;

	public void MainCtrlOpen(bool info)
	{
		if (info)
		{
			// The copy is built once and kept in ctrlCam, so later openings reuse it.
			if (!ctrlCam)
			{
				ctrlCam = Instantiate(prefab);
				ctrlCam.name = "main";
				ctrlCam.transform.parent = Data.levelBase;
				MainCtrlEnable(info);
				Animator ctrlAnim;
				State ctrlState = Data.localPlayer.GetComponent<State>();
				PartsBone ctrlPart = ctrlCam.GetComponentInChildren<PartsBone>();
				// Humanoid models get the player's parts and weapon bones plus the boxing
				// controller; generic models load a whole prefab model; unaction leaves the copy
				// unchanged.
				switch (ctrlState.modelType)
				{
					case UnitSpace.ModelType.humanoid:
						// Both arrays are sized to the player's partsModel length before
						// MoviePartsModel fills them.
						ctrlPart.parts = new Transform[ctrlState.partsModel.Length];
						ctrlPart.partPoints = new UnitSpace.PartPoint[ctrlState.partsModel.Length];
						Unit.MoviePartsModel(ctrlPart, ctrlState.partsModel);
						Unit.MovieBonesWeapon(ctrlPart, ctrlState.weaponBone);
						ctrlAnim = ctrlPart.GetComponent<Animator>();
						ctrlAnim.runtimeAnimatorController = Resources.Load("unitCtrl/boxing") as RuntimeAnimatorController;
						ctrlAnim.enabled = true;
						break;
					case UnitSpace.ModelType.generic:
						ctrlPart.fixedModel = Unit.MoviePrefabModel(ctrlPart.transform, ctrlState.modelName);
						// ctrlPart now points at the loaded model's PartsBone, so generType and
						// the weapon bones below refer to that model and not the copy's root.
						ctrlPart = ctrlPart.fixedModel.GetComponent<PartsBone>();
						ctrlAnim = ctrlPart.fixedModel.GetComponent<Animator>();
						ctrlAnim.enabled = true;
						// Only the human subtype receives weapon bones and the boxing controller;
						// fix and puppet keep the loaded model's own controller.
						switch (ctrlPart.generType)
						{
							case UnitSpace.GenerType.fix:
								break;
							case UnitSpace.GenerType.human:
								Unit.MovieBonesWeapon(ctrlPart, ctrlState.weaponBone);
								ctrlAnim.runtimeAnimatorController = Resources.Load("unitCtrl/boxing") as RuntimeAnimatorController;
								break;
							case UnitSpace.GenerType.puppet:
								break;
						}
						break;
					case UnitSpace.ModelType.unaction:
						break;
				}
			}
			else
			{
				MainCtrlEnable(info);
			}
		}
		else
		{
			MainCtrlEnable(info);
		}
	}

	void MainCtrlEnable(bool info)
	{
		// Every direct child of this object is toggled first, then the copy if it exists.
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(info);
		}
		if (ctrlCam)
		{
			ctrlCam.SetActive(info);
		}
	}
}
