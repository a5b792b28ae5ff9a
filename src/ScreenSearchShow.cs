/*
 * The first instance registers in Data.searchShow, and later copies destroy themselves.
 * SeachShowToTarget attaches it one unit above a target and shows the camera and collider. Update
 * then waits for IsAidoing, re-enables the target's NavMeshAgent and switches itself off.
 */
using UnityEngine;

public class ScreenSearchShow : MonoBehaviour {
	
	public GameObject showCamera;
	public GameObject showCollider;
	private State state;

	private void Awake () {
		showCamera.SetActive(false);
		showCollider.SetActive(false);
	}
	

	private void Start () {
		if(!Data.searchShow){
			Data.searchShow = this;
		}
		else{
			Destroy(gameObject);
		}
		this.enabled = false;
	}

	private void Update () {
		if(state.IsAidoing){
			state.GetComponent<NavMeshAgent>().enabled = true;
			this.enabled = false;
		}
	}
	
	public void SeachShowToTarget (GameObject target) {
		showCamera.SetActive(true);
		showCollider.SetActive(true);
		
		state = target.GetComponent<State>();
		transform.parent = target.transform;
		transform.localPosition = Vector3.up;
		
		showCollider.GetComponent<RaderCollider>().ParentChange();
		this.enabled = true;
	}
}
