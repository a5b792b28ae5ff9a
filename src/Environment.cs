/*
 * Five seconds after start, wraps each child in a screen/meshReplace instance sized to its
 * renderer bounds, hides children not visible then, adds EnvReneder and removes itself.
 */
using UnityEngine;
using System.Collections;

public class Environment : MonoBehaviour {

	IEnumerator Start () {
		yield return new WaitForSeconds (5.0f);
		int childsCount = 0;
		// Children are copied out first because reparenting them below would change the set being
		// iterated.
		Transform[] childs = new Transform[transform.childCount];
		foreach (Transform child in transform) {
			childs[childsCount] = child;
			childsCount++;
		}

		Object meshReplace = Resources.Load ("screen/meshReplace");
		foreach (Transform child in childs){
			MeshRenderer ren = child.GetComponent<MeshRenderer>();
			Bounds bounds = ren.bounds;
		
			GameObject obj = (GameObject)Instantiate(meshReplace);
			obj.name = child.name;
			obj.transform.position = bounds.center;
			obj.transform.localScale = bounds.max - bounds.min;
			child.parent = obj.transform;

			if(!ren.isVisible) child.gameObject.SetActive(false);
			obj.transform.parent = transform;
			obj.AddComponent<EnvReneder>();		
		}
		Destroy (this);
	}
}
