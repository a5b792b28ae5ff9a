/*
 * Forwards a click to UIMeshSpell.PointerUp with the click's current raycast, which casts or
 * cancels.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 施法效果脚本
/// </summary>
public class UIMeshSpellOrder : MonoBehaviour, IPointerClickHandler {
	public void OnPointerClick(PointerEventData eventData) {
        Data.meshManage.meshSpell.PointerUp(eventData.pointerCurrentRaycast);
    }
}
