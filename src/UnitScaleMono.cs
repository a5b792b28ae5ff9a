/*
 * Scales the parent object uniformly to a target size, holds it, then scales it back and removes
 * itself. ScaleChangeTime records the size to return to and starts a 1.5 s transition after an
 * optional delay. When lastTime runs out, BaseScale starts the 1.5 s return. Both transitions
 * block the unit's skills for that time through UnitBuff.NoUseSkillUnit.
 */
using UnityEngine;

public class UnitScaleMono : MonoBehaviour
{
	public float    staScale                = 0;
	public float    endScale                = 0;

	public float    curScale                = 0;

	public bool     isForm                  = false;

	public bool     isToForm                = false;
	public bool     isFormTo                = false;

	public bool     isOnScale               = false;
	public bool     isOnDelay               = false;

	private float   lastTime                = 0f;
	private float   runTime                 = 0f;
	private float   delayTime               = 0f;
	private float   scaleTime               = 1.5f;
	
	void Update ()
	{
		if(isOnScale)
		{
			// lastTime counts down from the ScaleChangeTime call, including any delay.
			lastTime -= Time.deltaTime;
			if(lastTime < 0)
			{
				isOnScale = false;
				BaseScale();
			}
		}
		
		if(isOnDelay)
		{
			delayTime -= Time.deltaTime;
			if(delayTime < 0)
			{
				isOnDelay = false;
			}
		}
		
		if(isOnDelay)
		{
			return;
		}
		
		if(isFormTo)
		{
			// runTime is set at the call, so delay time counts toward the 1.5 s; after a 1 s delay
			// the size jumps about two thirds of the way at once. Mathf.Lerp clamps, so later
			// frames hold the end size.
			float mTime = (Time.time - runTime)/scaleTime;
			float mScale = Mathf.Lerp(curScale,endScale,mTime);
			transform.parent.localScale = new Vector3(mScale,mScale,mScale);
			if(mTime >= 1)
			{
				transform.parent.localScale = new Vector3(endScale,endScale,endScale);
				isFormTo = false;
			}
		}
		
		if(isToForm)
		{
			float mTime = (Time.time - runTime)/scaleTime;
			float mScale = Mathf.Lerp(curScale,staScale,mTime);
			transform.parent.localScale = new Vector3(mScale,mScale,mScale);
			if(mTime >= 1)
			{
				transform.parent.localScale = new Vector3(staScale,staScale,staScale);
				Destroy(this);
				isToForm = false;
			}
		}
	}
	
	public void ScaleChangeTime(float scaleData, float lastData, float delayData)
	{
		
		// staScale is captured only when isForm is false and no scale effect is running; otherwise
		// the size to return to stays whatever was stored before.
		if(!isForm && !isOnScale && !isToForm)
		{
			staScale = transform.parent.localScale.x;
		}
		
		// Only the x component is read, which assumes uniform scale; a call during a transition
		// starts from the current size.
		curScale = transform.parent.localScale.x;
		endScale = scaleData;
			lastTime = lastData;
		delayTime = delayData;
		
		isOnScale = true;
		isFormTo = true;
		isToForm = false;
		runTime = Time.time;
		
		if(delayTime > 0)
		{
			isOnDelay = true;
		}
		
		UnitBuff.NoUseSkillUnit(transform.parent.gameObject,scaleTime);
	}
	
	public void BaseScale()
	{
		curScale = transform.parent.localScale.x;
		isFormTo = false;
		isToForm = true;
		runTime = Time.time;
		
		UnitBuff.NoUseSkillUnit(transform.parent.gameObject,scaleTime);
	}
}
