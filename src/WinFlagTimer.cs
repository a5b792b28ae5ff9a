/*
 * Destroys its GameObject once the countdown set by DelayTime drops below zero.
 */
using UnityEngine;

public class	WinFlagTimer : MonoBehaviour{
	private	float 	delayTime;
	
	public	void	DelayTime(float time){
		delayTime = time;
	}
	
	void Update () {
		delayTime -= Time.deltaTime;
		if(delayTime < 0){
			Object.Destroy(gameObject);
		}
	}
}
