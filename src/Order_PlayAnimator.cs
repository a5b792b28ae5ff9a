/*
 * OrderData finds or adds an AnimatorCtrl on the animator's object, enables the animator and
 * records the time. Update plays the clip at the given speed once the delay has passed, then
 * removes itself.
 */
using UnityEngine;

public class Order_PlayAnimator : MonoBehaviour {

	private string clip;
	private AnimatorCtrl mono;
	
	private float runTime;
	private float delayTime;
	private float data;
	
	void Update () {
		if (Time.time > runTime + delayTime) {
			mono.AnimatorPlay(clip,data);
			Destroy (this);
		}
	}
	
	public void OrderData (Animator animator,string info, float speed, float delay) {
		mono = animator.GetComponent<AnimatorCtrl>(); //播放脚本			
		if (!mono) {
			mono = animator.gameObject.AddComponent<AnimatorCtrl>();
		}
		if (!animator.enabled)
			animator.enabled = true;
		
		clip = info;
		data = speed;
		
		delayTime = delay;
		runTime = Time.time;
	}
}
