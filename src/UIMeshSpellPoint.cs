using UnityEngine;

public class UIMeshSpellPoint : MonoBehaviour {
    private Transform target;

    public Transform Target {
        set {
            target = value;
            // Snaps at once, so the marker is in place before its first Update.
            transform.position = target.position;
        }
    }
    private Transform thisT;
    // Use this for initialization
    void Start () {
        thisT = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // Follows the target every frame, so a target must be set first.
        thisT.position = target.position;
    }
}
