/*
 * Runs a shop panel with two modes. The first is a buy/sell view: it lists goods in rows of cells
 * and buys into, or sells from, the item and weapon slots of Data.meshManage.meshState. The second
 * is a merge view: it combines a normal-race skill with an oracle-race skill into a new skill.
 * ClickMeshShop receives every button string and routes the tab strings to SpawnGoods or
 * MeshMergeReset, while TypeButtonColor records the tab in lastType so MeshShopOpen can reopen it
 * later. Buying takes two steps: SelectToBuy marks a good and loads its skill object under the
 * skillDel holder, then the "buy" string uses that object for the gold and slot checks. Merging
 * runs SelectToMerge to build a preview in mergeGrid, OpenDescribeMergeTrigger to price it into
 * mergeValue, and SelectToPick to charge that value and swap the result into the slots.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnitSpace;

public class UIMeshShop : MonoBehaviour
{
    public Transform sellUI;
    public Transform mergeUI;
    public Transform merges;
    public GameObject goods;
    public GameObject good;
    public UIDescribe describe;
    public UIColorText explain;
    public UIColorText equipprice;
    public UIColorText oracleprice;
    public UIColorText partsprice;
    public UIColorText mergeprice;
    public RectTransform scroll;
    public RectTransform view;
    public Text buy;
    public Text sell;
    public Text gold;
    public Text item;
    public Text weapon;
    public Text itemmix;
    public Text oraclemix;
    public Text price;
    public Text pickup;
    public Text sellTips;
    public Text mergeTips;
    public Image normal;
    public Image oracle;
    public Image finish;
    /// <summary>
    /// grids holds one spawned cell per entry of showData, and gridy holds one row object per size
    /// cells; SpawnGoods rebuilds both and DestroyGrid empties them.
    /// </summary>
    public GameObject[] grids;
    public GameObject[] gridy;
    /// <summary>
    /// The sell and merge slot cells are filled by AssignSource in child order, so the slot index
    /// passed to SelectToSell and SelectToMerge indexes both these arrays and the matching
    /// skillInfos array on the unit's grid.
    /// </summary>
    public GameObject[] itemSell;
    public GameObject[] weaponSell;
    public GameObject[] itemMerge;
    public GameObject[] weaponMerge;
    /// <summary>
    /// Goods currently listed; grids, skillInfos and the index given to SelectToBuy all refer to
    /// positions in this array.
    /// </summary>
    private GoodInfo[] showData;   
    /// <summary>
    /// Skill objects loaded on demand by SelectToBuy, one per listed good, parented to skillDel so
    /// that a single DestroySkill call removes them all.
    /// </summary>
    private GameObject[] skillInfos;
    private SkillInfo selectMono;
    private int max;
    /// <summary>
    /// Total merge cost written by OpenDescribeMergeTrigger and charged by SelectToPick;
    /// MeshMergeReset does not clear it.
    /// </summary>
    private int mergeValue;
    private bool isOpen;
    /// <summary>
    /// Set by MeshUIXmlInfo so the tab labels are loaded from the UI text table only the first time
    /// the shop opens.
    /// </summary>
    private bool isXml;
    /// <summary>
    /// Holder object for the loaded skill previews; DestroySkill destroys it and replaces it with
    /// an empty one under Data.levelBase.
    /// </summary>
    private GameObject skillDel;
    private GameObject sellGrid;
    private GameObject normalGrid;
    private GameObject oracleGrid;
    private GameObject mergeGrid;
    /// <summary>
    /// sellSkill is the skill in the selected sell slot, or null when that slot is empty; the
    /// "sell" branch does nothing while it is null.
    /// </summary>
    private SkillInfo sellSkill;
    /// <summary>
    /// normalSkill and oracleSkill are the two merge inputs chosen by race, and finishSkill is the
    /// SkillInfo of the merged preview in mergeGrid.
    /// </summary>
    private SkillInfo normalSkill;
    private SkillInfo oracleSkill;
    private SkillInfo finishSkill;
    /// <summary>
    /// Number of goods per row; SpawnGoods places good i in row i / size.
    /// </summary>
    private int size = 5;
    /// <summary>
    /// Index of the selected good in showData, or -1 when none is selected; SpawnGoods and
    /// SelectToSell reset it to -1.
    /// </summary>
    private int toBuy = -1;
    private int toSell = -1;
    /// <summary>
    /// Height of one goods row, used by SpawnGoods to size the scroll view: 3 rows give 345.
    /// </summary>
    private int high = 115;
    /// <summary>
    /// Cleared while a newly loaded skill object awaits its describe trigger; SelectToBuy ignores
    /// clicks until OpenDescribeTrigger sets it back.
    /// </summary>
    private bool isDone = true;
    /// <summary>
    /// Last tab shown; it starts as "item" and changes only in TypeButtonColor, so it always holds
    /// one of the four tab strings.
    /// </summary>
    private string lastType = "item";
    
    /// <summary>
    /// Reports whether the panel is shown, as set by MeshChildEnable.
    /// </summary>
    public bool IsOpne
    {
        get { return isOpen; }
    }
    //上次类型
    public string LastType
    {
        get { return lastType; }
    }
    
    /// <summary>
    /// Opening shows every child, loads the labels once, shows the sell area and reopens the last
    /// tab; closing tears down only the last tab's view through MeshShopClose.
    /// </summary>
    public void MeshShopOpen(bool info)
    {
        MeshChildEnable(info);
        if (info)
        {
            MeshUIXmlInfo();
            SellChildEnable(info);
            // Re-entering ClickMeshShop with lastType rebuilds that tab's goods or merge view,
            // since closing destroyed them.
            ClickMeshShop(lastType);
        }
        else
        {
            MeshShopClose();
        }
    }
    

    /// <summary>
    /// Dispatches every shop button by string: "shop" opens, "buy" and "sell" act on the current
    /// selection, and the four tab strings rebuild the list or the merge view.
    /// </summary>
    public void ClickMeshShop(string info)
    {
        switch (info)
        {
            // No loop arises here: MeshShopOpen calls back with lastType, which is never "shop".
            case "shop":
                MeshShopOpen(true);
                break;
            case "buy":
                // Buying needs a good picked through SelectToBuy first; with toBuy at -1 the click
                // does nothing.
                if(toBuy != -1)
                {
                    int index;
                    string lsInfo = string.Empty;
                    string[] lsStrs;
                    GameObject dragObject;
                    SkillInfo xsInfo = skillInfos[toBuy].GetComponent<SkillInfo>();
                    // The price comes from the loaded skill object, which SelectToBuy copied from
                    // GoodInfo.price; the purse checked is that of the player at meshIndex.
                    if (Unit.playerTeam.playerSet[Data.meshManage.meshIndex].gold < xsInfo.price)//检查金额够不够
                    {
                        Data.meshManage.UITextInfo(Data.LoadUIText("shopUI", "goldError"));
                        return;
                    }
                    switch(xsInfo.skillType)
                    {
                        case SkillType.item:
                            // The condition result is a message key, optionally followed by '|'
                            // and a slot index; a two-part result such as key|2 places the new
                            // item in slot 2, and a one-part result falls through to the error
                            // text.
                            lsInfo = Skill.ITEM_EQUIP_CONDITION(Data.meshManage.meshState, xsInfo);
                            lsStrs = lsInfo.Split('|');
                            if (lsStrs.Length != 1)
                            {//售卖道具
                                lsInfo = lsStrs[0];
                                //设置对应的数据
                                index = int.Parse(lsStrs[1]);
                                // A fresh copy of the prefab is loaded from Resources by the
                                // good's name; the preview in skillInfos stays under skillDel and
                                // is not reused.
                                dragObject = (GameObject)Instantiate(Resources.Load("itemType/" + skillInfos[toBuy].name));
                                dragObject.name = skillInfos[toBuy].name;
                                AddItemToGrid item = dragObject.AddComponent<AddItemToGrid>();
                                item.IsAutoSave = true;
                                // The grid component records the copy in the unit's item grid at
                                // the chosen slot, with the good's use count.
                                item.DataBase(Data.meshManage.meshState.itemOnGrid, index, xsInfo.useTime);
                                Data.meshManage.itemSlot.slots[index].SkillInfo = dragObject.GetComponent<SkillInfo>();
                                // Gold is charged only after the item is placed, so a failed
                                // condition costs nothing.
                                Unit.playerTeam.PlayerGoldData(Data.meshManage.meshIndex, -xsInfo.price);//扣钱                                
                                return;
                            }
                            break;
                        case SkillType.weapon:
                            // Same flow as items, but against the weapon grid and the weaponType
                            // prefab folder.
                            lsInfo = Skill.WEAPON_EQUIP_CONDITION(Data.meshManage.meshState, xsInfo);
                            lsStrs = lsInfo.Split('|');
                            if (lsStrs.Length != 1)
                            {//售卖武器
                                lsInfo = lsStrs[0];
                                //设置对应的数据
                                index = int.Parse(lsStrs[1]);                                
                                dragObject = (GameObject)Instantiate(Resources.Load("weaponType/" + skillInfos[toBuy].name));
                                dragObject.name = skillInfos[toBuy].name;
                                AddWeaponToGrid weapon = dragObject.AddComponent<AddWeaponToGrid>();
                                weapon.IsAutoSave = true;
                                weapon.DataBase(Data.meshManage.meshState.weaponOnGrid, index, xsInfo.useTime);
                                Data.meshManage.weaponSlot.slots[index].SkillInfo = dragObject.GetComponent<SkillInfo>();
                                Unit.playerTeam.PlayerGoldData(Data.meshManage.meshIndex, -xsInfo.price);//扣钱                                
                                return;
                            }
                            break;
                    }                    
                    //详细错误
                    Data.meshManage.UITextInfo(Data.LoadUIText("itemTips", lsInfo));
                }
                break;
            case "sell":
                // Selling needs both a chosen slot and a skill in it; SelectToSell leaves
                // sellSkill null for an empty slot.
                if (!sellGrid || !sellSkill)
                {
                    return;
                }
                switch (sellSkill.skillType)
                {
                    case SkillType.item:                        
                        // The slot is emptied before the UI refresh and the save, so both see the
                        // removed entry.
                        Data.meshManage.meshState.itemOnGrid.skillInfos[toSell] = null;
                        Data.meshManage.itemSlot.ItemUIUpdate();
                        Skill.SKILL_SELL(Data.localPlayer, sellSkill);//清除技能
                        Skill.ITEM_SAVE_DATA(Data.meshManage.meshState);
                        break;
                    case SkillType.weapon:
                        Data.meshManage.meshState.weaponOnGrid.skillInfos[toSell] = null;
                        Data.meshManage.weaponSlot.WeaponUIUpdate();
                        Skill.SKILL_SELL(Data.localPlayer, sellSkill);//清除技能
                        Skill.WEAPON_SAVE_DATA(Data.meshManage.meshState);
                        break;
                }                
                // Deselecting closes the description, and clearing sellGrid keeps a second click
                // from selling the same slot.
                SellGridBool(false);
                sellGrid = null;
                break;
            // Each list tab rebuilds the goods from its own source, restyles the tab buttons,
            // shows the buy and sell buttons and resets the tip text.
            case "item":
                SpawnGoods(Data.goods.normals);
                TypeButtonColor(info);
                ShopButtonOpen(true);
                sellTips.text = Data.LoadUIText("shopUI", "sellTips");
                break;
            case "weapon":
                // The weapon tab lists only the weapon families the current unit can use.
                SpawnGoods(UnitUseWeapon(Data.meshManage.meshState));
                TypeButtonColor(info);
                ShopButtonOpen(true);
                sellTips.text = Data.LoadUIText("shopUI", "sellTips");
                break;
            case "itemmix":
                SpawnGoods(Data.goods.propertys);
                TypeButtonColor(info);
                ShopButtonOpen(true);
                sellTips.text = Data.LoadUIText("shopUI", "sellTips");
                break;
            case "oraclemix":
                // The merge tab clears any earlier inputs and preview and hides the buy and sell
                // buttons.
                MeshMergeReset();
                TypeButtonColor(info);
                ShopButtonOpen(false);
                mergeTips.text = Data.LoadUIText("shopUI", "mergeTips");
                break;
        }
    }

    /// <summary>
    /// Spawns one good cell, integer division giving its row: good 7 with size 5 goes into row 1,
    /// and row 1 is created on first use.
    /// </summary>
    public void SpawnGoods(int index)
    {
        int r = Mathf.CeilToInt(index / size);
        if (r > gridy.Length)
        {
            return;
        }
        if (!gridy[r])
        {
            // A row is cloned from the goods template and parented next to it, so rows stack like
            // the template.
            gridy[r] = (GameObject)Instantiate(goods);
            gridy[r].SetActive(true);
            gridy[r].transform.SetParent(goods.transform.parent);
        }
        grids[index] = (GameObject)Instantiate(good);
        grids[index].SetActive(true);
        grids[index].transform.SetParent(gridy[r].transform);
        UIMeshShopBuy uims = grids[index].GetComponent<UIMeshShopBuy>();
        // The cell gets its GoodInfo and its index, which it hands back to SelectToBuy.
        uims.goodInfo = showData[index];
        uims.index = index;
    }

    /// <summary>
    /// Selects a good for buying and shows its description, loading its skill object the first
    /// time.
    /// </summary>
    public void SelectToBuy(int index)
    {
        if (!isDone)
        {
            return;
        }
        // Clears the highlight of the previous good before the new index is stored.
        if (toBuy != -1)
        {
            grids[toBuy].GetComponent<UIMeshShopBuy>().IsSelect = false;
        }
        toBuy = index;
        grids[toBuy].GetComponent<UIMeshShopBuy>().IsSelect = true;
        ButtonTips(index, true);
        if (!skillInfos[index])
        {
            // The prefab path is built from the good's file folder and type, and the object is
            // kept under skillDel as a preview.
            skillInfos[index] = (GameObject)Instantiate(Resources.Load(showData[index].file + "/" + showData[index].type));
            skillInfos[index].name = showData[index].type;
            skillInfos[index].transform.SetParent(skillDel.transform);
            selectMono = skillInfos[index].GetComponent<SkillInfo>();
            // The shop price from GoodInfo is written onto the preview, and the buy branch reads
            // it from there.
            selectMono.price = showData[index].price;
            selectMono.isNoModel = true;
            // A trigger carrying "OpenDescribe" with this object as target is attached, and isDone
            // is cleared so the describe step can finish before the next click.
            TriggerCtrl tc = skillInfos[index].AddComponent<TriggerCtrl>();
            tc.createSkill = new string[] { "OpenDescribe" };
            tc.other = gameObject;
            isDone = false;
        }
        else
        {
            // An already loaded preview is reused and its description opened at once.
            selectMono = skillInfos[index].GetComponent<SkillInfo>();
            OpenDescribeTrigger();
        }
        // Picking a good cancels any sell-slot selection so only one action is armed.
        if (sellGrid)
        {
            SellGridBool(false);
            sellGrid = null;
        }
    }

    /// <summary>
    /// Selects a unit slot for selling: any good selection is cancelled, then the slot is
    /// highlighted and its skill, if present, is described.
    /// </summary>
    public void SelectToSell(int index, SkillType type)
    {
        ButtonTips(index, false);
        if (toBuy != -1)
        {
            grids[toBuy].GetComponent<UIMeshShopBuy>().IsSelect = false;
            toBuy = -1;
            describe.CloseDescribe();
        }
        // The old sell cell is unhighlighted before sellGrid is replaced.
        SellGridBool(false);
        toSell = index;
        switch (type)
        {
            case SkillType.item:
                sellGrid = itemSell[toSell];
                SellGridBool(true);
                // sellSkill follows the slot content, so an empty slot leaves it null and the
                // "sell" branch refuses.
                sellSkill = Data.meshManage.meshState.itemOnGrid.skillInfos[toSell];
                if (sellSkill)
                {
                    describe.OpenDescribeSell(sellSkill);
                }
                else
                {
                    describe.CloseDescribe();
                }
                break;
            case SkillType.weapon:
                sellGrid = weaponSell[toSell];
                SellGridBool(true);
                sellSkill = Data.meshManage.meshState.weaponOnGrid.skillInfos[toSell];
                if (sellSkill)
                {
                    describe.OpenDescribeSell(sellSkill);
                }
                else
                {
                    describe.CloseDescribe();
                }
                break;
        }        
    }

    /// <summary>
    /// Assigns a clicked item or weapon slot to the normal or oracle merge input by the skill's
    /// race, then rebuilds the merged preview when either input changed.
    /// </summary>
    public void SelectToMerge(int index, SkillType type)
    {
        bool isReset = false;
        switch(type)
        {
            case SkillType.item:
                SkillInfo target = Data.meshManage.meshState.itemOnGrid.skillInfos[index];
                if (target)
                {
                    switch (target.race)
                    {
                        case SkillRace.normal:
                            // Deselect-then-assign order is needed because NormalGridBool(false)
                            // also clears normalGrid.
                            NormalGridBool(false);
                            normalGrid = itemMerge[index];
                            NormalGridBool(true);
                            normal.sprite = target.sprite;
                            // Re-clicking the same skill leaves isReset false, so the current
                            // preview and its price are kept.
                            if (normalSkill != target)
                            {
                                isReset = true;
                            }
                            normalSkill = target;
                            Skill.SkillPrice(normalSkill);
                            // The equip part of the cost is half the skill price: a price of 300
                            // shows 150.
                            equipprice.Show(Data.LoadUIText("mergeUI", "equipprice") + "|nffff00" + normalSkill.price * 0.5f + "|r");
                            break;
                        case SkillRace.oracle:
                            OracleGridBool(false);
                            oracleGrid = itemMerge[index];
                            OracleGridBool(true);
                            oracle.sprite = target.sprite;
                            if (oracleSkill != target)
                            {
                                isReset = true;
                            }
                            oracleSkill = target;
                            // The oracle part of the cost is 100 per use level: level 3 shows 300.
                            oracleprice.Show(Data.LoadUIText("mergeUI", "oracleprice") + "|nffff00" + oracleSkill.useLevel * 100 + "|r");
                            break;
                    }
                }
                break;
            case SkillType.weapon:
                target = Data.meshManage.meshState.weaponOnGrid.skillInfos[index];
                if (target)
                {
                    switch (target.race)
                    {
                        case SkillRace.normal:
                            NormalGridBool(false);
                            normalGrid = weaponMerge[index];
                            NormalGridBool(true);
                            normal.sprite = target.sprite;
                            if (normalSkill != target)
                            {
                                isReset = true;
                            }
                            normalSkill = target;
                            Skill.SkillPrice(normalSkill);
                            equipprice.Show(Data.LoadUIText("mergeUI", "equipprice") + "|nffff00" + normalSkill.price * 0.5f + "|r");
                            break;
                        case SkillRace.oracle:
                            OracleGridBool(false);
                            oracleGrid = weaponMerge[index];
                            OracleGridBool(true);
                            oracle.sprite = target.sprite;
                            if (oracleSkill != target)
                            {
                                isReset = true;
                            }
                            oracleSkill = target;
                            oracleprice.Show(Data.LoadUIText("mergeUI", "oracleprice") + "|nffff00" + oracleSkill.useLevel * 100 + "|r");
                            break;
                    }
                }
                break;
        }
        if (isReset)//合成技能
        {            
            // Any earlier preview is destroyed before a new one is built, so only one merged
            // object exists at a time.
            if (mergeGrid)
            {
                Destroy(mergeGrid);
            }
            // Only the "success" result builds a preview; any other result is shown as a red tip
            // looked up by that string.
            string result = Skill.MergeCondition(normalSkill, oracleSkill);
            if(result == "success")
            {
                mergeGrid = Skill.SkillMerge(normalSkill, oracleSkill);
                // The preview lives under Data.levelBase, not under skillDel, so DestroySkill does
                // not remove it.
                mergeGrid.transform.parent = Data.levelBase;
                finishSkill = mergeGrid.GetComponent<SkillInfo>();
                finish.sprite = finishSkill.sprite;
                TriggerCtrl tc = mergeGrid.AddComponent<TriggerCtrl>();
                // The "OpenDescribeMerge" trigger targets this object; OpenDescribeMergeTrigger
                // computes the price and can discard the preview.
                tc.AddEventString(ref tc.createSkill, "OpenDescribeMerge");
                tc.other = gameObject;
            }
            else
            {
                partsprice.Clear();
                mergeprice.Clear();
                describe.CloseDescribe();
                price.color = Color.red;
                price.text = Data.LoadUIText("shopUI", result);
            }
        }
    }

    /// <summary>
    /// Commits a merge: both inputs are removed from the controlled unit, the result goes into the
    /// normal input's slot, and mergeValue is charged.
    /// </summary>
    public void SelectToPick()
    {
        if (mergeGrid)
        {            
            // Slot indexes are read before the skills are removed so the result can take the
            // normal skill's slot.
            int normalIndex = normalSkill.gridId;
            int oracleIndex = oracleSkill.gridId;
            State state = Data.ctrlTarget.GetComponent<State>();
            Skill.SKILL_REMOVE(state.gameObject, oracleSkill);
            Skill.SKILL_REMOVE(state.gameObject, normalSkill);
            // A weapon oracle slot is cleared and saved here; an item oracle slot is only cleared,
            // and the item save below covers it.
            if (oracleSkill.skillType == SkillType.weapon)
            {
                state.weaponOnGrid.skillInfos[oracleIndex] = null;
                Data.meshManage.weaponSlot.WeaponUIUpdate();
                Skill.WEAPON_SAVE_DATA(state);
            }
            else
            {
                state.itemOnGrid.skillInfos[oracleIndex] = null;
            }
            switch (mergeGrid.GetComponent<SkillInfo>().skillType)
            {
                case SkillType.item:
                    // mergeGrid is cleared once placed, so MeshMergeReset does not destroy the
                    // object that now sits in the grid.
                    Skill.ITEM_ADD_ToGrid(state.itemOnGrid, mergeGrid, normalIndex);
                    mergeGrid = null;
                    break;
                case SkillType.weapon:
                    Skill.WEAPON_ADD_ToGrid(state.weaponOnGrid, mergeGrid, normalIndex);
                    Data.meshManage.weaponSlot.WeaponUIUpdate();
                    Skill.WEAPON_SAVE_DATA(state);
                    mergeGrid = null;
                    break;
            }
            // Item UI and item data are refreshed and saved in every case, since either input or
            // the result may be an item.
            Data.meshManage.itemSlot.ItemUIUpdate();
            Skill.ITEM_SAVE_DATA(state);
            // The old input objects are handed to AutoDestroyTime rather than destroyed here.
            normalSkill.gameObject.AddComponent<AutoDestroyTime>();
            oracleSkill.gameObject.AddComponent<AutoDestroyTime>();            
            // The charge goes to the player at meshIndex, although the gold check in
            // OpenDescribeMergeTrigger read the controlled unit's playerId.
            Unit.playerTeam.PlayerGoldData(Data.meshManage.meshIndex, -mergeValue);
            
            MeshMergeReset();
        }
    }

    /// <summary>
    /// Refreshes the gold text only while the panel is open.
    /// </summary>
    public void UpdatePlayerGolds()
    {
        if (!isOpen)
        {
            return;
        }
        gold.text = Unit.playerTeam.playerSet[Data.meshManage.meshIndex].gold.ToString();
    }

    /// <summary>
    /// Fills the tab labels from the shopUI text table the first time it runs.
    /// </summary>
    public void MeshUIXmlInfo()
    {
        if (isXml)
        {
            return;
        }
        isXml = true;        
        //设置内容
        item.text = Data.LoadUIText("shopUI", "item");
        weapon.text = Data.LoadUIText("shopUI", "weapon");
        itemmix.text = Data.LoadUIText("shopUI", "itemmix");
        oraclemix.text = Data.LoadUIText("shopUI", "oraclemix");
    }

    /// <summary>
    /// Resolves every UI reference by child path under this object, sellUI and mergeUI, so the
    /// hierarchy names must match these paths.
    /// </summary>
    public void AssignSource()
    {
        goods = transform.Find("scroll/view/goods").gameObject;
        good = transform.Find("scroll/view/goods/good").gameObject;
        describe = transform.Find("describe").GetComponent<UIDescribe>();
        scroll = transform.Find("scroll").GetComponent<RectTransform>();
        view = transform.Find("scroll/view").GetComponent<RectTransform>();
        buy = transform.Find("buy/text").GetComponent<Text>();
        sell = transform.Find("sell/text").GetComponent<Text>();
        gold = transform.Find("gold").GetComponent<Text>();
        item = transform.Find("type/item/text").GetComponent<Text>();
        weapon = transform.Find("type/weapon/text").GetComponent<Text>();
        itemmix = transform.Find("type/itemmix/text").GetComponent<Text>();
        oraclemix = transform.Find("type/oraclemix/text").GetComponent<Text>();
        normal = transform.Find("merge/normal/icon").GetComponent<Image>();
        oracle = transform.Find("merge/oracle/icon").GetComponent<Image>();
        finish = transform.Find("merge/finish/icon").GetComponent<Image>();
        price = transform.Find("merge/price").GetComponent<Text>();
        pickup = transform.Find("merge/pickup/text").GetComponent<Text>();
        equipprice = transform.Find("merge/equipprice").GetComponent<UIColorText>();
        oracleprice = transform.Find("merge/oracleprice").GetComponent<UIColorText>();
        partsprice = transform.Find("merge/partsprice").GetComponent<UIColorText>();
        mergeprice = transform.Find("merge/mergeprice").GetComponent<UIColorText>();
        
        // Each slot cell receives its select and enter images and its child index; that index
        // later arrives in SelectToSell or SelectToMerge.
        Transform trans = sellUI.Find("item");
        itemSell = new GameObject[trans.childCount];
        for (int i = 0; i < trans.childCount; i++)
        {
            itemSell[i] = trans.GetChild(i).gameObject;
            UIMeshShopSell uims = itemSell[i].GetComponent<UIMeshShopSell>();
            uims.select = trans.GetChild(i).Find("select").GetComponent<Image>();
            uims.enter = trans.GetChild(i).Find("enter").GetComponent<Image>();
            uims.index = i;
        }
        trans = sellUI.Find("weapon");
        weaponSell = new GameObject[trans.childCount];
        for (int i = 0; i < trans.childCount; i++)
        {
            weaponSell[i] = trans.GetChild(i).gameObject;
            UIMeshShopSell uims = weaponSell[i].GetComponent<UIMeshShopSell>();
            uims.select = trans.GetChild(i).Find("select").GetComponent<Image>();
            uims.enter = trans.GetChild(i).Find("enter").GetComponent<Image>();
            uims.index = i;
        }        
        trans = mergeUI.Find("item");
        itemMerge = new GameObject[trans.childCount];
        for (int i = 0; i < trans.childCount; i++)
        {
            itemMerge[i] = trans.GetChild(i).gameObject;
            UIMeshShopMerge uims = itemMerge[i].GetComponent<UIMeshShopMerge>();
            uims.select = trans.GetChild(i).Find("select").GetComponent<Image>();
            uims.enter = trans.GetChild(i).Find("enter").GetComponent<Image>();
            uims.index = i;
        }
        trans = mergeUI.Find("weapon");
        weaponMerge = new GameObject[trans.childCount];
        for (int i = 0; i < trans.childCount; i++)
        {
            weaponMerge[i] = trans.GetChild(i).gameObject;
            UIMeshShopMerge uims = weaponMerge[i].GetComponent<UIMeshShopMerge>();
            uims.select = trans.GetChild(i).Find("select").GetComponent<Image>();
            uims.enter = trans.GetChild(i).Find("enter").GetComponent<Image>();
            uims.index = i;
        }
        sellTips = sellUI.Find("tips").GetComponent<Text>();
        mergeTips = mergeUI.Find("tips").GetComponent<Text>();
    }

    //关闭商店
    private void MeshShopClose()
    {
        // Closing the merge tab only hides its children; closing a list tab also clears the
        // selection and destroys the goods rows and loaded previews.
        switch (lastType)
        {
            case "oraclemix":
                MergeChildEnable(false);
                break;
            default:
                SellChildEnable(false);
                SellGridBool(false);
                DestroyGrid();
                DestroySkill();
                break;
        }
    }

    /// <summary>
    /// Returns the merge view to empty: inputs, icons, prices and tips are cleared and any preview
    /// in mergeGrid is destroyed.
    /// </summary>
    private void MeshMergeReset()
    {
        describe.CloseDescribe();
        DestroyGrid();
        DestroySkill();
        NormalGridBool(false);
        OracleGridBool(false);
        normal.sprite = Data.nullInfo;
        oracle.sprite = Data.nullInfo;
        finish.sprite = Data.nullInfo;
        normalSkill = null;
        oracleSkill = null;
        equipprice.Clear();
        oracleprice.Clear();
        partsprice.Clear();
        mergeprice.Clear();
        price.text = string.Empty;
        pickup.text = Data.LoadUIText("mergeUI", "pickup");
        if (mergeGrid)
        {
            Destroy(mergeGrid);
        }
        mergeGrid = null;
    }

    //按钮颜色
    private void TypeButtonColor(string info)
    {
        
        // The previous tab's label goes back to white first; leaving the merge tab also swaps the
        // merge area for the sell area.
        switch (lastType)
        {
            case "item":
                item.color = Color.white;
                break;
            case "weapon":
                weapon.color = Color.white;
                break;
            case "itemmix":
                itemmix.color = Color.white;
                break;
            case "oraclemix":
                oraclemix.color = Color.white;
                MergeChildEnable(false);
                SellChildEnable(true);
                break;
        }
        
        // The new tab is then highlighted; entering the merge tab swaps the areas back.
        switch (info)
        {
            case "item":
                SellGridBool(false);
                item.color = Color.yellow;
                break;
            case "weapon":
                SellGridBool(false);
                weapon.color = Color.yellow;
                break;
            case "itemmix":
                SellGridBool(false);
                itemmix.color = Color.yellow;
                break;
            case "oraclemix":
                oraclemix.color = Color.yellow;
                MergeChildEnable(true);
                SellChildEnable(false);
                break;
        }
        // lastType is written last because the first switch needs the previous value.
        lastType = info;
    }

    //打开物品信息
    private void OpenDescribeTrigger()
    {
        // Re-enables SelectToBuy and shows the buy description of the selected preview.
        isDone = true;
        describe.OpenDescribeBuy(selectMono);
    }

    //打开物品信息
    private void OpenDescribeMergeTrigger()
    {
        // Extra cost by number of parts in the merged skill; MergePartCount must lie from 0 to 6.
        int[] pricePart = new int [] { 0, 0, 100, 150, 300, 500, 900};
        partsprice.Show(Data.LoadUIText("mergeUI", "partsprice") + "|nffff00" + pricePart[Skill.MergePartCount(finishSkill)] + "|r");
        // Total cost adds the three parts: a price of 300, use level 2 and 3 parts give 150 + 200
        // + 150 = 500.
        mergeValue = (int)(normalSkill.price * 0.5f + oracleSkill.useLevel * 100 + pricePart[Skill.MergePartCount(finishSkill)]);
        mergeprice.Show(Data.LoadUIText("mergeUI", "mergeprice") + "|nffff00" + mergeValue + "|r");
        describe.OpenDescribeBuy(finishSkill);
        State state = Data.ctrlTarget.GetComponent<State>();
        // The check uses the gold of the controlled unit's player, found through its playerId.
        if (Unit.playerTeam.playerSet[state.playerId].gold >= mergeValue)
        {            
            price.color = Color.green;
            pickup.color = Color.yellow;
            price.text = Data.LoadUIText("shopUI", "success") + mergeValue;
        }
        else
        {
            price.color = Color.red;
            pickup.color = Color.gray;
            price.text = Data.LoadUIText("shopUI", "pickError");
            // Destroying the preview when gold is short leaves mergeGrid null, so SelectToPick
            // then does nothing.
            Destroy(mergeGrid);
            mergeGrid = null;
        }
    }
    
    /// <summary>
    /// Rebuilds the goods list: clears old rows, sizes the scroll view for the new count, spawns
    /// the cells and drops old previews.
    /// </summary>
    private void SpawnGoods(GoodInfo[] data)
    {
        DestroyGrid();
        showData = data;
        int length = showData.Length;        
        grids = new GameObject[length];
        skillInfos = new GameObject[length];
        // Row count rounds up: 12 goods with size 5 give 3 rows.
        int len = Mathf.CeilToInt((length * 1f) / size);
        float high = (this.high * len);
        // The view never shrinks below the scroll area height.
        if (high < scroll.sizeDelta.y)
        {
            high = scroll.sizeDelta.y;
        }        
        // The view is moved down by half its height as it is resized.
        view.anchoredPosition = new Vector2(view.anchoredPosition.x, -high / 2);
        view.sizeDelta = new Vector2(view.sizeDelta.x, high);
        gridy = new GameObject[len];        
        // Lists longer than 20 spawn only the first 20 cells here; the UIMeshShopFrame component
        // is given min 20 and max length, and the grids entries past 19 stay empty.
        int countN = 20;//允许加载最大技能数
        if(length > countN)
        {
            UIMeshShopFrame uisf = gameObject.GetComponent<UIMeshShopFrame>();
            if (!uisf)
            {
                uisf = gameObject.AddComponent<UIMeshShopFrame>();
            }
            uisf.min = countN;
            uisf.max = length;
            for (int i = 0; i < countN; i++)
            {
                SpawnGoods(i);
            }
        }
        else
        {
            for (int i = 0; i < showData.Length; i++)
            {
                SpawnGoods(i);
            }
        }
        //摧毁掉多余数据
        DestroySkill();
        // The selection is reset because grids and skillInfos were just reallocated and the old
        // index no longer matches.
        toBuy = -1;
        ResetButton();
    }
    
    //选中卖的格子
    private void SellGridBool(bool info)
    {
        // Highlighting is skipped when no cell is selected, but a deselect still closes the
        // description.
        if (sellGrid)
        {
            sellGrid.GetComponent<UIMeshShopSell>().IsSelect = info;
        }
        if (!info)
        {
            describe.CloseDescribe();
        }
    }

    //选中要拿开的格子
    private void NormalGridBool(bool info)
    {
        // Deselecting also forgets the cell, so the next selection starts from none.
        if (normalGrid)
        {
            normalGrid.GetComponent<UIMeshShopMerge>().IsSelect = info;
        }
        if(!info)
        {
            normalGrid = null;
        }        
    }

    //选中主格子
    private void OracleGridBool(bool info)
    {
        if (oracleGrid)
        {
            oracleGrid.GetComponent<UIMeshShopMerge>().IsSelect = info;
        }
        if (!info)
        {
            oracleGrid = null;
        }
    }

    //合成
    private void MergeChildEnable(bool info)
    {
        // Shows or hides every child of merges and mergeUI together.
        foreach (Transform trans in merges)
        {
            trans.gameObject.SetActive(info);
        }
        foreach (Transform trans in mergeUI)
        {
            trans.gameObject.SetActive(info);
        }
        
        if (info)
        {            
            explain.Show(Data.LoadUIText("shopUI", "explain"));
            // Slot backgrounds are loaded once per call and chosen by race: normal gets the equip
            // sprite, oracle the bone sprite, and other races or empty slots the label sprite.
            Sprite spriteE = (Sprite)Resources.Load("meshUI/equip", typeof(Sprite));
            Sprite spriteO = (Sprite)Resources.Load("meshUI/bone", typeof(Sprite));
            Sprite spriteN = (Sprite)Resources.Load("meshUI/label", typeof(Sprite));
            State state = Data.meshManage.meshState;
            Transform trans;
            Image image;
            for (int i = 0; i <state.itemOnGrid.skillInfos.Length; i++)
            {
                // Merge cells are looked up by name "item" plus the slot index, so they must be
                // named to match the grid order.
                trans = mergeUI.Find("item/item" + i);
                image = trans.GetComponent<Image>();
                if (state.itemOnGrid.skillInfos[i])
                {
                    switch (state.itemOnGrid.skillInfos[i].race)
                    {
                        case SkillRace.normal:
                            image.sprite = spriteE;
                            break;
                        case SkillRace.oracle:
                            image.sprite = spriteO;
                            break;
                        default:
                            image.sprite = spriteN;
                            break;
                    }
                }
                else
                {
                    image.sprite = spriteN;
                }                
            }            
            for (int i = 0; i < state.weaponOnGrid.skillInfos.Length; i++)
            {
                trans = mergeUI.Find("weapon/weapon" + i);
                image = trans.GetComponent<Image>();
                if (state.weaponOnGrid.skillInfos[i])
                {
                    switch (state.weaponOnGrid.skillInfos[i].race)
                    {
                        case SkillRace.normal:
                            image.sprite = spriteE;
                            break;
                        case SkillRace.oracle:
                            image.sprite = spriteO;
                            break;
                        default:
                            image.sprite = spriteN;
                            break;
                    }
                }
                else
                {
                    image.sprite = spriteN;
                }
            }
        }
    }
    
    private void ShopButtonOpen(bool info)
    {
        // Hides or shows the text and the parent button image of both buy and sell.
        sell.enabled = info;
        sell.transform.parent.GetComponent<Image>().enabled = info;
        buy.enabled = info;
        buy.transform.parent.GetComponent<Image>().enabled = info;
    }
    
    private void SellChildEnable(bool info)
    {
        foreach (Transform trans in sellUI)
        {
            trans.gameObject.SetActive(info);
        }
    }

    private void MeshChildEnable(bool info)
    {
        // isOpen is set before UpdatePlayerGolds so the gold text refreshes on opening.
        isOpen = info;
        UpdatePlayerGolds();
        foreach (Transform trans in transform)
        {
            trans.gameObject.SetActive(info);
        }
    }

    /// <summary>
    /// Highlights buy or sell to show which action the current selection arms.
    /// </summary>
    private void ButtonTips(int index, bool isBuy)
    {
        if (isBuy)
        {
            buy.color = Color.yellow;
            sell.color = Color.white;
        }
        else
        {
            buy.color = Color.white;
            sell.color = Color.yellow;
        }
    }

    private void ResetButton()
    {
        buy.color = Color.white;
        sell.color = Color.white;
    }

    private void DestroyGrid()
    {
        // An empty row list means there is nothing to destroy.
        if (gridy.Length == 0)
        {
            return;
        }
        // Rows are moved under a temporary object so one Destroy removes them all, then both
        // arrays are emptied.
        GameObject obj = new GameObject("delete");
        obj.transform.SetParent(Data.levelBase);
        for (int i = 0; i < gridy.Length; i++)
        {
            if (gridy[i])
            {
                gridy[i].transform.SetParent(obj.transform);
            }
        }
        Destroy(obj);
        gridy = new GameObject[0];
        grids = new GameObject[0];

    }
    /// <summary>
    /// Destroys the preview holder with every loaded skill object in it and creates an empty one.
    /// </summary>
    private void DestroySkill()
    {
        if (skillDel)
        {
            Destroy(skillDel);            
        }
        skillDel = new GameObject("delete");
        skillDel.transform.SetParent(Data.levelBase);
    }
    /// <summary>
    /// Joins the goods of each weapon family in state.weaponUse, in that order; families without a
    /// case add nothing.
    /// </summary>
    private GoodInfo[] UnitUseWeapon(State state)
    {
        GoodInfo[] datas = new GoodInfo[0];
        
        foreach (string str in state.weaponUse)
        {            
            // Enum.Parse throws on a string that is not a WeaponType name.
            WeaponType type = (WeaponType)Enum.Parse(typeof(WeaponType), str);
            switch (type)
            {
                case WeaponType.axehand:
                    datas = Data.ArrayMerge(datas, Data.goods.axehand);
                    break;
                case WeaponType.bow:
                    datas = Data.ArrayMerge(datas, Data.goods.bow);
                    break;
                case WeaponType.cane:
                    datas = Data.ArrayMerge(datas, Data.goods.cane);
                    break;
                case WeaponType.fan:
                    datas = Data.ArrayMerge(datas, Data.goods.fan);
                    break;
                case WeaponType.hammer:
                    datas = Data.ArrayMerge(datas, Data.goods.hammer);
                    break;
                case WeaponType.knife:
                    datas = Data.ArrayMerge(datas, Data.goods.knife);
                    break;
                case WeaponType.knifehand:
                    datas = Data.ArrayMerge(datas, Data.goods.knifehand);
                    break;
                case WeaponType.knifestick:
                    datas = Data.ArrayMerge(datas, Data.goods.knifestick);
                    break;
                case WeaponType.lance:
                    datas = Data.ArrayMerge(datas, Data.goods.lance);
                    break;
                case WeaponType.spear:
                    datas = Data.ArrayMerge(datas, Data.goods.spear);
                    break;
                case WeaponType.stick:
                    datas = Data.ArrayMerge(datas, Data.goods.stick);
                    break;
                case WeaponType.twoaxe:
                    datas = Data.ArrayMerge(datas, Data.goods.twoaxe);
                    break;
                case WeaponType.sword:
                    datas = Data.ArrayMerge(datas, Data.goods.sword);
                    break;
                case WeaponType.twosword:
                    datas = Data.ArrayMerge(datas, Data.goods.twosword);
                    break;
            }
        }
        return datas;
    }
}
