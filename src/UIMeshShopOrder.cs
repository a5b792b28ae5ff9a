/*
 * Forwards a click on this object to the shop's ClickMeshShop, passing the object's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 各种商店的确定脚本，点击执行
/// </summary>
public class UIMeshShopOrder : MonoBehaviour , IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData) {
        Data.meshManage.meshShop.ClickMeshShop(gameObject.name);
    }
}
