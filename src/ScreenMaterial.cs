/*
 * Enables the renderer, then on first becoming visible swaps in the parent ScreenDesign's shared
 * material and removes itself.
 */
using UnityEngine;

public class ScreenMaterial : MonoBehaviour 
{
	void Start () 
	{
		renderer.enabled = true;
	}
	
	void OnBecameVisible()
	{
		ScreenDesign d = transform.parent.GetComponent<ScreenDesign>();
		renderer.sharedMaterial = d.shareMat;
		Destroy(this);
	}
}
