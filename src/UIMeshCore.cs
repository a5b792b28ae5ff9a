/*
 * Runs the soul-jade panel: a separate camera views a main core and a ring of skill points, and a
 * row of slots shows the equipped skills. CoreUIOpen(true) reads the managed unit's SoulCore,
 * builds the 3D copy and one slot per equipped skill; CoreUIOpen(false) destroys them and clears
 * selection state. Picking a ring point (the Update raycast) opens its description or starts a
 * timed ring rotation. Clicking a slot (SkillSelect) either jumps to the slot's source point or,
 * right after a point pick, moves that skill into the slot through SkillOnGridChange, which swaps
 * or replaces skills and saves the layout.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class UIMeshCore : MonoBehaviour
{
    #region 模仿魂玉Object
    //魂玉的施法展示模块
    public GameObject soulMain;
    //魂玉的技能面板节点
    public GameObject soulPoints;
    //魂玉总的UI种类，也是复制的原型
    public GameObject soulPref;
    //重新装配技能的面板
    public GameObject gridPref;
    //魂玉的技能指示盒子
    public RectTransform rect;
    /// <summary>
    /// 魂玉装卸时的特别提示
    /// </summary>
    public Text tips;
    #endregion
    State state;
    SoulCore soulCore;
    //复制品
    /// <summary>
    /// 摄像机看的平面
    /// </summary>
    Transform round;
    /// <summary>
    /// 用于放置所有物件的壳体
    /// </summary>
    Transform main;
    /// <summary>
    /// 技能描述含有介绍与消除键
    /// </summary>
    UIDescribe describe;
    /// <summary>
    /// 观看魂玉摄像机
    /// </summary>
    Camera mainCam;
    /// <summary>
    /// 技能魂玉面板按key寻找数值
    /// </summary>
    float[] keyPoints;
    #region UI元素
    /// <summary>
    /// copyPref is the live instance of soulPref; round is taken out of it and parented separately,
    /// so both have to be destroyed on close.
    /// </summary>
    GameObject copyPref;
    /// <summary>
    /// 盒子里面的
    /// </summary>
    GameObject mainCore;
    /// <summary>
    /// 魂玉感应点
    /// </summary>
    GameObject[] pointCores;
    /// <summary>
    /// 可使用技能
    /// </summary>
    GameObject[] useSkills;
    /// <summary>
    /// lastPoint is the ring point currently at rest in the active position; selectPoint is the
    /// target of a running rotation.
    /// </summary>
    Transform lastPoint, selectPoint;

    #endregion
    /// <summary>
    /// 移动停止时的角度
    /// </summary>
    float rotEndAngle;
    /// <summary>
    /// delayTime is the rotation duration in seconds; lastAngle is the ring yaw when the rotation
    /// started.
    /// </summary>
    float delayTime = 1, runTime, lastAngle;
    /// <summary>
    /// 星星个数
    /// </summary>
    int numberOfStars = 2000;
    /// <summary>
    /// 与摄像机的距离
    /// </summary>
    int radius = 40;
    /// <summary>
    /// 用于找寻描述的mono钩子
    /// </summary>
    string lvName;
    /// <summary>
    /// 是否有选定值
    /// </summary>
    bool isSelect;
    /// <summary>
    /// 是否在转动魂玉进行技能选择
    /// </summary>
    bool isRotate;
    /// <summary>
    /// selectId follows point names, with -1 for the main core; clickId is the highlighted slot, or
    /// -1 for none; rotdir is the ±1 turning sign.
    /// </summary>
    int skillSize, selectId, rotdir, clickId;
    //这个是为了寻找名称所定义的
    static Dictionary<string, int> ch = new Dictionary<string, int>(2) {
            {"→",1},
            {"←",2},
        };

    #region 魂玉管理
    public void CoreUIOpen(bool info)
    {

        MeshChildEnable(info);
        if (info)
        {
            // No slot is highlighted on opening, so the first click has nothing to clear.
            clickId = -1;
            state = Data.meshManage.meshState;
            soulCore = Data.meshManage.meshState.soulCore;
            skillSize = soulCore.soulsName.Length;
            // Reports this panel's type name to meshSeco.LastOrder as the most recent panel.
            Data.meshManage.meshSeco.LastOrder = GetType().Name;
            CreateCopyPref();
            SkillOnGrid();
        }
        else
        {
            DeleteCopyPref();
            TipsManage("null");
            isSelect = false;
            isRotate = false;
        }
    }

    /// <summary>
    /// 触发魂玉面板
    /// </summary>
    void Update()
    {
        // Clicks are ignored while the ring turns; the rotation step runs instead, until it
        // finishes and clears isRotate.
        if (isRotate) { RotateSoulSkill(); return; }
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hit;
            LayerMask mask;
            // Only colliders on the "stars" layer are hit, and the collider sits on a child, so
            // its parent is the ring point or main core.
            mask = 1 << LayerMask.NameToLayer("stars");
            if (Physics.Raycast(mainCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mask))
            {
                if (clickId != -1)
                {
                    // A point pick removes the slot highlight so the next slot click is read as
                    // the target of a move.
                    useSkills[clickId].GetComponent<UIMeshCoreSkill>().SelectEnabel(false);
                }
                SelectSoulPoint(hit.transform.parent);
                TipsManage("replace");
            }
        }
    }
    /// <summary>
    /// 处理魂玉状态下主魂珠的动作
    /// </summary>
    public void SelectSoulPoint(Transform point)
    {
        isSelect = true;
        // Points are named by index and the main core "-1", so the name parse yields the id that
        // SkillSelect later uses as the source.
        selectId = int.Parse(point.name);
        //在魂玉主体上不会变化，但是猜措描述区间
        if (point != mainCore.transform)
        {
            //当前选定的点已经在生效点上,或者
            //非可用技能点为-1：
            //可用技能点为1,2,3
            if (point == lastPoint)
            {
                // The point is already in the active position, so only its description opens and
                // no rotation runs.
                describe.OpenDescribe(soulCore.soulsSkill[selectId], new Vector2(10, -35), (gameObject));
            }
            else
            {
                //如果不再激活点上面，则求取角度，并激活转动模式
                Vector3 fwd = (round.position - lastPoint.position).normalized;
                Vector3 ragDir = (round.position - point.position).normalized;
                // Unsigned angle between the centre directions from the current and chosen points.
                // Example: with 5 points spaced 72°, neighbours give 72 and points two apart give
                // 144.
                rotEndAngle = Vector3.Angle(fwd, ragDir);
                lastAngle = keyPoints[int.Parse(lastPoint.name)];
                selectPoint = point;
                runTime = Time.time;
                isRotate = true;
                describe.CloseDescribe();
                Vector3 fwdSelf = mainCore.transform.TransformDirection(Vector3.forward);
                // mainCore is created with identity rotation, so fwdSelf is world forward; the
                // sign of the dot product picks which way lastAngle moves.
                if (Vector3.Dot(fwdSelf.normalized, ragDir.normalized) > 0)
                {
                    rotdir = -1;
                }
                else
                {
                    rotdir = 1;
                }
            }
        }
        else
        {
            describe.OpenDescribe(soulCore.mainSkill, new Vector2(10, -35), (gameObject));
        }
    }
    /// <summary>
    /// 使用时的控制，technology specilise
    /// </summary>
    /// <param name="index"> The Skill index,range in [ 0,1,2,3 ] </param>
    public void SkillSelect(int index)
    {
        // Slot clicks are ignored while the ring turns, so selectId cannot change mid-animation.
        if (isRotate) { return;}
        if (clickId != -1)
        {
            useSkills[clickId].GetComponent<UIMeshCoreSkill>().SelectEnabel(false);
        }
        var skill = useSkills[index].GetComponent<UIMeshCoreSkill>();
        skill.SelectEnabel(true);
        clickId = index;
        //处理更换魂玉技能状况
        if (isSelect)
        {
            // A point was picked just before, so this click moves that point's skill into slot
            // index.
            SkillOnGridChange(selectId, index);
        }
        else
        {
            //每一个技能都拥有gridIndex
            int gridIndex = state.skillOnGrid.skillInfos[index].soulId;
            if(gridIndex != -1)
            {
                SelectSoulPoint(pointCores[gridIndex].transform);
            }
            else
            {
                SelectSoulPoint(mainCore.transform);
            }
            TipsManage("null");
        }
        // SelectSoulPoint above sets isSelect, and clearing it here means each point pick allows
        // at most one move.
        isSelect = false;
    }
    #endregion
    //AssignSource-Mono-Mesh
    #region 杂项
    public void AssignSource()
    {
        soulMain = transform.Find("prefab/soulMain").gameObject;
        soulPoints = transform.Find("prefab/soulPoints").gameObject;
        soulPref = transform.Find("prefab/soulPref").gameObject;
        gridPref = transform.Find("skill/grid").gameObject;
        gridPref.GetComponent<UIMeshCoreSkill>().AssignSource();
        rect = transform.Find("rect").GetComponent<RectTransform>();
        tips = transform.Find("tips").GetComponent<Text>();

    }

    /// <summary>
    /// 特别提示，因为所有魂玉的操作反馈都是一样，所以在这儿进行控制
    /// 只针对于装卸操作时，其余的都在各个节点中自己另外控制
    /// </summary>
    /// <param name="info"></param>
    void TipsManage(string info)
    {
        switch (info)
        {
            case "oncd":
                tips.color = Color.red;
                tips.text = Data.LoadUIText("coreUI", info);
                break;
            case "replace":
                tips.color = Color.green;
                tips.text = Data.LoadUIText("coreUI", info);
                break;
            case "success":
                tips.color = Color.green;
                tips.text = Data.LoadUIText("coreUI", info);
                break;
            case "null":
                tips.text = string.Empty;
                break;
        }
    }
    /// <summary>
    /// 启动时，要安排4个UI图图表来显示目前装备的技能
    /// </summary>
    void SkillOnGrid()
    {
        // One slot per equipped skill, each cloned from the hidden gridPref under the same parent,
        // with index set so its click reports the right slot.
        useSkills = new GameObject[state.skillOnGrid.skillInfos.Length];
        for (int i = 0; i < useSkills.Length; i++)
        {
            useSkills[i] = Instantiate(gridPref, gridPref.transform.position, gridPref.transform.rotation) as GameObject;
            useSkills[i].SetActive(true);
            useSkills[i].transform.SetParent(gridPref.transform.parent);
            var tempSkill = useSkills[i].GetComponent<UIMeshCoreSkill>();
            tempSkill.index = i;
            tempSkill.icon.sprite = state.skillOnGrid.skillInfos[i].sprite;
        }
    }
    /// <summary>
    /// 技能改变,包括主魂珠
    /// </summary>
    void SkillOnGridChange(int selectIndex, int targetIndex)
    {
        // A skill with an enabled cooldown display in the target slot cannot be replaced; the slot
        // highlight is dropped and nothing changes.
        if (state.skillOnGrid.skillInfos[targetIndex].coolDelay && state.skillOnGrid.skillInfos[targetIndex].coolDelay.enabled)
        {
            TipsManage("oncd");
            var target_1 = useSkills[targetIndex].GetComponent<UIMeshCoreSkill>();
            target_1.SelectEnabel(false);
            return;
        }
        // The success tip is already shown when the source sits in this slot and the early return
        // changes nothing.
        TipsManage("success");
        // gridsIndex maps each slot to its source id, -1 for the main skill; temp is the id being
        // moved out.
        int temp = soulCore.gridsIndex[targetIndex];
        if (selectIndex == temp)
        {
            return;
        }
        bool swapSkill = false;
        // Checks the first four slots for the chosen source. If it is equipped elsewhere, the two
        // slots trade SkillInfo and gridsIndex entries, and no skill is added or removed. Example:
        // {0,1,-1,2} with source 2 into slot 0 becomes {2,1,-1,0}.
        for (int i = 0; i < 4; i++)
        {
            //指定位置和目标位置的技能进行交换
            if (i != targetIndex && soulCore.gridsIndex[i] == selectIndex)
            {
                SkillInfo used = state.skillOnGrid.skillInfos[targetIndex];
                if (selectIndex == -1)
                {
                    state.skillOnGrid.skillInfos[targetIndex] = soulCore.mainSkill;
                }
                else
                {
                    state.skillOnGrid.skillInfos[targetIndex] = soulCore.soulsSkill[selectIndex];
                }
                state.skillOnGrid.skillInfos[targetIndex].gridId = targetIndex;
                soulCore.gridsIndex[targetIndex] = selectIndex;
                state.skillOnGrid.skillInfos[i] = used;
                state.skillOnGrid.skillInfos[i].gridId = i;
                soulCore.gridsIndex[i] = temp;
                swapSkill = true;
                break;
            }
        }
        // The source was not equipped, so the old skill is removed from Data.ctrlTarget and the
        // new one added. Example: {0,1,-1,2} with source 3 into slot 1 removes soul skill 1 and
        // becomes {0,3,-1,2}.
        if (!swapSkill)
        {
            soulCore.gridsIndex[targetIndex] = selectIndex;
            if (selectIndex == -1)
            {
                // Here temp cannot be -1, because equal ids returned earlier, so the outgoing
                // skill is always a soul skill.
                Skill.SKILL_REMOVE(Data.ctrlTarget, soulCore.soulsSkill[temp]);
                state.skillOnGrid.skillInfos[targetIndex] = soulCore.mainSkill;
                state.skillOnGrid.skillInfos[targetIndex].gridId = targetIndex;
                Skill.SKILL_ADD(Data.ctrlTarget, soulCore.mainSkill);
            }
            else
            {
                if (temp == -1)
                {
                    Skill.SKILL_REMOVE(Data.ctrlTarget, soulCore.mainSkill);
                }
                else
                {
                    Skill.SKILL_REMOVE(Data.ctrlTarget, soulCore.soulsSkill[temp]);
                }
                state.skillOnGrid.skillInfos[targetIndex] = soulCore.soulsSkill[selectIndex];
                state.skillOnGrid.skillInfos[targetIndex].gridId = targetIndex;
                Skill.SKILL_ADD(Data.ctrlTarget, soulCore.soulsSkill[selectIndex]);

            }
        }
        //update skill
        for(int i =0;i < state.skillOnGrid.skillInfos.Length;i++)
        {
            var tempSkill = useSkills[i].GetComponent<UIMeshCoreSkill>();
            tempSkill.icon.sprite = state.skillOnGrid.skillInfos[i].sprite;
        }
        // Refreshes the skill bar and saves the new gridsIndex under the unit's saveListId.
        Data.meshManage.skillSlot.OpenSkillUI(true);
        SaveKey.GridsIndexSet(state.saveListId.ToString(), soulCore.gridsIndex);
    }
    #endregion
    #region 魂玉核心
    /// <summary>
    /// 生成魂玉的主要组件
    /// </summary>
    void CreateCopyPref()
    {
        //main--prefab--
        copyPref = Instantiate(soulPref) as GameObject;
        copyPref.name = soulPref.name;
        // The copy lives under Data.levelBase, and round is detached to the same parent so that
        // rotating the ring does not move the camera.
        copyPref.transform.parent = Data.levelBase;
        copyPref.SetActive(true);

        main = copyPref.transform;
        round = main.Find("round");
        round.parent = Data.levelBase;
        describe = main.Find("describe/mono").GetComponent<UIDescribe>();
        SoulCamera();
        SoulPoints();
    }
    /// <summary>
    /// 删除魂玉的主要组件
    /// </summary>
    void DeleteCopyPref()
    {
       if(copyPref)
        {
            Destroy(copyPref);
            Destroy(round.gameObject);
            // Moves every slot under one temporary object so a single Destroy removes them all.
            GameObject temp = new GameObject("delete");
            for (int i = 0; i < useSkills.Length; i++)
            {
                useSkills[i].transform.SetParent(temp.transform);
            }
            Destroy(temp);
        }
    }
    /// <summary>
    /// 魂玉转动的弧线动画
    /// </summary>
    void RotateSoulSkill()
    {
        // Normalises over delayTime, and Lerp clamps it. After the time is up, the yaw snaps to
        // the selected point's key angle, so any gap between rotEndAngle and the key angles is
        // removed.
        var timer = (Time.time - runTime) / delayTime;
        var changeAngle = Mathf.Lerp(0, rotEndAngle, timer);
        round.eulerAngles = new Vector3(0, lastAngle + changeAngle * rotdir, 0);
        if (timer >= 1)
        {
            lastPoint = selectPoint;
            round.eulerAngles = new Vector3(0, keyPoints[selectId], 0);
            describe.OpenDescribe(soulCore.soulsSkill[selectId], new Vector2(10, -35), (gameObject));
            isRotate = false;
        }
    }
    #endregion
    #region 部件
    /// <summary>
    /// 控制部件的开启与关闭
    /// </summary>
    void MeshChildEnable(bool info)
    {
        // Disabling the component stops Update, so the raycast and rotation run only while the
        // panel is open.
        enabled = info;
        foreach (Transform mesh in transform)
        {
            mesh.gameObject.SetActive(info);
        }
    }
    void SoulCamera()
    {
        mainCam = main.GetComponent<Camera>();

        //提供魂玉技能面板的摄像机位置
        //计算方法
        //摄像机的主坐标会根据游戏界面的改变而改变

        Vector3[] v = new Vector3[4];
        // GetWorldCorners puts the bottom-left corner in v[0], and that corner becomes the screen
        // origin of the camera's pixel rect.
        rect.GetWorldCorners(v);
        //这个得到的是裁剪区域的绝对值，但是是与H方向相反或者0的坐标.
        v[0] = Data.meshManage.GetComponent<Camera>().WorldToScreenPoint(v[0]);
        // The pixel size is the rect size times its local scale times meshManage.scale. Example:
        // 200x100 at scale 1 with scale 1.5 gives a 300x150 view.
        Vector2 s = new Vector2(rect.sizeDelta.x * rect.localScale.x * Data.meshManage.scale, rect.sizeDelta.y * rect.localScale.y * Data.meshManage.scale);
        mainCam.GetComponent<Camera>().pixelRect = new Rect(v[0].x, v[0].y, s.x, s.y);
        mainCam.GetComponent<Camera>().enabled = true;
        // Depth three above the main camera draws the soul view on top of the game scene.
        mainCam.GetComponent<Camera>().depth = Camera.main.depth + 3;
    }
    /// <summary>
    /// 初始化魂玉节点
    /// </summary>
    void SoulPoints()
    {
        Transform info;
        LookDiretion lookDiretion;
        ParticleSystem colorChange;
        TextMesh number_m, name_m, level_m, price_m;
        XmlNodeList xmlNode = Data.LoadUITextNode("coreUI");
        string lv = Data.LoadNodeInfo(xmlNode, "info1");
        mainCore = Instantiate(soulMain, round.position + new Vector3(15, 0, 0), Quaternion.identity) as GameObject;
        mainCore.SetActive(true);
        // Naming the core "-1" lets SelectSoulPoint and SkillOnGridChange treat it as the
        // main-skill source.
        mainCore.name = "-1";
        mainCore.transform.parent = main;
        //魂玉表面粒子开始颜色
        colorChange = mainCore.transform.Find("core").GetComponent<ParticleSystem>();
        colorChange.startColor = soulCore.mainSkill.color;

        #region 魂珠文件设置

        info = mainCore.transform.Find("info");
        lookDiretion = info.GetComponent<LookDiretion>();
        lookDiretion.SetCameraTra(main);
        number_m = info.Find("number").GetComponent<TextMesh>();
        name_m = info.Find("name").GetComponent<TextMesh>();
        level_m = info.Find("level").GetComponent<TextMesh>();
        price_m = info.Find("price").GetComponent<TextMesh>();
        number_m.text = Data.LoadNodeInfo(xmlNode, "mainSkill");
        // A study of 0 shows the study label and the requirement text; otherwise the level is
        // mainParms + 1 in yellow.
        if (soulCore.mainSkill.study == 0)
        {
            name_m.text = soulCore.mainSkill.typeName;
            name_m.color = Color.white;
            level_m.text = Data.LoadNodeInfo(xmlNode, "study");
            price_m.text = Data.LoadNodeInfo(xmlNode, "require") + soulCore.mainRequire;
        }
        else
        {
            name_m.text = soulCore.mainSkill.typeName;
            name_m.color = Color.yellow;
            level_m.text = lv + (soulCore.mainParms + 1).ToString();
        }

        #endregion
        // Points are spread evenly, and keyPoints[i] is the yaw that brings point i to point 0's
        // starting spot, given a ring yaw of 0 at creation. Example: 5 skills give 72° steps, so
        // point 2 rests at yaw 144.
        float space = 360.0f / skillSize;
        //使用pointCores来进行点的热点探测
        pointCores = new GameObject[skillSize];
        keyPoints = new float[skillSize];
        for (int i = 0; i < skillSize; i++)
        {
            keyPoints[i] = space * i;
            // Points sit at radius 40 from round in the XZ plane.
            float cx = Mathf.Cos(Mathf.Deg2Rad * space * i) * radius;
            float cz = Mathf.Sin(Mathf.Deg2Rad * space * i) * radius;
            //建立节点
            pointCores[i] = Instantiate(soulPoints, round.position + new Vector3(cx, 0, cz), Quaternion.identity) as GameObject;
            pointCores[i].SetActive(true);
            pointCores[i].name = i.ToString();
            pointCores[i].transform.parent = round;
            // Point 0 starts as the active point, matching a ring yaw of 0.
            if (i == 0)
                lastPoint = pointCores[i].transform;
            //根据魂玉颜色来改变
            colorChange = pointCores[i].transform.Find("core").GetComponent<ParticleSystem>();
            colorChange.startColor = soulCore.soulsSkill[i].color;
            #region 魂珠文件设置
            info = pointCores[i].transform.Find("info");
            lookDiretion = info.GetComponent<LookDiretion>();
            lookDiretion.SetCameraTra(main);
            number_m = info.Find("number").GetComponent<TextMesh>();
            string number = Data.LoadNodeInfo(xmlNode, "info9");
            // The "info9" text is a format string filled with a 1-based point number.
            number = string.Format(number, i + 1);
            number_m.text = number;
            name_m = info.Find("name").GetComponent<TextMesh>();
            level_m = info.Find("level").GetComponent<TextMesh>();
            if (soulCore.soulsSkill[i].study == 0)
            {
                name_m.text = soulCore.soulsSkill[i].typeName;
                name_m.color = Color.white;
                level_m.text = Data.LoadNodeInfo(xmlNode, "study");

            }
            else
            {
                name_m.text = soulCore.soulsSkill[i].typeName;
                name_m.color = Color.yellow;
                level_m.text = lv + (soulCore.soulsParms[i] + 1).ToString();
            }
            #endregion


        }

        // A 150-point closed line traced at radius - 4, just inside the ring of points, parented
        // to round so it turns with them.
        VectorLine line = new VectorLine("SoulLine", new Vector3[150], null, 2f, LineType.Continuous);
        line.lineMesh.transform.parent = round;
        line.layer = LayerMask.NameToLayer("stars");
        //这个画圆方式坑爹啊
        Vector.MakeCircleInLine(line, round.position, Vector3.up, (radius - 4));
        Vector.DrawLine3DAuto(line);
    }
    /// <summary>
    /// 初始化魂玉星云，目前已经无用了
    /// </summary>
    void SoulStars()
    {
        //星云点
        Vector3[] points = new Vector3[numberOfStars];
        for (int i = 0; i < numberOfStars; i++)
        {
            // 2000 points on a sphere of radius 100. The integer Range(1, 3) gives widths of 1 or
            // 2, and the gray levels fall between 0.25 and 1.
            points[i] = UnityEngine.Random.onUnitSphere * 100.0f;
        }
        float[] widths = new float[numberOfStars];
        for (int i = 0; i < numberOfStars; i++)
            widths[i] = UnityEngine.Random.Range(1, 3);

        //点的坐标系统
        Color[] __colors = new Color[numberOfStars];
        for (int i = 0; i < numberOfStars; i++)
        {
            float randGray = UnityEngine.Random.value * 0.75f + 0.25f;
            __colors[i] = new Color(randGray, randGray, randGray, 1.0f);
        }
        //创建点云，画在画布上
        VectorPoints stars = new VectorPoints("SoulStars", points, __colors, null, 1.0f);

        //直接为每个点赋不同的大小
        Vector.SetWidths(stars, widths);

        Vector.DrawPoints(stars, round);

        //在main天空层绘制大背景
        stars.lineMesh.transform.parent = main;
        // The cloud is moved under main at a fixed offset, and Vectrosity's own camera object is
        // destroyed after drawing.
        stars.lineMesh.transform.localPosition = new Vector3(-350, 0, 150);
        stars.lineMesh.transform.localRotation = Quaternion.identity;
        Destroy(Vector.cam.gameObject);
    }
    #endregion
}
