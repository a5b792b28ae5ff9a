/*
 * Opens the mesh interface for the current control target when its object is clicked.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshSecoEnterOrder : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Data.meshManage.OpenInterface(Data.ctrlTarget);
		
	}


}
