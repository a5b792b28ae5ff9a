using UnityEngine;

/// <summary>
/// This class currently has no behaviour.
/// </summary>
public class ScreenGoodsSell : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
