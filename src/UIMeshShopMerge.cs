using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnitSpace;

/// <summary>
/// 商店合成界面物品脚本（可合成装备）
/// </summary>
public class UIMeshShopMerge : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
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
    public bool IsSelect {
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
        // The type is passed with the index, so the shop can tell which list the index belongs to.
        Data.meshManage.meshShop.SelectToMerge(index, type);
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
