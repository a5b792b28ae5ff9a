/*
 * Arrival sensor on a boss point. When its target enters, it calls ReadyToTurn on the parent's
 * ScreenBossMono and removes this component so the arrival counts once.
 */
using UnityEngine;

public class ScreenBossCollider : MonoBehaviour
{
       public GameObject target;
	
	void OnTriggerEnter (Collider other)
    {
        if (other.gameObject == target)
        {
            ScreenBossMono boss = transform.parent.GetComponent<ScreenBossMono>();
            boss.ReadyToTurn(target);
            Destroy(this);
        }
	}
}
