/*
 * Handles one equipped-skill slot: a click sends its index to the core panel's SkillSelect,
 * hovering toggles the enter image, and SelectEnabel shows or hides the selection frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMeshCoreSkill : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler {

    /// <summary>
    /// The position of this slot in the unit's skill list, set when the panel clones the slot.
    /// </summary>
    public int index;
    public Image icon;
    public Image enter;
    public Image select;

    public void OnPointerClick(PointerEventData eventData)
    {
        Data.meshManage.meshSeco.meshCore.SkillSelect(index);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // enter may be unassigned, so hover does nothing on a slot without that image.
        if(enter)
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

    public void SelectEnabel(bool info)
    {
        select.enabled = info;
    }
    public void AssignSource()
    {
        icon = transform.Find("icon").GetComponent<Image>();
        enter = transform.Find("enter").GetComponent<Image>();
        select = transform.Find("select").GetComponent<Image>();
    }
}
