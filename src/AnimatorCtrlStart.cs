/*
 * Eight frames after Start, re-cross-fades the Animator into walk or stand when AnimatorCtrl's
 * LastClip is one of those and no transition is running, then removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimatorCtrlStart : MonoBehaviour {
	public void Start()
	{
		StartCoroutine(WaitToFrame(8));
	}
	private IEnumerator WaitToFrame(int frame)
	{
		for (int i = 0; i < frame; i++)
		{
			yield return null;
		}
		Animator animator = GetComponent<Animator>();
		AnimatorCtrl mono = GetComponent<AnimatorCtrl>();
		if (!animator.IsInTransition(0))
		{
			switch (mono.LastClip)
			{
				case "walk":
					animator.CrossFade("walk", 0.18f);
					break;
				case "stand":
					animator.CrossFade("stand", 0.15f);
					break;
			}
		}

		Destroy(this);
	}
}
