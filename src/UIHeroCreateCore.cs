/*
 * Pulls its children together for the soul-core effect. It stays disabled until it is enabled from
 * outside. Each frame it then spins every child around its own start position at 60°/s and draws
 * it inward. After 3 s it plays its own particles, stops the children's and disables itself.
 */
using UnityEngine;

public class UIHeroCreateCore : MonoBehaviour {
	
	public float delayTime = 3;			
	private Transform thisT;
	private Vector3 toLoc;
	private Vector3[] fromLoc;
	private float storeTime;		//临时运行时间明暗
	private float runTime;
	private float speed = 60;
	
	private void Awake(){
		enabled = false;
	}
	
	private void Start(){
		thisT = transform;
		toLoc = thisT.position;
		fromLoc = new Vector3[thisT.childCount];
		int A = 0;
		foreach(Transform t in thisT){
			fromLoc[A] = t.position;
			A++;
		}
	}
	
	private void OnEnable(){
		delayTime = 3;
		runTime = Time.time;
		storeTime = delayTime;
	}
	
	private void Update(){
		int A = 0;
		delayTime -= Time.deltaTime;
		foreach(Transform t in thisT){
			t.RotateAround(toLoc, Vector3.up, speed * Time.deltaTime);
			// delayTime counts down, so the pull grows stronger each frame, and Lerp stops at 1.
			t.position = Vector3.Lerp(t.position, toLoc, Time.deltaTime / delayTime);
			A ++;
		}
		if(Time.time > runTime + storeTime){
			particleSystem.Play();
			foreach(Transform t in thisT){
				t.particleSystem.Stop();
			}
			enabled = false;
		}
	}
}
