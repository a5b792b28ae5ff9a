/*
 * Routes pointer input on this panel to the spell targeting: press and drag move the markers
 * through SearchElement, and release runs PointerUp, which casts or cancels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 施法方法
/// </summary>
public class UIMeshSpellPanel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler {

    public void OnPointerDown(PointerEventData eventData) {
        Data.meshManage.meshSpell.SearchElement(eventData.pointerCurrentRaycast);
    }

    public void OnPointerUp(PointerEventData eventData) {
        Data.meshManage.meshSpell.PointerUp(eventData.pointerCurrentRaycast);
    }

    public void OnDrag(PointerEventData eventData) {
        Data.meshManage.meshSpell.SearchElement(eventData.pointerCurrentRaycast);
    }
}
