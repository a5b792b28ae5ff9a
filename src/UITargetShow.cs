/*
 * A click on this element opens the meshSeco main view and its meshRole role UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITargetShow : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Data.meshManage.meshSeco.MeshMainOpen(true);
        Data.meshManage.meshSeco.meshRole.RoleUIOpen(true);
    }
}
