using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What a player meets in a level: the created hero's interface and the menu clicked through its
/// own handlers, with the settings saved; and an attack's sound at the set volume.
/// </summary>
[Collection("Host")]
public class ScreensTests : GameRun
{
    static void Click(string path)
    {
        EventSystem.Click(Data.gameUI.transform.Find(path).gameObject);
    }

    [Fact]
    public void TheHerosInterfaceOpensAndTheMenuScreensOpenCloseAndSave()
    {
        // The first hero, created as example/input.txt does: the first career, then its first major.
        CreateHero(0, 0);
        UIMeshManage manage = Data.meshManage;
        GameObject hero = Data.localPlayer;
        State state = hero.GetComponent<State>();

        // The creation's movie is over and the interface shows the hero: its panel, its head
        // model in the level, and its pools, full at level 1.
        Assert.False(manage.meshMovie.talk.gameObject.activeSelf);
        Assert.Equal(state.unitName, manage.targetSlot.unitName.text);
        Assert.True(Data.levelBase.Find("head"));
        UIPoolData pool = manage.poolSlot.GetComponent<UIPoolData>();
        Assert.Equal(2000, pool.poolHP);
        Assert.Equal(2000, Data.screenInfo.GetInt(pool.HPKey));

        // A click on the head opens the menu at the role screen; the soul and maps screens each
        // close the one before.
        UIMeshSeco seco = manage.meshSeco;
        Click("target/head");
        Assert.True(seco.IsOpen);
        Assert.True(seco.meshRole.transform.Find("fight").gameObject.activeSelf);
        // The role's model stands, told with UnitOrder.OrderAnimatorPlay's default speed.
        Assert.True(Data.levelBase.Find("role").GetComponentInChildren<Order_PlayAnimator>());
        // A skill's text on the role screen; a click on its head brings the hero's text back.
        Text roleInfo = seco.meshRole.info.GetComponent<Text>();
        string heroInfo = roleInfo.text;
        Click("seco/role/skill/skill0");
        Assert.NotEqual(heroInfo, roleInfo.text);
        Click("seco/role/head");
        Assert.Equal(heroInfo, roleInfo.text);
        Click("seco/type/mainUI_soul");
        Assert.False(seco.meshRole.transform.Find("fight").gameObject.activeSelf);
        Assert.True(Data.levelBase.Find("soulPref"));
        Click("seco/type/mainUI_maps");
        Host.Step();
        Assert.False(Data.levelBase.Find("soulPref"));
        Assert.Equal(Data.LoadLevelInfo("level2", "describe"), seco.meshMaps.info.GetComponent<Text>().text.Split('\n')[0]);

        // The settings: a click on a switch turns it and saves it.
        Click("seco/set");
        Click("seco/setUI/ctrl/autoatk");
        Assert.Equal(0, PlayerPrefs.GetInt("autoatk"));
        Assert.False(state.IsActive);
        // Spell attack starts off, as its setting does (UIMeshSet.StartGameSet).
        Click("seco/setUI/ctrl/spellatk");
        Assert.Equal(1, PlayerPrefs.GetInt("spellatk"));
        Assert.True(Data.isSpellAtk);
        // The fps switch hides the frame rate and leaves spell attack on.
        Click("seco/setUI/ctrl/showfps");
        Assert.Equal(0, PlayerPrefs.GetInt("showfps"));
        Assert.False(manage.GetComponentInChildren<UIMeshFPS>().frameT.gameObject.activeSelf);
        Assert.True(Data.isSpellAtk);
        Click("seco/setUI/ctrl/spellatk");
        Assert.Equal(0, PlayerPrefs.GetInt("spellatk"));
        Assert.False(Data.isSpellAtk);

        Click("seco/exit");
        Assert.False(seco.IsOpen);
        Assert.False(seco.meshSet.ctrl.gameObject.activeSelf);

        // A tip about the hero shows on the tip line for three seconds.
        manage.UITextInfo(hero, "UIText", "info17");
        Text tips = manage.tips.GetComponent<Text>();
        Assert.Equal(Data.LoadUIText("UIText", "info17"), tips.text);
        Host.Run(100);
        Assert.Equal(string.Empty, tips.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheSoulsGatherWhileTheHeroIsCreated()
    {
        Scenes.Start("level2");
        Host.Run(200);
        Click("heroCreate/choose/prefab(Clone)");
        Host.Run(60);
        Click("heroCreate/choose/prefab(Clone)");
        Host.Run(190);
        // Each soul has gathered: it hides and its fire plays.
        Transform fire = Data.levelScript.Find("heroCreate(Clone)/fireSoul");
        Assert.False(fire.Find("SoulFloat0").gameObject.activeSelf);
        Assert.True(fire.Find("SoulFire0").GetComponent<ParticleSystem>().isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnAttackSeenOnScreenSoundsAtTheSetVolumeOnceIn025Seconds()
    {
        Scenes.Start("level2");
        Host.Run(120);
        State attacker = Spawn(0, 0, new Vector3(100, 0, 100));
        State victim = Spawn(0, 2, new Vector3(102, 0, 100));
        victim.IsNoAtk = true;
        Data.cameraCtrl.CameraToUnitAtOnce(attacker.gameObject);
        Data.cameraCtrl.LaunchCamera(true);
        // Nothing in the scripts starts a spawned unit's screen check; a relive starts it this way.
        attacker.onScreen.ResetOnScreen();
        // The attack volume as the settings' slider saves it.
        UIMeshSet meshSet = Data.meshManage.meshSeco.meshSet;
        meshSet.atkS.value = 0.3f;
        meshSet.transform.Find("sound/atk").GetComponent<UIMeshSetOrder>().SliderValueChange();
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("atks"));
        Host.Run(5);

        attacker.monoCtrl.AttackUnit(victim.gameObject);
        float hp = victim.HP;
        for (int i = 0; i < 90 && victim.HP == hp; i++)
        {
            Host.Step();
        }
        Assert.True(attacker.IsOnScren);
        AudioSource sound = attacker.damagePoint.Find("atkAudio(Clone)").GetComponent<AudioSource>();
        Assert.Equal(0.3f, sound.volume);
        Assert.True(sound.isPlaying);
        // The same clip is refused until a quarter second has passed.
        Assert.False(Data.audioManage.IsCanPlay(sound.clip.name));
        Host.Run(10);
        Assert.True(Data.audioManage.IsCanPlay(sound.clip.name));
        Assert.Empty(Host.Exceptions);
    }
}
