/*
 * Each frame calls SaveMapUnit.SaveUnitPart with the next part count until it returns true, then
 * removes itself; BaseData supplies the inputs.
 */
using UnityEngine;
using UnitSpace;

public class ExtraUnitSave : MonoBehaviour {

	private ExtraSave save;
	private int prefabId = 0;
	private int count = 0;
	
	void Update () {
		while (!SaveMapUnit.SaveUnitPart(save, prefabId, count)) {
			count++;
			return;
		}
		
		Destroy (this);
	}

	public void BaseData(ExtraSave extraSave, int index){
		save = extraSave;
		prefabId = index;
	}

}
