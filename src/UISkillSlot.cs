/*
 * Fills a row of UISkillShow slots from the skill, item or weapon lists of the grid state held in
 * Data.meshManage.meshState, and drives the level-up counter shown above them. Each Open/Update
 * method links skillInfos[i] and slots[i] in both directions and clears any slot that has no
 * matching entry. The pool methods set up an HP, AP or MP pool skill. Its level comes from the
 * matching LevelUp method, and its maximum is read from the pool's dataList at that level. Its
 * current value is kept in Data.screenInfo under the pool's key. HP always uses slots[1], while AP
 * and MP share slots[0].
 */
using UnitSpace;
using UnityEngine;
using UnityEngine.UI;

public class UISkillSlot : MonoBehaviour
{
    /// <summary>
    /// The pool methods index 0 and 1 directly, so a row that shows pools needs at least two slots.
    /// </summary>
    public UISkillShow[] slots;
    public SkillType skillType;
    public GameObject countUI;
    public Text text;
    public Image image;
    public bool isHasPool = false;
    bool isLevelup = false;
    /// <summary>
    /// Gives each slot its position, a back-reference to this row and the row's skillType. Unity
    /// runs this once, before the slot's first frame.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].index = i;
            slots[i].slot = this;
            slots[i].skillType = skillType;
        }
    }
    /// <summary>
    /// Binding only happens when info is true and a skillOnGrid exists; otherwise every slot is
    /// cleared. Example: with 4 slots and skillInfos of length 2, slots 0 and 1 are bound and slots
    /// 2 and 3 are set to null.
    /// </summary>
    public void OpenSkillUI(bool info)
    {
        if (info && Data.meshManage.meshState.skillOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                // The length check stops a short list from overrunning. A null entry clears its
                // slot, so it does not keep showing the previous unit's info.
                if (i < Data.meshManage.meshState.skillOnGrid.skillInfos.Length && Data.meshManage.meshState.skillOnGrid.skillInfos[i])
                {
                    // The info keeps a reference to the slot that displays it, and the slot gets
                    // the info on the next line.
                    Data.meshManage.meshState.skillOnGrid.skillInfos[i].infoShow = this.slots[i];
                    this.slots[i].SkillInfo = Data.meshManage.meshState.skillOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// Same binding as OpenSkillUI but without the flag, so the row is cleared only when
    /// skillOnGrid is missing.
    /// </summary>
    public void SkillUIUpdate()
    {
        if (Data.meshManage.meshState.skillOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < Data.meshManage.meshState.skillOnGrid.skillInfos.Length && Data.meshManage.meshState.skillOnGrid.skillInfos[i])
                {
                    Data.meshManage.meshState.skillOnGrid.skillInfos[i].infoShow = this.slots[i];
                    slots[i].SkillInfo = Data.meshManage.meshState.skillOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// A positive level shows the counter text and hides meshLeft. A level of zero or below hides
    /// the counter, takes every slot out of level-up mode and shows meshLeft again.
    /// </summary>
    public void LevelupUIUpdate(int level)
    {
        if (level > 0)
        {
            // Slots switch into level-up mode only when the counter goes from hidden to shown, so
            // repeated positive calls just update the number.
            if (!countUI.activeSelf)
            {
                countUI.SetActive(true);
                foreach (UISkillShow slot in slots)
                {
                    slot.LevelupUIOpen(true);
                }
            }
            text.text = level.ToString();
            Data.meshManage.meshLeft.OpenMeshLeft(false);
        }
        else
        {
            countUI.SetActive(false);
            foreach (UISkillShow slot in slots)
            {
                slot.LevelupUIOpen(false);
            }
            Data.meshManage.meshLeft.OpenMeshLeft(true);
        }
    }
    /// <summary>
    /// Same binding rules as OpenSkillUI, but reads from itemOnGrid.
    /// </summary>
    public void OpenItemUI(bool info)
    {
        if (info && Data.meshManage.meshState.itemOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < Data.meshManage.meshState.itemOnGrid.skillInfos.Length && Data.meshManage.meshState.itemOnGrid.skillInfos[i])
                {
                    Data.meshManage.meshState.itemOnGrid.skillInfos[i].infoShow = this.slots[i];
                    slots[i].SkillInfo = Data.meshManage.meshState.itemOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// Same as SkillUIUpdate, reading itemOnGrid.
    /// </summary>
    public void ItemUIUpdate()
    {
        if (Data.meshManage.meshState.itemOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < Data.meshManage.meshState.itemOnGrid.skillInfos.Length && Data.meshManage.meshState.itemOnGrid.skillInfos[i])
                {
                    Data.meshManage.meshState.itemOnGrid.skillInfos[i].infoShow = this.slots[i];
                    slots[i].SkillInfo = Data.meshManage.meshState.itemOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// Same binding rules as OpenSkillUI, but reads from weaponOnGrid.
    /// </summary>
    public void OpenWeaponUI(bool info)
    {
        if (info && Data.meshManage.meshState.weaponOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < Data.meshManage.meshState.weaponOnGrid.skillInfos.Length && Data.meshManage.meshState.weaponOnGrid.skillInfos[i])
                {
                    Data.meshManage.meshState.weaponOnGrid.skillInfos[i].infoShow = this.slots[i];
                    this.slots[i].SkillInfo = Data.meshManage.meshState.weaponOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// Same as SkillUIUpdate, reading weaponOnGrid.
    /// </summary>
    public void WeaponUIUpdate()
    {
        if (Data.meshManage.meshState.weaponOnGrid)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (i < Data.meshManage.meshState.weaponOnGrid.skillInfos.Length && Data.meshManage.meshState.weaponOnGrid.skillInfos[i])
                {
                    Data.meshManage.meshState.weaponOnGrid.skillInfos[i].infoShow = this.slots[i];
                    slots[i].SkillInfo = Data.meshManage.meshState.weaponOnGrid.skillInfos[i];
                }
                else
                {
                    slots[i].SkillInfo = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].SkillInfo = null;
            }
        }
    }
    /// <summary>
    /// Returns with nothing changed when there is no firendTarget. Nothing is shown either unless
    /// the local player and the grid state's player are friends. Unlike the AP and MP versions,
    /// there is no consumeType check.
    /// </summary>
    public void OpenPoolHPUI(bool info)
    {
        if (!Data.meshManage.firendTarget)
        {
            return;
        }
        State state = Data.localPlayer.GetComponent<State>();
        if (UnitBuff.RelationState(state.playerId, Data.meshManage.meshState.playerId) == RelaType.friend)
        {
            UIPoolData mono = GetComponent<UIPoolData>();
            // The pool prefab is looked up by name under meshPrefa using HPKey. Its PoolUseHP
            // child supplies the maximum for each level.
            Transform pHP = Data.meshManage.meshPrefa.Find(mono.HPKey);
            PoolUseHP useHP = pHP.GetComponentInChildren<PoolUseHP>();
            int level = 0;
            Data.screenInfo.AddScreenKey(mono.HPKey);
            // A value already stored under HPKey means the pool was set up before, so it is
            // restored at the chosen level instead of refilled.
            if (Data.screenInfo.HasKey(mono.HPKey))
            {
                // HPSkillBase returns its argument, so level equals poolHPLevel. Example:
                // poolHPLevel 2, dataList {100,150,200} and a stored 250 give a max of 200; the
                // value is cut to 200 and written back.
                level = HPSkillBase(mono, mono.poolHPLevel);
                mono.poolHPMax = useHP.dataList[level];
                mono.poolHP = Data.screenInfo.GetInt(mono.HPKey);
                if (mono.poolHP > mono.poolHPMax)
                {
                    mono.poolHP = mono.poolHPMax;
                    Data.screenInfo.SetInt(mono.HPKey, mono.poolHP);
                }
            }
            else
            {
                // First setup: level stays 0, and the pool starts full at dataList[0], which is
                // then stored under the key.
                HPSkillBase(mono, level);
                mono.poolHPMax = useHP.dataList[level];
                mono.poolHP = mono.poolHPMax;
                Data.screenInfo.SetInt(mono.HPKey, mono.poolHP);
            }
            if (!slots[1].gameObject.activeSelf)
            {
                slots[1].gameObject.SetActive(true);
            }
            slots[1].icon.sprite = (Sprite)Resources.Load("meshUI/red", typeof(Sprite));
            // The badge is one-based, so level 0 shows "1".
            slots[1].PoolSourceOpen(true, (level + 1).ToString());
            slots[1].PoolHPFillAmount(mono.poolHP, mono.poolHPMax);
        }
    }
    /// <summary>
    /// Stores the requested level capped at the SkillInfo's maxParms, then rebuilds the HP UI. The
    /// rebuild reapplies the skill, recomputes the max and keeps the stored value unless it is now
    /// above the max. dataList needs an entry for every level up to maxParms.
    /// </summary>
    public void PoolHPLevelUp(int level)
    {
        UIPoolData mono = GetComponent<UIPoolData>();
        Transform pHP = Data.meshManage.meshPrefa.Find(mono.HPKey);
        SkillInfo info = pHP.GetComponent<SkillInfo>();
        mono.poolHPLevel = level;
        if (mono.poolHPLevel > info.maxParms)
        {
            mono.poolHPLevel = info.maxParms;
        }
        OpenPoolHPUI(true);
    }
    /// <summary>
    /// Puts the HP pool's SkillInfo on slots[1] at the given level and makes firendTarget its
    /// owner. It then adds the initial effect and the cooldown delay. Returns level unchanged.
    /// </summary>
    int HPSkillBase(UIPoolData mono, int level)
    {
        Transform pHP = Data.meshManage.meshPrefa.Find(mono.HPKey);
        SkillInfo info = pHP.GetComponent<SkillInfo>();
        slots[1].skillInfo = info;
        info.parms = level;
        // useLevel is one more than parms, the same one-based count shown on the badge.
        info.useLevel = level + 1;
        // Unity's SendMessage calls a SubjoinParms method, with the level, on the components of
        // skillActive's GameObject.
        info.skillActive.SendMessage("SubjoinParms", level);
        info.infoShow = slots[1];
        info.owner = Data.meshManage.firendTarget;
        info.AddSpeSkillIniEffect(Data.meshManage.firendTarget);
        info.AddCoolDelay();
        return level;
    }
    /// <summary>
    /// Same flow as OpenPoolHPUI, but it also requires firendTarget's consumeType to be AP. It uses
    /// slots[0] with the purple icon.
    /// </summary>
    public void OpenPoolAPUI(bool info)
    {
        if (!Data.meshManage.firendTarget)
        {
            return;
        }
        State mySt = Data.meshManage.firendTarget.GetComponent<State>();
        // A target that consumes something other than AP leaves slots[0] for the MP pool.
        if (mySt.consumeType != ConsumeType.AP)
        {
            return;
        }
        State state = Data.localPlayer.GetComponent<State>();
        if (UnitBuff.RelationState(state.playerId, Data.meshManage.meshState.playerId) == RelaType.friend)
        {
            UIPoolData mono = GetComponent<UIPoolData>();
            Transform pAP = Data.meshManage.meshPrefa.Find(mono.APKey);
            PoolUseAP useAP = pAP.GetComponentInChildren<PoolUseAP>();
            int level = 0;
            Data.screenInfo.AddScreenKey(mono.APKey);
            if (Data.screenInfo.HasKey(mono.APKey))
            {
                // APSkillBase returns its argument, so the max is read at poolAPLevel and the
                // stored value is clamped to it.
                level =  APSkillBase(mono, mono.poolAPLevel);
                mono.poolAPMax = useAP.dataList[level];
                mono.poolAP = Data.screenInfo.GetInt(mono.APKey);
                if (mono.poolAP > mono.poolAPMax)
                {
                    mono.poolAP = mono.poolAPMax;
                    Data.screenInfo.SetInt(mono.APKey, mono.poolAP);
                }
            }
            else
            {
                APSkillBase(mono, level);
                mono.poolAPMax = useAP.dataList[level];
                mono.poolAP = mono.poolAPMax;
                Data.screenInfo.SetInt(mono.APKey, mono.poolAP);
            }
            if (!slots[0].gameObject.activeSelf)
            {
                slots[0].gameObject.SetActive(true);
            }
            slots[0].icon.sprite = (Sprite)Resources.Load("meshUI/purple", typeof(Sprite));
            slots[0].PoolSourceOpen(true, (level + 1).ToString());
            slots[0].PoolAMFillAmount(mono.poolAP, mono.poolAPMax);
        }
    }
    /// <summary>
    /// Same cap at maxParms as PoolHPLevelUp, then rebuilds the AP UI at the new level.
    /// </summary>
    public void PoolAPLevelUp(int level)
    {
        UIPoolData mono = GetComponent<UIPoolData>();
        Transform pAP = Data.meshManage.meshPrefa.Find(mono.APKey);
        SkillInfo info = pAP.GetComponent<SkillInfo>();
        mono.poolAPLevel = level;
        if (mono.poolAPLevel > info.maxParms)
        {
            mono.poolAPLevel = info.maxParms;
        }
        OpenPoolAPUI(true);
    }
    /// <summary>
    /// AP counterpart of HPSkillBase, bound to slots[0].
    /// </summary>
    int APSkillBase(UIPoolData mono, int level)
    {
        Transform pAP = Data.meshManage.meshPrefa.Find(mono.APKey);
        SkillInfo info = pAP.GetComponent<SkillInfo>();
        slots[0].skillInfo = info;
        info.parms = level;
        info.useLevel = level + 1;
        info.skillActive.SendMessage("SubjoinParms", level);
        info.infoShow = slots[0];
        info.owner = Data.meshManage.firendTarget;
        info.AddSpeSkillIniEffect(Data.meshManage.firendTarget);
        info.AddCoolDelay();
        return level;
    }
    /// <summary>
    /// MP counterpart of OpenPoolAPUI, with the blue icon. Because consumeType selects either AP or
    /// MP, only one of the two fills slots[0] for a given target.
    /// </summary>
    public void OpenPoolMPUI(bool info)
    {
        if (!Data.meshManage.firendTarget)
        {
            return;
        }
        State mySt = Data.meshManage.firendTarget.GetComponent<State>();
        if (mySt.consumeType != ConsumeType.MP)
        {
            return;
        }
        State state = Data.localPlayer.GetComponent<State>();
        if (UnitBuff.RelationState(state.playerId, Data.meshManage.meshState.playerId) == RelaType.friend)
        {
            UIPoolData mono = GetComponent<UIPoolData>();
            Transform pMP = Data.meshManage.meshPrefa.Find(mono.MPKey);
            PoolUseMP useMP = pMP.GetComponentInChildren<PoolUseMP>();
            int level = 0;
            Data.screenInfo.AddScreenKey(mono.MPKey);
            if (Data.screenInfo.HasKey(mono.MPKey))
            {
                level = MPSkillBase(mono, mono.poolMPLevel);
                mono.poolMPMax = useMP.dataList[level];
                mono.poolMP = Data.screenInfo.GetInt(mono.MPKey);
                if (mono.poolMP > mono.poolMPMax)
                {
                    mono.poolMP = mono.poolMPMax;
                    Data.screenInfo.SetInt(mono.MPKey, mono.poolMP);
                }
            }
            else
            {
                MPSkillBase(mono, level);
                mono.poolMPMax = useMP.dataList[level];
                mono.poolMP = mono.poolMPMax;
                Data.screenInfo.SetInt(mono.MPKey, mono.poolMP);
            }
            if (!slots[0].gameObject.activeSelf)
            {
                slots[0].gameObject.SetActive(true);
            }
            slots[0].icon.sprite = (Sprite)Resources.Load("meshUI/blue", typeof(Sprite));
            slots[0].PoolSourceOpen(true, (level + 1).ToString());
            slots[0].PoolAMFillAmount(mono.poolMP, mono.poolMPMax);
        }
    }
    /// <summary>
    /// Same cap at maxParms as the other LevelUp methods, then rebuilds the MP UI.
    /// </summary>
    public void PoolMPLevelUp(int level)
    {
        UIPoolData mono = GetComponent<UIPoolData>();
        Transform pMP = Data.meshManage.meshPrefa.Find(mono.MPKey);
        SkillInfo info = pMP.GetComponent<SkillInfo>();
        mono.poolMPLevel = level;
        if (mono.poolMPLevel > info.maxParms)
        {
            mono.poolMPLevel = info.maxParms;
        }
        OpenPoolMPUI(true);
    }
    /// <summary>
    /// MP counterpart of HPSkillBase, bound to slots[0].
    /// </summary>
    int MPSkillBase(UIPoolData mono, int level)
    {
        Transform pMP = Data.meshManage.meshPrefa.Find(mono.MPKey);
        SkillInfo info = pMP.GetComponent<SkillInfo>();
        slots[0].skillInfo = info;
        info.parms = level;
        info.useLevel = level + 1;
        info.skillActive.SendMessage("SubjoinParms", level);
        info.infoShow = slots[0];
        info.owner = Data.meshManage.firendTarget;
        info.AddSpeSkillIniEffect(Data.meshManage.firendTarget);
        info.AddCoolDelay();
        return level;
    }
}
