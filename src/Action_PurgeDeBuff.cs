using UnityEngine;

/// <summary>
/// Removes only harmful buffs that are purgeable from the unit's buff list, by index, then removes
/// itself.
/// </summary>
public class Action_PurgeDeBuff : MonoBehaviour
{
    //驱散减益
	void Start()
	{
		State state = GetComponent<State>();
		BuffInfo info;
		int num = 0;
		foreach(GameObject buff in state.buffList)
		{
			if(!buff){ ++num; continue; }
			info = buff.GetComponent<BuffInfo>();
			if(info.isDeBuff && info.isPurge)
			{
				state.DeleteSelectBuff(num);
			}
			++num;
		}
		Destroy(this);
	}
}
