using UnityEngine;

/// <summary>
/// Removes every purgeable buff, helpful or harmful, from the unit's buff list by its index, then
/// removes itself.
/// </summary>
public class Action_PurgeBuff : MonoBehaviour
{
    //驱散增益，减益
	void Start()
	{
		State state = GetComponent<State>();
        int num = 0;
        foreach (GameObject buff in state.buffList)
        {
            if(buff)
			{
				BuffInfo info = buff.GetComponent<BuffInfo>();
				if(info.isPurge)
				{
					state.DeleteSelectBuff(num);
				}
			}
			++num;
        }
		Destroy(this);
	}
}
