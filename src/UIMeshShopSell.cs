using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnitSpace;
/// <summary>
/// 商店出售界面物品脚本（出售任意物品）
/// 如果类型为装备，将出售对应装备和被合成，
/// 如果装备可出售列表没有被出售的物品，则该物品不显示
/// </summary>
public class UIMeshShopSell : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    /// <summary>
    /// 物品序号
    /// </summary>
    public int index;
    /// <summary>
    /// 物品类型
    /// </summary>
    public SkillType type;
    /// <summary>
    /// 物品选择的图片
    /// </summary>
    public Image select;
    /// <summary>
    /// 物品选择的图片
    /// </summary>
    public Image enter;
    /// <summary>
    /// 是否被选中
    /// </summary>
    private bool isSelect;
    /// <summary>
    /// Write-only; shows or hides the select image.
    /// </summary>
    public bool IsSelect{
        set {
            isSelect = value;
            select.enabled = isSelect;
        }
    }
    /// <summary>
    /// 选中时选择出售对象
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData) {
        // Index and type together identify the item to sell.
        Data.meshManage.meshShop.SelectToSell(index, type);
    }
    /// <summary>
    /// 进入时选择当前购买对象，是该物品显示下框
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData) {
        // Entries without a hover frame ignore hover.
        if (enter) {
            enter.enabled = true;
        }
    }
    /// <summary>
    /// 离开时取消选择当前对象，是该物品关闭下框
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData) {
        if (enter) {
            enter.enabled = false;
        }
    }
}
