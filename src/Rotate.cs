using UnityEngine;

public class Rotate : MonoBehaviour {
	Vector3 angle;
	void Start () {
		angle = transform.eulerAngles;
	}

	/// <summary>
	/// Spins about Y at 100 degrees per second, keeping X and Z.
	/// </summary>
	void Update () {
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
