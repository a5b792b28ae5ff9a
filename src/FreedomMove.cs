/*
 * Creates an extra camera one depth above the main camera, copying its view settings, and moves it
 * back and forth between two points at a fixed speed until deleted. BaseData must run before
 * Start, which reads the points and speed.
 */
using UnityEngine;

public class FreedomMove : MonoBehaviour {

	private Vector3 staLoc;
	private Vector3 endLoc;
	private Transform cameraT;
	private bool isBack = false;

	private float moveSpeed;
	private float distance;
	private float runTime,delayTime,time;

	private GameObject data;

	void Start () {
		distance = Vector3.Distance(staLoc, endLoc);
		// This is the number of seconds per leg; for example, 20 units at speed 5 gives 4.
		delayTime = distance / moveSpeed;
		runTime = Time.time;
		data = new GameObject("StartCam", new System.Type[] {typeof(Camera)});
		cameraT = data.transform;
		cameraT.position = staLoc;
		data.transform.rotation = Data.cameraCtrl.transform.rotation;
		data.transform.parent = Data.levelBase;
	
		Camera camOne = Data.cameraCtrl.camera;
		Camera camTwo = data.GetComponent<Camera>();
		camTwo.depth = camOne.depth + 1;		
		camTwo.cullingMask = camOne.cullingMask;
		camTwo.fieldOfView = camOne.fieldOfView;
		camTwo.nearClipPlane = camOne.nearClipPlane;
		camTwo.farClipPlane = camOne.farClipPlane;

		Data.cameraCtrl.LaunchCamera(false);
	}
	
	public void BaseData(Vector3 start, Vector3 end, float speed){
		staLoc = start;
		endLoc = end;
		moveSpeed = speed;
	}

	public void Delete () {
		Destroy (data);
		Destroy (this);
	}

	void Update () {
		if (cameraT) {
			time = (Time.time - runTime) / delayTime;
			if(isBack) cameraT.position = Vector3.Lerp(endLoc, staLoc, time);
			else cameraT.position = Vector3.Lerp (staLoc, endLoc, time);
			// Lerp clamps past 1, so the camera rests at the far end until the flip restarts the
			// leg timer in the other direction.
			if(time > 1) {
				isBack = !isBack;
				runTime = Time.time;
			}
		} else Destroy(this);
	}
}
