using UnityEngine;

public class Rotate : MonoBehaviour {
	// Degrees per second about each axis.
	public Vector3 axis = new Vector3(0, 100, 0);
	Vector3 angle;
	void Start () {
		angle = transform.eulerAngles;
	}

	/// <summary>
	/// Spins by axis every second; by default about Y at 100 degrees per second, keeping X and Z.
	/// </summary>
	void Update () {
		angle += axis * Time.deltaTime;
		transform.eulerAngles = angle;
	}
}
