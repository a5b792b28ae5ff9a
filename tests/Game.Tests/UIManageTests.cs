using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game UI loaded as GameResource loads it: UIAllMeshStart binds the panels to their children
/// and loads their texts, a menu screen opens and closes, and a tap on the background closes the
/// level point panel.
/// </summary>
[Collection("PlayerPrefs")]
public class UIManageTests
{
    public UIManageTests()
    {
        Host.Reset();
    }

    [Fact]
    public void UIAllMeshStartStartsThePanelsAndAPanelOpensAndCloses()
    {
        Data.gameUI = (GameObject)Object.Instantiate(Resources.Load("screen/游戏界面"));
        Data.gameUI.name = "游戏界面";
        Host.Step();
        UIMeshManage manage = Data.meshManage;
        Assert.Same(Data.gameUI.GetComponent<UIMeshManage>(), manage);

        // The level's world map camera, which the world map turns off as it starts.
        new GameObject("globalCam").AddComponent<Camera>().gameObject.AddComponent<UIMeshGlobalBase>();
        manage.UIAllMeshStart();
        Host.Step();
        Assert.Empty(Host.Exceptions);
        UIMeshSet meshSet = manage.meshSeco.meshSet;
        Assert.Equal(Data.LoadUIText("setUI", "ctrl"), meshSet.ctrl.text);
        Assert.Same(manage.skillSlot.transform.Find("0/icon").GetComponent<Image>(), manage.skillSlot.slots[0].icon);
        Assert.NotNull(manage.bloorMagic.GetComponent<UIMeshBloor>().am);
        // The menu's buttons are hidden until it opens.
        Assert.False(manage.meshSeco.transform.Find("exit").gameObject.activeSelf);

        // The settings screen opens; opening the maps screen closes it.
        manage.meshSeco.MeshMainClick("set");
        Assert.True(meshSet.ctrl.gameObject.activeSelf);
        manage.meshSeco.MeshMainClick("mainUI_maps");
        Assert.False(meshSet.ctrl.gameObject.activeSelf);
        Assert.True(manage.meshSeco.meshMaps.info.gameObject.activeSelf);

        // A tap on the background closes the level point panel and goes no further.
        manage.meshPoint.MeshPointOpen();
        Assert.True(manage.meshPoint.IsOpen);
        EventSystem.Click(manage.transform.Find("back").gameObject);
        Assert.False(manage.meshPoint.IsOpen);
        Assert.Empty(Host.Exceptions);
    }
}
