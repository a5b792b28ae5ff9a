using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sits on the level root (Data.ScreenBase). Scripts register their object with AddGamesStart in
/// their Start; once every Start of the level has run, the map state is loaded or saved through
/// ScreenInfo and each registered object is sent GameStart, once. An object registered after that
/// is sent GameStart on the next frame.
/// </summary>
public class GameManage : MonoBehaviour
{
    private List<GameObject> gamesStart = new List<GameObject>();
    private bool isGameStart;

    public void AddGamesStart(GameObject game)
    {
        // Several scripts of one object register it once; it is sent GameStart once for all of them.
        if (gamesStart.Contains(game))
            return;
        gamesStart.Add(game);
    }

    IEnumerator Start()
    {
        // One frame lets every object of the level run its Start and register.
        yield return null;

        // ScreenInfo's steps in their order: decide load or save, start the units' skills (a saved
        // HP of 0 marks a unit dead), load or save the units (the dead ones are removed), and mark
        // the map as saved for this hero and level.
        ScreenInfo screenInfo = GetComponent<ScreenInfo>();
        if (screenInfo)
        {
            screenInfo.ScreenBegin();
            screenInfo.UnitSkillData();
            screenInfo.ScreenUnitsState();
            screenInfo.ScreenLaunch();
        }

        // The level is playing from here on (ScreenStart cleared the flag while it loaded), the
        // loading overlay fades out and the "load" scene's loading bar goes.
        Data.isLeveling = true;
        foreach (LoadingImage loading in FindObjectsOfType<LoadingImage>())
            loading.FadeOut();
        Destroy(Data.loadingUI);
        isGameStart = true;
        SendGamesStart();

        // The outposts as the map state left them: the hold buffs' levels summed and their zone
        // opened, then each station's saved occupier, defenders and doors. Once there is a
        // controlled unit, as the doors open by their side against it and a hold skill tells the
        // local player's pools: a saved hero is that at GameStart, a new one once it is made.
        while (!Data.ctrlTarget)
            yield return null;
        if (Data.holdHit)
            Data.holdHit.Begin();
        if (Data.holdManage)
            Data.meshManage.meshHold.StationsEffect();
    }

    void Update()
    {
        if (isGameStart && gamesStart.Count > 0)
        {
            SendGamesStart();
        }
    }

    void SendGamesStart()
    {
        GameObject[] games = gamesStart.ToArray();
        gamesStart.Clear();
        foreach (GameObject game in games)
        {
            // An object destroyed while waiting is skipped.
            if (!game)
                continue;
            game.SendMessage("GameStart", SendMessageOptions.DontRequireReceiver);
        }
    }
}
