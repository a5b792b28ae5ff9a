using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnitSpace;

/// <summary>
/// Shop buy entry: shows the icon and price of one good and forwards clicks to the shop by its
/// index.
/// </summary>
public class UIMeshShopBuy : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    /// <summary>
    /// 物品序号
    /// </summary>
    public int index;
    /// <summary>
    /// 物品数据
    /// </summary>
    public GoodInfo goodInfo;
    /// <summary>
    /// 物品价格
    /// </summary>
    public Text data;
    /// <summary>
    /// 物品图标
    /// </summary>
    public Image icon;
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
    bool isSelect;
    /// <summary>
    /// Write-only; the select image's visibility is the only outward effect of the flag.
    /// </summary>
    public bool IsSelect {
        set {
            isSelect = value;
            select.enabled = isSelect;
        }
    }
    void Start() {
        // The prefab path is built as "file/type"; the icon is read from the SkillInfo on that
        // prefab, so the prefab must carry one.
        SkillInfo skill = ((GameObject)Resources.Load(goodInfo.file + "/" + goodInfo.type)).GetComponent<SkillInfo>();
        icon.sprite = skill.sprite;
        data.text = goodInfo.price.ToString();
    }
    /// <summary>
    /// 选中时选择购买对象
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData) {
        // Only the index is passed, so it must match this good's position in the shop's own list.
        Data.meshManage.meshShop.SelectToBuy(index);
    }
    /// <summary>
    /// 进入时选择当前购买对象，是该物品显示下框
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData) {
        // The hover frame is optional; a null check lets entries without it ignore hover.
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
