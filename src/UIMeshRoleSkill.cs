/*
 * Skill button on the role panel that reports its index when clicked and toggles its enter
 * highlight while hovered.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMeshRoleSkill : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	public int index;

	public Image enter;
	public void OnPointerClick(PointerEventData eventData)
	{
		// Unlike the order buttons, the click reaches the role panel through the global Data path
		// and passes index rather than the object name.
		Data.meshManage.meshSeco.meshRole.SkillOnClick(index);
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
