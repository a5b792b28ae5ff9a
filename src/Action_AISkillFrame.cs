/*
 * Waits one frame, then starts the Action_AISkill on the same object and removes itself;
 * SkillAssign adds it so start-up follows the data assignment.
 */
using UnityEngine;
using System.Collections;

public class Action_AISkillFrame : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine(WaitFromFrame(1));
	}
	
    IEnumerator WaitFromFrame(int frame)
    {
        for (int i = 0; i < frame; ++i)
        {
            yield return null;
        }

        Action_AISkill mono = GetComponent<Action_AISkill>();
		mono.StartAISkill();
        GameObject.Destroy(this);
    }
}
