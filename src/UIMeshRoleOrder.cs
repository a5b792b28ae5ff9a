/*
 * Forwards a click on this element to the UIMeshRole on its parent object, passing the object's
 * own name, and shows or hides the enter image while the pointer is over it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshRoleOrder : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{
	public int index;

	public Image enter;
	public void OnPointerClick(PointerEventData eventData)
	{
		transform.parent.GetComponent<UIMeshRole>().MeshOnClick(gameObject.name);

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
