/*
 * Spawns up to count units at points of a zone and refills empty slots in waves. BlackHoleBaseData
 * must run first to size the slot array and build the data-id table; BlackHoleOpen and
 * BlackHoleClose then switch Update on and off. Update fills one slot every second frame, then
 * waits interval seconds before the next pass, so only destroyed or never-filled slots are
 * refilled. Each spawned unit gets a ScreenBlackHoleMono so its drops come back to DorpManage,
 * which tracks up to fifteen of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenBlackHole : MonoBehaviour
{
    //该物体下存储的生产单位
    public ScreenUnitType screenUnit;
    //配置表单位类型赋值使用
    public UnitSpace.UnitFight[] unitFight;// UnitType unitType, int level, int scale, int item, int weapon
    /// <summary>
    /// Chooses range mode, where units come straight from screenUnit.unitType and use the shared
    /// level, scale, item and weapon fields instead of per-entry unitFight values.
    /// </summary>
    public bool isRange = false;
    /// <summary>
    /// When set, entries are picked in turn instead of at random; see CreateIndex.
    /// </summary>
    public bool isOrder;
    public bool isActive;
    public int min, max, level, scale, item, weapon;
    public int count = 15;

    //装备产生位置，范围
    public Vector3[] worldVerts;
    /// <summary>
    /// Seconds to wait between spawn passes; runTime holds the time the current wait ends.
    /// </summary>
    public float interval;
    public float runTime;
    public int player;
    public int layer;
    public string[] layers;
    public ScreenDorpItem itemMono;
    public ScreenDorpWeapon weaponMono;

    //生成的单位
    public GameObject[] units;
    Transform soulHole;
    /// <summary>
    /// True while waiting between passes; Update spawns only while it is false.
    /// </summary>
    bool onReady;
    int[] datasIndex;
    int walkMask;
    int curCount = 0;
    int frame = 0;
    int order = 0;
    int dorpCount = 0;

    /// <summary>
    /// Ring of the last fifteen drops handed to DorpManage; dorpCount is the next slot.
    /// </summary>
    GameObject[] dorpEquip = new GameObject[15];

    #region 控制显示

    //组合控制
    List<Vector3> runVerts = new List<Vector3>();

    public void BlackHoleOpen()
    {
        if (!this.enabled)
        {
            // runTime is set, but with onReady false the first wave starts at once.
            runTime = Time.time + interval;
            onReady = false;
            this.enabled = true;
        }
    }

    public void BlackHoleClose()
    {
        if (this.enabled)
        {
            this.enabled = false;
        }
    }

    /// <summary>
    ///过场初始化数据
    /// 以上两个方法可以用来控制刷出，(此层次独立)或(和显示层次联动)
    /// 如果想要两种都可以用，需要条件c#关键字(if,else)+Ｕnity层次物体(on,off)或分离
    /// </summary>
    public void BlackHoleBaseData()
    {
        walkMask = Data.WalkableMaskFromNames(layers);
        soulHole = transform.Find("soulHole");
        // The slots are sized here from count, so count must already be set (ScreenBlackHoleXml
        // sets it) before this runs.
        units = new GameObject[count];

        // Holds each entry's data id in unitFight order, so DataIndex can map a spawned unit back
        // to the position of its entry.
        datasIndex = new int[unitFight.Length];
        for (int i = 0; i < datasIndex.Length; i++)
        {
            datasIndex[i] = unitFight[i].data;
        }
    }

    #endregion

    void Update()
    {
        if (onReady)
        {
            if (Time.time > runTime) onReady = false;
            return;
        }

        //初始化阶段使用
        frame++;
        // Odd frames return, and the loop below spawns one slot and then returns, so a pass over
        // 15 slots takes 30 frames.
        if (frame % 2 != 0) return;

        while (curCount < count)
        {
            SwapnBlackHoleUnit(curCount);
            curCount++;
            return;
        }

        frame = 0;
        curCount = 0;
        onReady = true;
        runTime = Time.time + interval;  
    }

    void SwapnBlackHoleUnit(int index)
    {
        // A slot whose unit still exists is skipped; a destroyed unit compares false and is
        // replaced.
        if (units[index]) return;

        //误差法更新脱黑的点
        if (runVerts.Count == 0)
        {
            // Each point is used once per refill of the pool, because the chosen point is removed
            // at the end of this method.
            runVerts = worldVerts.ToList();
        }

        int vert = UnityEngine.Random.Range(0, runVerts.Count);
        int point = CreateIndex();

        ScreenUnitFrame mono;

        if (!isRange)
        {
            units[index] = Unit.UnitCreate(screenUnit.unitType[unitFight[point].type], player,
            unitFight[point].level, Random.Range(0, 359), runVerts[vert]);
            mono = units[index].GetComponent<ScreenUnitFrame>();
            mono.DorpBaseData(itemMono, weaponMono, unitFight[point].item, unitFight[point].weapon);

            units[index].AddComponent<Action_LaunchAI>();
        }
        else
        {
            units[index] = Unit.UnitCreate(screenUnit.unitType[point], player,
            level, Random.Range(0, 359), runVerts[vert]);

            mono = units[index].GetComponent<ScreenUnitFrame>();
            mono.DorpBaseData(itemMono, weaponMono, item, weapon);

            units[index].AddComponent<Action_LaunchAI>();
        }

        //单位大小缩放调节
        units[index].transform.localScale *= 1 + (isRange ? scale : unitFight[point].scale) * 0.01f;

        units[index].GetComponent<NavMeshAgent>().walkableMask = walkMask;
        units[index].transform.parent = screenUnit.transform;

        State state = units[index].GetComponent<State>();
        state.IsActive = isActive;
        state.IsSummoned = true;
        ScreenBlackHoleMono minon = state.triggerCtrl.gameObject.AddComponent<ScreenBlackHoleMono>();
        minon.BlackHole = this;

        if (soulHole)
        {
            // With a soulHole child, the unit appears there and walks to its chosen point through
            // the move-attack order below.
            units[index].transform.position = soulHole.position;
        }

        UnitOrder.OrderMoveAttack(units[index], runVerts[vert]);

        // Skills are assigned only when the unit's data id matches an entry, and fightSkill must
        // be in the same order as unitFight.
        int indexUnit = DataIndex(state.dataId);
        if (indexUnit != -1)
        {
            AssignUnitSkill(mono, indexUnit);
        }

        runVerts.RemoveAt(vert);
    }

    public void DorpManage(GameObject dorp)
    {
        dorp.transform.parent = transform.parent;

        // An empty slot just stores the drop. An occupied slot is replaced, destroying the old
        // drop, only if that drop still sits under the same parent. Otherwise the new drop is not
        // stored, but the slot counter still advances.
        if (!dorpEquip[dorpCount])
        {
            dorpEquip[dorpCount] = dorp;
        }
        else if (dorpEquip[dorpCount].transform.parent &&
            dorpEquip[dorpCount].transform.parent == transform.parent)
        {
            GameObject equip = dorpEquip[dorpCount];
            dorpEquip[dorpCount] = dorp;
            Destroy(equip);
        }

        dorpCount++;
        if (dorpCount == dorpEquip.Length)
        {
            dorpCount = 0;
        }
    }

    void AssignUnitSkill(ScreenUnitFrame mono, int index)
    {
        ScreenBlackHoleSkill blackHoleSkill = GetComponent<ScreenBlackHoleSkill>();
        if (!blackHoleSkill || !blackHoleSkill.isUnitSkill)
            return;

        mono.SkillBaseData(blackHoleSkill.fightSkill[index]);
    }

    int DataIndex(int data)
    {
        for (int i = 0; i < datasIndex.Length; i++)
        {
            if (datasIndex[i] == data)
                return i;
        }
        return -1;
    }

    int CreateIndex()
    {
        if (!isOrder)
        {
            // In random mode, Random.Range with ints excludes its upper bound, so range mode picks
            // from min to max-1.
            return !isRange ?
            Random.Range(0, unitFight.Length) : Random.Range(this.min, this.max);
        }
        else
        {
            // Ordered mode increments before returning, so with three entries the sequence is 1,
            // 2, 0, 1 and so on. In range mode with min 3 and max 5 the sequence is 3, 4, 5, 3, so
            // max is included here.
            order++;
            if (!isRange)
            {
                if (order > unitFight.Length - 1)
                    order = 0;
                return order;
            }
            else
            {
                if (order < min || order > max)
                    order = min;
                return order;
            }
        }
    }

    #region Mesh拓扑成岛
    public void ManagerWorldVerts()
    {
        List<Vector3> list = new List<Vector3>();

        for (int i = 0; i < worldVerts.Length; i++)
        {
            NavMeshHit hit;
            // NavMesh.Raycast returns false when the straight path from the hole to the point
            // stays on the NavMesh, and hit.position is then the end point. Only reachable points
            // are kept, with their height taken from the NavMesh.
            if (!NavMesh.Raycast(transform.position, worldVerts[i], out hit, -1))
            {
                list.Add(new Vector3(worldVerts[i].x, hit.position.y, worldVerts[i].z));
            }
        }
        worldVerts = new Vector3[list.Count];
        list.CopyTo(worldVerts);
    }

    public void MeshVertsToWorld()
    {
        RaycastHit hit;
        LayerMask mask = 1 << layer;
        Vector3 pos = transform.position;
        // Casts from 50 units above the hole down onto the given layer and lifts the hole 0.1
        // above the hit. With no hit, nothing changes, including worldVerts.
        if (Physics.Raycast(pos + Vector3.up * 50, -Vector3.up, out hit, Mathf.Infinity, mask))
        {
            transform.position = new Vector3(pos.x, hit.point.y + 0.1f, pos.z);

            Vector3[] verts = this.GetComponent<MeshFilter>().sharedMesh.vertices;
            Matrix4x4 localToworld = transform.localToWorldMatrix;

            worldVerts = new Vector3[verts.Length];
            for (int i = 0; i < verts.Length; i++)
            {
                // Mesh vertices become the zone's world points; run this before ManagerWorldVerts,
                // which filters worldVerts.
                worldVerts[i] = localToworld.MultiplyPoint3x4(verts[i]);
            }
        }
    }
    #endregion
}
