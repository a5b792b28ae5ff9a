using UnityEngine;

public class UIMeshSpllLine : MonoBehaviour {
    public Transform target;
    private Transform thisT;

    void Start() {
        thisT = transform;
    }
	// Update is called once per frame
	void Update () {
        // Keeps its own height so the line turns only around the vertical axis.
        thisT.LookAt(new Vector3(target.position.x, thisT.position.y, target.position.z));
	}
}
