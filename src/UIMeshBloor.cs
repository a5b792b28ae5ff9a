/*
 * Draws a floating health bar for one State unit and animates a trailing damage strip behind the
 * health fill. BaseData binds the unit, writes the name and level texts and registers the bar with
 * Data.bloorCamera; DeleteBloor is the matching removal. Start reads state, so the unit has to be
 * bound before the first frame: it parents the bar above the unit, applies the summon layout and
 * switches the children on, which loads sprites and fill amounts. UpdateDamage starts or extends
 * the trail, and UpdateBarPoint has to be called repeatedly for the trail to shrink, because its
 * progress comes from Time.time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class UIMeshBloor : MonoBehaviour
{
    /// <summary>
    /// 血条本体的Unit
    /// </summary>
    public State state;
    /// <summary>
    /// 整个血条ui
    /// </summary>
    public Transform bloor;
    /// <summary>
    /// 血条扣血面板sprite
    /// </summary>
    public Image delay;
    /// <summary>
    /// 血条扣血的动态sprite
    /// </summary>
    public Image injuly;
    /// <summary>
    /// 血条的生命值
    /// </summary>
    public Image hp;
    /// <summary>
    /// 血条的魔法值
    /// </summary>
    public Image am;
    /// <summary>
    /// 血条上的持有者名字
    /// </summary>
    public Text info;
    /// <summary>
    /// 血条上的等级，仅对玩家可见
    /// </summary>
    public Text level;
    /// <summary>
    /// 这个点指向主相机
    /// </summary>
    public Transform follow;
    /// <summary>
    /// 标记这个血条是否在受伤害
    /// </summary>
    private bool onDemage;
    /// <summary>
    /// stoHP is the trail size when the current shrink began, runHP is the part still shown, and
    /// runTime is the Time.time of the latest accepted hit.
    /// </summary>
    private float stoHP, runTime, runHP;
    //这个是为了寻找名称所定义的
    static Dictionary<string, int> cg = new Dictionary<string, int>(5) {
            {"player1",1},
            {"player2",2},
            {"player3",3},
            {"player4",4},
            {"player5",5}
        };

    // Use this for initialization
    void Start()
    {
        // SetParent keeps the world position, so the local offset is written afterwards to place
        // the bar relative to the unit's origin.
        transform.SetParent(state.transform);
        transform.localPosition = Vector3.zero;
        //目标在模型身体的哪个部位上。
        transform.localPosition = Vector3.up * state.barHight;
        // For a summoned unit with a positive summonTime, this shows the delay image and hides the
        // level text before the children are switched on.
        MeshBloorBase();
        MeshChildEnable(true);
    }
    public void BaseData(State mono)
    {
        state = mono;
        info.text = state.unitName;
        // A level of zero or below is shown as "1"; LevelUpdate later writes the raw level with no
        // such floor.
        if (state.level > 0)
        {
            level.text = state.level.ToString();
        }
        else
        {
            level.text = "1";
        }
        //加入物件
        Data.bloorCamera.MeshBloorAdd(this);
    }
    public void UpdateBarPoint()
    {
        // Copies the rotation of follow so the whole bar turns with that transform instead of with
        // the unit.
        bloor.rotation = follow.rotation;
        //update Bloor DeleteDamage
        if (onDemage)
        {
            //扣血悬念的时间
            var time = (Time.time - runTime) / 0.8f;
            runHP = Mathf.Lerp(stoHP, 0, time);
            injuly.fillAmount = (state.HP + runHP) * 1.0f / (state.HPBase + state.HPMagic);
            // The last frame before stopping has already drawn runHP as 0, so the trail ends
            // exactly on the current HP.
            if (time > 1)
            {
                onDemage = false;
            }
        }
    }
    /// <summary>
    /// 伤害数值，需要输入伤害
    /// </summary>
    public void UpdateDamage(float damValue)
    {
        // Hits below 1 neither start nor restart the trail.
        if(damValue < 1)
        {
            return;
        }
        runTime = Time.time;
        // A hit during a running trail adds to what is still shown and restarts the 0.8 s shrink
        // from that sum. Example: 100 damage, then 30 more at the halfway point, gives stoHP = 50
        // + 30 = 80.
        if (onDemage)
        {
            //如果本身已经在受伤状态下，则将进行时的扣血数添加
            runHP += damValue;
            stoHP = runHP;
        }
        else
        {
            onDemage = true;
            stoHP = damValue;
            runHP = stoHP;
        }
        
    }
    public void DeleteBloor()
    {
        Data.bloorCamera.MeshBloorRemove(this);
        // Clears the unit's back-reference before destroying, so the unit no longer points at this
        // bar.
        state.meshBloor = null;
        Destroy(gameObject);
    }
    //下面这些组件是所有血条共享的
    #region 部件
    public void AssignSource()
    {
        // Looks parts up by child name. Only "am" is optional, so a bar without a mana fill keeps
        // am unset, and the other children must exist or GetComponent is called on null.
        bloor = transform.Find("bloor");
        hp = bloor.Find("hp").GetComponent<Image>();
        if(bloor.Find("am"))
        {
            am = bloor.Find("am").GetComponent<Image>();
        }
        delay = bloor.Find("dealy").GetComponent<Image>();
        injuly = bloor.Find("injuly").GetComponent<Image>();
        info = bloor.Find("info").GetComponent<Text>();
        level = bloor.Find("level").GetComponent<Text>();
    }
    public void LevelUpdate()
    {
        level.text = state.level.ToString();
    }
    /// <summary>
    /// The fill properties are write-only shortcuts that FillAmountUpdate uses to set the Image
    /// fills.
    /// </summary>
    public float FillAmountAM
    {
        set
        {
            am.fillAmount = value;
        }
    }
    public float FillAmountHP
    {
        set
        {
            hp.fillAmount = value;
        }
    }
    public void FillAmountDL(float data)
    {
        delay.fillAmount = data;
    }
    void MeshBloorType(string info, bool isDelay)
    {
        switch (info)
        {
            case "hponly":
                break;
            case "hpbase":
                break;
        }
    }
    /// <summary>
    /// 控制部件的开启与关闭
    /// </summary>
    void MeshChildEnable(bool info)
    {
        // Toggles only the direct children; the object itself and its own components stay as they
        // are.
        foreach (Transform ob in transform)
        {
            ob.gameObject.SetActive(info);
        }
        // Sprites and fills are refreshed only when showing, so a bar turned back on picks up the
        // current relation and values.
        if (info)
        {
            BloorHPColor();
            BloorAMColor();
            BloorFillUpdate();
        }
    }
    public void BloorAMColor()
    {
        // ConsumeType.NULL matches no case, which leaves the am sprite untouched.
        switch (state.consumeType)
        {
            case ConsumeType.AP:
                am.sprite = Resources.Load("meshUI/apbar", typeof(Sprite)) as Sprite;
                break;
            case ConsumeType.MP:
                am.sprite = Resources.Load("meshUI/mpbar", typeof(Sprite)) as Sprite;
                break;
        }
    }
    public void BloorFillUpdate()
    {
        // AP and MP both drive the single am fill; NULL updates the health fill only.
        switch (state.consumeType)
        {
            case ConsumeType.AP:
                FillAmountUpdate(PropertyType.HP);
                FillAmountUpdate(PropertyType.AP);
                break;
            case ConsumeType.MP:
                FillAmountUpdate(PropertyType.HP);
                FillAmountUpdate(PropertyType.MP);
                break;
            case ConsumeType.NULL:
                FillAmountUpdate(PropertyType.HP);
                break;

        }
    }
    public void BloorHPColor()
    {
        // The relation between Data.localPlayer and this unit chooses the health sprite, and any
        // relation other than self, friend or enemy falls back to gray.
        RelaType rela = UnitBuff.RelationState(Data.localPlayer, state);
        switch (rela)
        {
            case RelaType.self:
                hp.sprite = Resources.Load("meshUI/hpself", typeof(Sprite)) as Sprite;
                break;
            case RelaType.friend:
                hp.sprite = Resources.Load("meshUI/hpfirend", typeof(Sprite)) as Sprite;
                break;
            case RelaType.enemy:
                hp.sprite = Resources.Load("meshUI/hpenemy", typeof(Sprite)) as Sprite;
                break;
            default:
                hp.sprite = Resources.Load("meshUI/hpgray", typeof(Sprite)) as Sprite;
                break;

        }

    }
    void FillAmountUpdate(PropertyType type)
    {
        switch (type)
        {
            case PropertyType.HP:
                // The maximum is base plus magic, and multiplying by 1.0f forces float division.
                // Example: HP 75 with HPBase 100 and HPMagic 50 fills 0.5.
                FillAmountHP = (state.HP * 1.0f) / (state.HPBase + state.HPMagic);
                break;
            case PropertyType.AP:
                FillAmountAM = (state.AP * 1.0f) / (state.APBase + state.APMagic);
                break;
            case PropertyType.MP:
                FillAmountAM = (state.MP * 1.0f) / (state.MPBase + state.MPMagic);
                break;
        }
    }

    private void MeshBloorBase()
    {
        if(state.IsSummoned && state.summonTime > 0)
        {
            delay.enabled = true;
            level.enabled = false;
        }
    }
    #endregion

}
