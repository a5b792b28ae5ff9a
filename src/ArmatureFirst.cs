/*
 * On Start, enables the Animator and jumps straight to Clip (default stand) at speed 1, then
 * removes itself.
 */
using UnityEngine;

public class ArmatureFirst : MonoBehaviour {
	float speed = 1f;
	string clip = "stand";
	public string Clip {
		set {
			clip = value;
		}
	}
	private void Start()
	{
		Animator animator = GetComponent<Animator>();
		if (animator)
		{
			animator.enabled = true;
			animator.speed = speed;
			animator.CrossFade(clip, 0);
		}

		Destroy(this);
	}
}
