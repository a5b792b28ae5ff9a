/*
 * Fades a black RawImage on this object in, holds it, then fades it out, notifying an optional
 * trigger object at each phase through SendMessage. Enter resets the colour to transparent black
 * and starts a coroutine that waits three frames, then enables this component, the Button and the
 * image. Update then moves through the enter, stand and exit flags in turn, restarting runTime at
 * each switch, and finally disables everything again so Update stops.
 */
using UnityEngine;
using System.Collections;
public class UIGradualAuto : MonoBehaviour
{
	#region Public parameter

	public GameObject Trigger{ set { trigger = value; } }
	
	#endregion
	
	#region Private parameter
	
	private GameObject		trigger;
	private GUITexture 		blackIcon;

	private float 			enterTime  	= 1.0f;
	private float 			standTime  	= 1.0f;
	private float 			exitTime   	= 1.0f;
	private float 			lerpData   	= 0.5f;
	private float 			runTime;
	
	private UnityEngine.UI.Button button;
	private UnityEngine.UI.RawImage rawImage;
	private Color color;
	
	private bool isEnter;
	private bool isStand;
	private bool isExit;
	
	#endregion
		
	#region Unique parameter
	
	/// <summary>
	/// Yields once per frame, so Enter's argument of 3 resumes after three frames; runTime is
	/// stamped only then, so the fade starts at zero alpha.
	/// </summary>
	private IEnumerator WaitFromFrame(int frame)
	{
		int _count = 0;
		
		while(_count < frame)
		{
			yield return null;
			
			++_count;
		}
		
		runTime = Time.time;
		isEnter = true;
		
		ImageEnable(true);
		
		if(trigger)
		{
			trigger.SendMessage("EnterBlackEnter", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update()
	{
		if(isEnter)
		{
			float _diff = (Time.time - runTime) / enterTime;
			// Lerp clamps t to 0..1, so alpha stops exactly at lerpData and the equality test can
			// pass; with enterTime 1, alpha is 0.5 after half a second.
			_diff = Mathf.Lerp(0.0f, lerpData, _diff);
			
			color.a = _diff;
			
			rawImage.color = color;
			
			if(_diff == lerpData)
			{
				if(trigger)
				{
					trigger.SendMessage("EnterBlackStand", SendMessageOptions.DontRequireReceiver);
				}
				
				isEnter = false;
				isStand	= true;
				
				runTime = Time.time;
			}
		}
		
		if(isStand)
		{
			float _diff = (Time.time - runTime) / standTime;
			
			if(_diff >= 1.0f)
			{
				if(trigger)
				{
					trigger.SendMessage("EnterBlackExit", SendMessageOptions.DontRequireReceiver);
				}
				
				isStand = false;
				isExit	= true;
				
				runTime = Time.time;
			}
		}
		
		if(isExit)
		{
			float _diff = (Time.time - runTime) / exitTime;
			_diff = Mathf.Lerp(lerpData, 0.0f, _diff);
			
			color.a = _diff;
			
			rawImage.color = color;
			
			if(_diff == 0.0f)
			{
				if(trigger)
				{
					trigger.SendMessage("ExitBlackOver", SendMessageOptions.DontRequireReceiver);
				}
					
				isExit = false;
				
				// Clearing trigger means a later parameterless Enter notifies nobody.
				trigger = null;
				
				ImageEnable(false);
			}
		}
	}
	
	public void Enter()
	{
		StartCoroutine(WaitFromFrame(3));
		
		button 		= GetComponent<UnityEngine.UI.Button>();
		
		rawImage 	= GetComponent<UnityEngine.UI.RawImage>();
		
		color		= Color.black;
		color.a		= 0.0f;
		
		rawImage.color = color;
		
		// Sets the fade target to fully opaque, replacing the 0.5 default.
		lerpData = 1.0f;
	}

	public void Enter(GameObject data)
	{
		trigger = data;
		
		Enter();
	}
	
	private void ImageEnable(bool info)
	{
		enabled = info;

		button.enabled = info;
		
		rawImage.enabled = info;
	}
	#endregion
}
