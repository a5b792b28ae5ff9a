/*
 * Plays a unit's Animator by clip name, with a speed and cross-fade time for each clip. The
 * component disables itself in Awake and is switched on only as a short delay: after three enabled
 * frames, Update replays the parent State's lastAction. PlayerAnimator checks requests against the
 * parent State before calling AnimatorPlay, while PlayerAnimatorForce switches at once with no
 * checks.
 */
using UnityEngine;
using UnitSpace;

public class AnimatorCtrl : MonoBehaviour {
	private Animator anim;
	private string lastClip;
	private GameObject deathManage;

	public GameObject DeathManage {
		set {
			deathManage = value;
		}
	}
	int count = 0;
	public string LastClip {
		get {
			return lastClip;
		}
	}
	void Awake () {
		anim = GetComponent<Animator>();
		enabled = false;
	}

	void Update () {
		count += 1;
		// Fires on the third enabled frame, then switches itself off again.
		if (count == 3)
		{
			State state = transform.parent.GetComponent<State>();
			count = 0;
			enabled = false;
			AnimatorPlay(state.lastAction, state.lastSpeed);
		}
	}

	public void PlayerLastAction()
	{
		if (anim && transform.parent)
		{
			State state = transform.parent.GetComponent<State>();
			if(state && state.modelType != ModelType.unaction)
			{
				enabled = true;
			}
		}
	}
	public void PlayerAnimator(string clip, float speed)
	{
		State state = transform.parent ? transform.parent.GetComponent<State>() : null;
		if(!anim || !anim.enabled || !transform.parent || state.modelType == ModelType.unaction)
		{
			return;
		}
		// A walk request is dropped when the unit is within 0.5 of its target on the XZ plane.
		if(clip == "walk" && (DataCount.DistanceAxisXZ(state.transform.position, state.targetLoc) < 0.5f))
		{
			return;
		}
		AnimatorPlay(clip, speed);
	}

	public void PlayerAnimatorForce(string clip, float speed)
	{
		if(!anim || !anim.enabled)
		{
			return;
		}
		anim.speed = speed;
		anim.CrossFade(clip, 0f);
	}

	public void AnimatorPlay(string clip, float speed)
	{
		switch (clip)
		{
			case "injured":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "stand":
				anim.speed = speed;
				// During a transition, stand and walk are not cross-faded now; enabling Update
				// replays the State's lastAction three frames later.
				if (anim.IsInTransition(0))
				{
					enabled = true;
				} else {
					anim.CrossFade(clip, 0.15f);
				}
			break;
			case "walk":
				// Speed 4 with a current state length of 2 gives 4 / (2 + 2) = 1; the length is
				// that of the state being left.
				anim.speed = speed / (anim.GetCurrentAnimatorStateInfo(0).length + 2);
				if (anim.IsInTransition(0))
				{
					enabled = true;
				} else{
					anim.CrossFade(clip, 0.18f);
				}
			break;
			case "attack1":
				// A repeated attack1 goes to "attack1 0" instead, and lastClip then becomes
				// "attack1 0", so repeated attacks alternate between the two states.
				if (lastClip == "attack1")
				{
					AnimatorPlay("attack1 0", speed);
					return;
				}
				// Speed 0.5 with a current state length of 2 gives 1.
				anim.speed = speed * anim.GetCurrentAnimatorStateInfo(0).length;
				anim.CrossFade(clip, 0.15f);
			break;
			case "attack1 0":
				anim.speed = speed * anim.GetCurrentAnimatorStateInfo(0).length;
				anim.CrossFade(clip, 0.15f);
			break;
			case "attack2":
				if (lastClip == "attack2")
				{
					AnimatorPlay("attack2 0", speed);
					return;
				}
				anim.speed = speed * anim.GetCurrentAnimatorStateInfo(0).length;
				anim.CrossFade(clip, 0.15f);
			break;
			case "attack2 0":
				anim.speed = speed * anim.GetCurrentAnimatorStateInfo(0).length;
				anim.CrossFade(clip, 0.15f);
			break;
			case "spell1":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "spell2":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "delay1":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "delay2":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "death":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
			case "relive":
				anim.speed = speed;
				anim.CrossFade(clip, 0.15f);
			break;
		}
		// Also set for names that match no case.
		lastClip = clip;
	}
	private void ReliveComplete()
	{
		if (deathManage)
		{
			Action_Death death = deathManage.GetComponent<Action_Death>();
			death.UnitSureRelive();
		}
	}
}
