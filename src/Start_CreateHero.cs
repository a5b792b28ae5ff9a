using UnityEngine;
using UnitSpace;

/// <summary>
/// On "@GameStart" of the start level: at GameStart the heroes of the save come back onto the map,
/// the last one played under the player's control and the others at their hero points; with no
/// saved hero the hero creation begins. Also where each hero goes back to when another one takes
/// control.
/// </summary>
public class Start_CreateHero : MonoBehaviour
{
    public Vector3[] HeroPoints
    {
        get { return Data.heroPoints; }
    }

    void Start()
    {
        Data.ScreenBase.GetComponent<GameManage>().AddGamesStart(gameObject);
    }

    void GameStart()
    {
        if (SaveGame.HeroListUseCount() == 0)
        {
            Data.meshManage.heroCreate.Done();
            return;
        }
        int last = SaveKey.HeroListLastGet();
        GameObject player = null;
        for (int i = 0; i < SaveGame.heroCount; i++)
        {
            if (SaveGame.HeroListHasHero(i))
            {
                GameObject hero = HeroLoad(i, i == last);
                if (i == last)
                {
                    player = hero;
                }
            }
        }
        // The controlled hero as the creation hands it over: control, the units' AI, the camera
        // and the UI.
        Data.localPlayer = player;
        Data.playerCtrl.PlayerTargetAtOnce(player);
        Data.screenInfo.LaunchUnitAI();
        Data.cameraCtrl.LaunchCamera(true);
        Data.OpenUIMesh(player);
        // The create button for the next hero, as the end of a creation shows it.
        Data.meshManage.heroCreate.OpenCreateButton(true);
    }

    /// <summary>
    /// A saved hero from its slot (the unit/本地玩家 prefab that the creation uses): it stands where
    /// it was saved on this map, or else the last one played at the level's birth point and the
    /// others at their hero points; its HP, MP and AP come back as Action_LaunchAI starts it.
    /// </summary>
    GameObject HeroLoad(int saveListId, bool isLast)
    {
        int prefabId = SaveMapUnit.HeroPrefabId(saveListId);
        Vector3 point = isLast ? Data.levelScript.Find("birthLoc").position : HeroPoints[saveListId];
        if (SaveMapUnit.HasUnitPoint(prefabId))
        {
            point = SaveMapUnit.LoadUnitPoint(prefabId);
        }
        GameObject hero = (GameObject)Instantiate(Resources.Load("unit/本地玩家"), point, Quaternion.identity);
        hero.name = "本地玩家(" + saveListId + ")";
        hero.transform.parent = Data.ScreenBase.transform;
        State state = hero.GetComponent<State>();
        state.saveListId = saveListId;
        state.prefabId = prefabId;
        state.unitData = UnitData.save;
        state.ctrlType = isLast ? CtrlType.player : CtrlType.computer;
        state.birthLoc = point;
        state.returnLoc = point;
        Unit.ScreenPlayerBase(hero);
        // Again after the hero's data, which gives every hero the player's control.
        state.ctrlType = isLast ? CtrlType.player : CtrlType.computer;
        Unit.ResetHumanoidModelAtOnce(state);
        hero.AddComponent<Action_StateLoad>();
        hero.AddComponent<Action_LaunchAI>();
        return hero;
    }
}
