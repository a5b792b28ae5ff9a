/*
 * Loads the real mesh for one ScreenDesign entry when this placeholder becomes visible and
 * destroys it when it becomes invisible.
 */
using UnityEngine;

public class RenederOnScreen : MonoBehaviour {

	public int index = 0;
	private GameObject trueMesh;

	public int Index {
		get {
			return index;
		}
		set {
			index = value;
		}
	}

	void OnBecameVisible () {
		if (!trueMesh) {
			ScreenDesign design = transform.parent.GetComponent<ScreenDesign>();
			// index selects the same slot in names, points, angles and scales, so it must be valid
			// for all four.
			trueMesh = (GameObject)Instantiate(Resources.Load(design.path + "/" + design.names[index]));
			trueMesh.name = null;
			trueMesh.transform.position = design.points[index];
			trueMesh.transform.eulerAngles = design.angles[index];
			trueMesh.transform.localScale = design.scales[index];
			trueMesh.transform.parent = Data.levelBase;
		}else trueMesh.SetActive (true);
	}

	void OnBecameInvisible () {
		if (trueMesh) {
			GameObject temp = trueMesh;
			trueMesh = null;
			Destroy (temp);
		}

	}
}
