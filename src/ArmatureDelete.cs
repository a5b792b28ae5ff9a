/*
 * Five seconds after ResetTime, if the unit's State is off screen, hands its armature and radar
 * mark to AutoDestroyTime, or drops the unit from the create queue when it has no armature. The
 * component then removes itself either way.
 */
using UnityEngine;

public class ArmatureDelete : MonoBehaviour {
	private float runTime;

    public void ResetTime()
    {
        runTime = Time.time;
    }

    public void Delete()
    {
    	Destroy(this);
    }
	private void Update()
	{
		if(Time.time > runTime + 5f)
		{
			State roleState = GetComponent<State>();
			if (!roleState.IsOnScren)
			{
				if (roleState.armature)
    			{
					roleState.armature.AddComponent<AutoDestroyTime>();
					roleState.armature = null;
				}else{
					Data.modelManager.RemoveOnCreate(gameObject);
				}
				if (roleState.raderMark)
				{
					roleState.raderMark.gameObject.AddComponent<AutoDestroyTime>();
					roleState.raderMark = null;
				}
			}
	        Delete();
        }
    }
}
