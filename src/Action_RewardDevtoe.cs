using UnityEngine;

/// <summary>
/// Makes sure the trigger controller carries a Death_RewardDevtoe, copying no settings, then
/// removes itself.
/// </summary>
public class Action_RewardDevtoe : MonoBehaviour
{
    //惩奖；【执行】-【惩奖】
	void Start()
	{
		State state = GetComponent<State>();
		Death_RewardDevtoe money = state.triggerCtrl.GetComponent<Death_RewardDevtoe>();
		if(!money)
		{
			money = state.triggerCtrl.gameObject.AddComponent<Death_RewardDevtoe>();
		}
		Destroy(this);
	}
}
