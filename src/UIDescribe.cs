using UnityEngine;

/// <summary>
/// The description box of a skill, item or weapon: its name and, in the shop, the gold it costs or
/// sells for, over its description. The box is hidden while nothing is described.
/// </summary>
[RequireComponent(typeof(UIColorText))]
public class UIDescribe : MonoBehaviour
{
    /// <summary>
    /// Opens the box at offset from owner, e.g. (10, -35) beside the soul core panel.
    /// </summary>
    public void OpenDescribe(SkillInfo skill, Vector2 offset, GameObject owner)
    {
        transform.position = owner.transform.position + new Vector3(offset.x, offset.y, 0);
        OpenDescribe(skill);
    }

    /// <summary>
    /// Opens the box where it is, e.g. for a skill slot.
    /// </summary>
    public void OpenDescribe(SkillInfo skill)
    {
        Describe(skill, string.Empty);
    }

    public void OpenDescribeBuy(SkillInfo skill)
    {
        Describe(skill, " |nffff00" + skill.price + "|r");
    }

    public void OpenDescribeSell(SkillInfo skill)
    {
        // The gold Skill.SKILL_SELL pays: half the price, times the uses for a skill with uses.
        int price = skill.useTime > 0 ? (int)(skill.price * skill.useTime * 0.5f) : (int)(skill.price * 0.5f);
        Describe(skill, " |nffff00" + price + "|r");
    }

    public void CloseDescribe()
    {
        GetComponent<UIColorText>().Clear();
        gameObject.SetActive(false);
    }

    void Describe(SkillInfo skill, string price)
    {
        gameObject.SetActive(true);
        GetComponent<UIColorText>().Show(skill.SkillTypeName() + price + "|p" + skill.SkillDescribe());
    }
}
