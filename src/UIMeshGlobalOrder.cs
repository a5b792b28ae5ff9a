using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshGlobalOrder : MonoBehaviour,IPointerClickHandler
{


		/// <summary>
		/// Turns a map click into a move order for the controlled unit.
		/// </summary>
		public void OnPointerClick (PointerEventData eventData)
		{
				RaycastHit hit;
				// Starts 100 units above the clicked world point so the downward ray meets the
				// terrain under it.
				Vector3 point = Data.miniCam.ScreenToWorldPoint (eventData.pointerCurrentRaycast.screenPosition) + Vector3.up * 100.0f;		
				// Only hits on pathLayer count; a click that misses leaves movePoint unchanged.
				if (Physics.Raycast (point, -Vector3.up, out hit, float.PositiveInfinity, Data.pathLayer)) {
						// The point becomes the unit's post, as a tap on the ground makes it, so the
						// unit stays there rather than being drawn back to its old post.
						Data.ctrlTarget.GetComponent<State> ().returnLoc = hit.point;
						Data.movePoint = hit.point;
						Data.playerCtrl.GetMonoCtrl ().MoveToLoc (hit.point);
				}
		}
}
