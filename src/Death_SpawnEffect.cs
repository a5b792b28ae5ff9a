/*
 * On the parent's death, this plays each configured effect on it, sized by the entry and destroyed
 * after the particle duration. Without a TriggerCtrl, the component removes itself instead.
 */
using UnityEngine;
using UnitSpace;

public class Death_SpawnEffect : MonoBehaviour {

	void Start () {
		target = transform.parent.gameObject;
		TriggerCtrl trigger = GetComponent<TriggerCtrl>();
		if (trigger) {
			trigger.AddEventString (ref trigger.deathEvent, "SpawnEffect");
		} else {
			Destroy(this);//单体创建新特效删除mono
		}
	}

	public SpawnEffect[] spawnEffect;
	private GameObject target;
	void SpawnEffectTrigger () {
		foreach (SpawnEffect effect in spawnEffect) {
			GameObject obj = Unit.CreateMagicEffect (target, effect.effect, effect.point);
			obj.particleSystem.startSize = effect.size;
			obj.AddComponent<AutoDestroyTime>().deleteTime = obj.particleSystem.duration;
		}
	}
}
