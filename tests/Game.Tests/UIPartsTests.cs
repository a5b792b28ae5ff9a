using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The colour codes of the game's UI strings, shown through the UI manager's tip line.
/// </summary>
[Collection("PlayerPrefs")]
public class UIPartsTests
{
    public UIPartsTests()
    {
        Host.Reset();
    }

    [Fact]
    public void ColourCodesBecomeRichTextTags()
    {
        GameObject hero = new GameObject("hero");
        Data.ctrlTarget = hero;
        UIMeshManage manage = new GameObject("游戏界面").AddComponent<UIMeshManage>();
        manage.tips = new GameObject("tips").AddComponent<UIColorText>();
        Text tips = manage.tips.GetComponent<Text>();

        // A pickup's tip as SkillHitUse writes it, with a paragraph after it.
        manage.UITextInfo("|nffff00HP|r|n00ff00+50|r|pok");
        Assert.Equal("<color=#ffff00>HP</color><color=#00ff00>+50</color>\nok", tips.text);
        // A tip in a colour about the controlled unit.
        manage.UITextInfo(hero, "Miss", Color.red);
        Assert.Equal("<color=#ff0000>Miss</color>", tips.text);
        manage.UITextInfo("");
        Assert.Equal("", tips.text);
    }
}
