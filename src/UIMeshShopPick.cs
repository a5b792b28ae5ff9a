/*
 * Forwards a click on this icon to the shop's SelectToPick, with no arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 规划层商店选择装备图标的脚本
/// </summary>
public class UIMeshShopPick : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData) {
        Data.meshManage.meshShop.SelectToPick();
    }

}
