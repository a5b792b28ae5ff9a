/*
 * Registers this object's camera as Data.holdCam, then removes itself.
 */
using UnityEngine;

public class UIMeshHoldBase : MonoBehaviour
{

		void Awake ()
		{
				Data.holdCam = camera;
				Destroy (this);
		}
}
