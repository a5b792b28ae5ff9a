/*
 * Describes how a skill is cast and pushes it into the parent's SkillInfo at start. It copies
 * spellMono and calls SpellSkillDeploy with spellTime, point and an animation chosen by mode. time
 * uses animitor, once uses the literal "null", delay uses delayAnimitor and change uses
 * openAnimitor. Any other mode sets spellMono only.
 */
using UnitSpace;
using UnityEngine;

public class SpellDeploy : MonoBehaviour
{
    public SpellMono spellMono;
    public int maxLevel;
    //是否显示双头图标
    public bool isTwoIcon;
    //开启状态
    public string openAnimitor = "spell1";
    public string closeAnimitor
    {
        get { return string.Empty; }
    }
    public string delayAnimitor = "delay1";
    public string animitor = "spell1";
    public float spellTime = 1;
    public float point = 0.6f;
    //开启按钮图片
    public Texture openIcon;
    //关闭按钮图片
    public Texture closeIcon;
    //图集模式
    public Sprite spriteOpen;
    public Sprite spritecClose;

    public bool isDelaySpell;

    // Use this for initialization
    void Start()
    {

        SkillInfo skInfo = transform.parent.GetComponent<SkillInfo>();
        skInfo.spellMono = spellMono;
        switch (spellMono)
        {
            case SpellMono.time:
                skInfo.SpellSkillDeploy(animitor, spellTime, point);
                break;
            case SpellMono.once:
                skInfo.SpellSkillDeploy("null", spellTime, point);
                break;
            case SpellMono.delay:
                skInfo.SpellSkillDeploy(delayAnimitor, spellTime, point);
                break;
            case SpellMono.change:
                skInfo.SpellSkillDeploy(openAnimitor, spellTime, point);
                break;
        }
    }
}
