/*
 * Refreshes one buff's effect on a list of units, at most one live unit per frame, and skips
 * destroyed entries within the same frame. It removes itself once the list is exhausted.
 */
using UnityEngine;

public class ScreenHoldReset : MonoBehaviour 
{
	public BuffInfo buffInfo;
	public GameObject[] buffUnits;

	State state;

	int count = 0;

	void Update()
	{
		while(count < buffUnits.Length)
		{
			if(!buffUnits[count])
			{
				count++;
				continue;
			}

			state = buffUnits[count].GetComponent<State>();
			state.ResetBuffEffectNoUI(buffInfo);
			count++;
			return;
		}

		Destroy(this);
	}
}
