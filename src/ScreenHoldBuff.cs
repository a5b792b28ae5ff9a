/*
 * Applies every buff in holdBuffs to one unit's State on its first Start, then removes itself as a
 * one-shot helper.
 */
using UnityEngine;

public class ScreenHoldBuff : MonoBehaviour 
{
	public State state;
	public GameObject[] holdBuffs;

	int count = 0;


	void Start () 
	{
		foreach (GameObject buff in holdBuffs) 
		{
			state.AddUnitBuff(buff);
		}
		Destroy(this);
	}
}
