/*
 * Respawns the units placed under this object. At start it clones each child into an inactive
 * template. Every interval seconds it then reads each unit's saved HP by prefab id, and once a
 * unit has stayed at zero HP for longer than renoTime it spawns a fresh copy from that template.
 * Templates, prefab ids and death timers share one index per child. Update stays off until
 * GameStart, after the object registers with GameManage.
 */
using UnityEngine;
public class RenovateUnits : MonoBehaviour
{

    //int[]是该单位的'再生时间'
    int[] timings;
    //配置表中该单位的索引
    int[] prefabs;
    //复制这些单位，复活时实例化
    GameObject[] copyUnits;
    //基础血量
    float[] baseHP;

    /// <summary>
    /// Seconds a unit must stay dead before it respawns. With interval 2 and 60 here, a dead unit
    /// returns on the 31st check, when its timer reaches 62.
    /// </summary>
    public int renoTime = 60;

    float runTime;
    //检测间隔
    int interval = 2;

    // Use this for initialization
    void Start()
    {
        CopyRenovateUnits();
        runTime = Time.time;

        GameManage managed = Data.ScreenBase.GetComponent<GameManage>();
        managed.AddGamesStart(this.gameObject);
        this.enabled = false;
    }

    void GameStart()
    {
        this.enabled = true;
    }

    void Update()
    {
        if (Time.time < runTime + interval)
            return;

        runTime = Time.time;

        for (int i = 0; i < prefabs.Length; i++)
        {
            // Death is read from saved data for the prefab id, not from the live object. The timer
            // grows only while saved HP is zero or below, and it is not cleared while HP is above
            // zero.
            float HP = SaveMapUnit.LoadUnitHP(prefabs[i]);

            if (HP <= 0)
            {
                timings[i] += interval;

                if (timings[i] > renoTime)
                {
                    timings[i] = 0;

                    // The template is inactive, so the clone also starts inactive and is fully set
                    // up before SetActive turns it on.
                    GameObject obj = (GameObject)Instantiate(copyUnits[i],
                        copyUnits[i].transform.position, copyUnits[i].transform.rotation);
                    State state = obj.GetComponent<State>();
                    state.AutoFightData();

                    obj.SetActive(true);
                    obj.name = copyUnits[i].name;
                    obj.transform.parent = transform;
                    obj.AddComponent<Action_LaunchAI>();
                    obj.AddComponent<Action_StateSave>();
                    SaveMapUnit.SaveUnitPoint(state.prefabId,obj.transform.position);
                    SaveMapUnit.SaveUnitAngle(state.prefabId, obj.transform.eulerAngles.y);

                    Action_AISkill auto = obj.GetComponent<Action_AISkill>();
                    if(auto)
                    {
                        auto.StartAISkill();
                    }
                }
            }
        }
    }

    void CopyRenovateUnits()
    {
        // The holder is created unparented and attached only after the loop, so it is neither
        // counted in childCount nor visited as a child without a State.
        GameObject copyObj = new GameObject("copy");
        //长度为无敌点数量
        int length = this.transform.childCount;
        timings = new int[length];
        prefabs = new int[length];
        copyUnits = new GameObject[length];
        baseHP = new float[length];

        int point = 0;
        foreach (Transform child in transform)
        {
            State state = child.GetComponent<State>();
            prefabs[point] = state.prefabId;
            baseHP[point] = state.HPBase + state.HPMagic;
            //复制所有无敌点
            copyUnits[point] = (GameObject)Instantiate(child.gameObject,
                child.position, child.rotation);
            copyUnits[point].name = child.name;
            copyUnits[point].transform.parent = copyObj.transform;
            copyUnits[point].SetActive(false);
            point++;
        }
        copyObj.transform.parent = transform;
    }
}
