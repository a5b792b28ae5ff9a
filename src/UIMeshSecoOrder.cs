/*
 * Secondary-menu button that sends its object name to MeshMainClick, so names like exit, set or
 * mainUI_role pick the action, and toggles its hover highlight.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshSecoOrder : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	public Image enter;
	public void OnPointerClick(PointerEventData eventData)
	{
		Data.meshManage.meshSeco.MeshMainClick(gameObject.name);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (enter)
		{
			enter.enabled = true;
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (enter)
		{
			enter.enabled = false;
		}
	}
}
