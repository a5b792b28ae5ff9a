/*
 * Registers with GameManage on start, then on GameStart runs BossOnceStart once and removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(ScreenBossOnce))]
public class ScreenBossOnceStart : MonoBehaviour
{
    void Start()
    {
        GameManage mono = Data.ScreenBase.GetComponent<GameManage>();
        mono.AddGamesStart(gameObject);
    }

    void GameStart()
    {
        GetComponent<ScreenBossOnce>().BossOnceStart();
        Destroy(this);
    }
}
