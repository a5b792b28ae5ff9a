/*
 * Registers this object's camera as Data.globalCam, then removes itself.
 */
using UnityEngine;

public class UIMeshGlobalBase : MonoBehaviour
{


		void Awake ()
		{
				Data.globalCam = camera;
				Destroy (this);
		}
}
