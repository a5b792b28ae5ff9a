/*
 * Fades a full-screen GUITexture overlay in and out. Enter builds the overlay at alpha 0, and
 * Update raises it to 0.5 over last seconds. Exit lowers it back to 0 and then disables the
 * component. At the end of each fade, the camera's culling mask is set to the given layer mask and
 * the overlay is sent the matching trigger name plus Trigger.
 */
using UnityEngine;

public class ScreenGradual : MonoBehaviour 
{
	LayerMask layerMask;
	string eventTrigger = string.Empty;
	string enterTrigger = string.Empty;
	string exitTrigger = string.Empty;
	float runTime, lastTime;
	Color color;
	GameObject gradual;
	bool isEnter, isExit;

	//--------------------------------------
	public string EventTrigger
	{
		set{ eventTrigger = value; }
	}

	public string EnterTrigger
	{
		set{ enterTrigger = value; }
	}

	public string ExitTrigger
	{
		set{ exitTrigger = value; }
	}


	//-------
	void Awake () 
	{
		// Update runs only between Enter and the end of a fade out.
		enabled = false;
	}//***

	void Update () 
	{
		if(isEnter)
		{
			float alpha = Mathf.Lerp(0f, 0.5f, (Time.time - runTime)/lastTime);
			// Lerp clamps its factor, so the exact comparison holds once the fade time has passed:
			// last 2 gives 0.25 after 1 s and 0.5 from 2 s on.
			if(alpha == 0.5f)
			{
				isEnter = false;
				Camera.main.cullingMask = layerMask;
				
				if(enterTrigger.Length > 0)
				{
					gradual.SendMessage(enterTrigger + "Trigger"); 
				}
			}
			color.a = alpha;
			gradual.guiTexture.color = color;
				
		}

		if(isExit)
		{
			float alpha = Mathf.Lerp(0.5f, 0f, (Time.time - runTime)/lastTime);
			if(alpha == 0f)
			{
				isExit = false;
			    Camera.main.cullingMask = layerMask;
				
				if(exitTrigger.Length > 0)
				{
					gradual.SendMessage(exitTrigger + "Trigger"); 
				}
				
				enabled = false;
			}
			color.a = alpha;
			gradual.guiTexture.color = color;
		}
	}//***

	//--------------------------------------
	public void Enter(Texture image, float last, int depth, LayerMask layer)
	{
		runTime = Time.time;
		isEnter = true;
		lastTime = last;
		layerMask = layer;

		gradual = new GameObject("gradual", typeof(GUITexture));
		gradual.layer = LayerMask.NameToLayer("guiLabel");
		gradual.guiTexture.texture = image;
		gradual.guiTexture.pixelInset = new Rect(0,0,Screen.width, Screen.height);
		color = gradual.guiTexture.color;
		color.a = 0f;
		gradual.guiTexture.color = color;
		gradual.transform.position = Vector3.forward * depth;
		gradual.transform.parent = Data.levelBase;

		enabled = true;

		if(eventTrigger.Length > 0)
		{
			gradual.AddComponent(eventTrigger); 
		}
	}//***

	public void Exit(float last, LayerMask layer)
	{
		runTime = Time.time;
		isExit = true;
		lastTime = last;
		layerMask = layer;
	}//***

	//----
	public void Delete()
	{
		if(gradual) Destroy(gradual);
	}//***
}
