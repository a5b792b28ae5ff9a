/*
 * Routes clicks to UIMeshHold by the clicked object's name. On "map", it casts a ray down from
 * above the minimap point onto the path layer to pick a station. "hold" and "move" press their
 * buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshHoldOrder : MonoBehaviour, IPointerClickHandler
{

		public void OnPointerClick (PointerEventData eventData)
		{
				switch (gameObject.name) {
				case "map":
						RaycastHit hit;
						Vector3 point = Data.miniCam.ScreenToWorldPoint (eventData.pointerCurrentRaycast.screenPosition) + Vector3.up * 100.0f;		
						if (Physics.Raycast (point, -Vector3.up, out hit, float.PositiveInfinity, Data.pathLayer)) {
								Data.meshManage.meshHold.StationTarget (hit.point);
						}
						break;
				case "hold":
						Data.meshManage.meshHold.MeshHoldClick ();
						break;
				case "move":
						Data.meshManage.meshHold.MeshMoveClick ();
						break;
				}
		}
}
