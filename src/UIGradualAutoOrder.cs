/*
 * Receives pointer clicks on this object through the event system and ignores them.
 */
using UnityEngine;

public class UIGradualAutoOrder : MonoBehaviour , UnityEngine.EventSystems.IPointerClickHandler
{
	#region Unique parameter
	
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
	}
	
	#endregion
}
