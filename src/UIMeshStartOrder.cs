/*
 * Calls MeshStartClose on the start panel when this object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 关闭确认面板
/// </summary>
public class UIMeshStartOrder : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        Data.meshManage.meshStart.MeshStartClose();
    }
}
