/*
 * Activates the assigned level object on the first Start, then removes this component.
 */
using UnityEngine;

public class ScreenLaunch : MonoBehaviour 
{
	public GameObject level;

	void Start () 
	{
		level.SetActive(true);
		Destroy(this);
	}
}
