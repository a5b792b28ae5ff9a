/*
 * Holds the data of one skill, item, weapon or pool entry on its GameObject, and drives its setup,
 * level-ups, passive effects, casting, cooldown display and equipment-design spawning. Setup is
 * staged. Awake adds SkillInfoStart while isFinish is false, which calls SkillStart0 in Start and
 * SkillStart1 to SkillStart4 on its first four Update calls. This way, design children spawned
 * from adds and prefab children exist before AssignSkillChild visits them, and before SkillStart4
 * reads the active skill's parameters and hands the object to any grid components. Casting goes
 * through SpellSkillEffect, which checks and pays the cost in SpellSkillCondition, starts the
 * CoolDelay, messages the active skill child and fires the caster's TriggerCtrl events. Skill
 * children are reached by SendMessage with DontRequireReceiver, so a child without the named
 * method is skipped silently.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnitSpace;
using System;
using System.Xml.Serialization;

public class SkillInfo : MonoBehaviour
{
    public SkillType skillType; //技能類型
    public string   scriptName = string.Empty; //代表技能的script Name
    public string   downRightUI = string.Empty; //右鍵UI
    public string   upLeftUI = string.Empty;//左鍵UI

    public string   typeName;//技能名稱
    public bool     isName;//是否顯示為namdkey
    public string   namdKey;//技能名稱key

    public Sprite   sprite;//技能圖標
    public int      levelUp = 2;//一次升兩級
    /// <summary>
    /// Added to levelRequire on each SkillLevelUp() call; with levelRequire 1 it becomes 3, then 5.
    /// </summary>
    public int      levelupSpace = 2;//升級間距
    public int      levelRequire = 1;//升級條件

    public int      useLevel;//使用等級
    /// <summary>
    /// Compared against the int values of Status.notLearned and Status.learned in IsSoulStudied and
    /// SkillLevelUp.
    /// </summary>
    public int      study; //0None ,1 study
    public bool     isNoSell;//是否允許出售
    public float    sellRate = 0.5f;//出售比率
    public int      price = 0;//售價
    
    public int      useTime = 0;    //可消耗次數，如藥水 軸心：2
    public int      overTime = 0;   //持續時間，如藥水 軸心 會是小於0的值

    public string   hitType = "pickUpItem";
    public string   actionType = "dorpModel";
    public string   modelName = "default";

    public bool     isHoldItem; //是否為雙手裝備

    public bool     isDelaySpell;

    public int      soulId;
    public int      gridId;

    /// <summary>
    /// Index into the active skill's SpellParms.levelParms when it has no SkillOracle; each
    /// level-up adds one, so it must stay below that array's length.
    /// </summary>
    public int      parms; //Default: 0 OR upLevel : + 1
    public int      maxParms;

    //Spell = 0 Initiative Skill
    public int      skillCool;//使用技能決定的CoolDelay
    public bool[]   skillPro = new bool[11];
    /// <summary>
    /// Refreshed by SkillBaseParms at setup stage 4, at the start of every SpellSkillEffect call
    /// and in SpellSkillCondition before the cost checks.
    /// </summary>
    public BaseParms currParms = null;//技能基礎參數
    
    //CoolDelay
    public CoolDelay coolDelay;//冷卻狀態
    /// <summary>
    /// Cooldown length computed in SpellSkillEffect from currParms.coolDelay and the caster's
    /// reduceCD, never below 1; SkillToCoolDelay(true) starts the timer with it.
    /// </summary>
    private float   lastCD;//追蹤CD時間
    public string   animitor;//Animator name
    public float    spellTime= 0;//施法時間
    public float    point = 0;//點數時間到達的點
    /// <summary>
    /// In change mode the sprite and animator swap to SpellDeploy's closed set on cast and back to
    /// the open set on cancel.
    /// </summary>
    public SpellMono spellMono = SpellMono.time;//施法的類型
    /// <summary>
    /// SpellType.none checks that the caster is alive, the unit types check spellTarget, and the
    /// point types check nothing before the effect is sent.
    /// </summary>
    public SpellType spellType = SpellType.none;//目標類型
    public bool[]   unitType;
    public bool[]   relaType;
    
    //buff
    public GameObject[] propertyPas;//被動屬性
    public string   propertyPasDes = null;//被動屬性描述

    //skill
    public GameObject skillActive;//主動技能
    public string   skillActiveDes = null;//主動技能描述

    //passivity skill
    public GameObject[] skillPassive;//被動技能以技能提供
    public string   skillPassiveDes = null;//被動技能描述

    //target
    public GameObject owner;//主人
    public Vector3  spellPoint;//施法點
    public GameObject spellTarget;//施法目標
    public GameObject[] spellTargets;//施法目標群
    public GameObject missile;

    //skillInfo
    public PartType partType = PartType.head;
    /// <summary>
    /// SpellSkillEffect casts at 0 and cancels at 1; SpellSkillCondition lets stage 1 through
    /// without cost or cooldown checks.
    /// </summary>
    public int      skillStage;//施法階段
    public bool     isOnSpell;
    public bool     isReadySpell;//接受施法

    public bool     fixedModel = false;
    public GameObject modelFit;
    //item 裝備
    public WeaponType weaponType = WeaponType.sabre;
    public WeaponBone[] weaponBone;

    //color
    public Color    color;
    public int      skillRate;
    public string   skillStr;

    public int      partId;
    public SkillRace race = SkillRace.none;

    //model 附加模型
    public bool     isAdds;
    /// <summary>
    /// A '|'-separated design key in the type/index/level format, read by SkillStart1.
    /// </summary>
    public string   adds;
    public bool     isNoModel = false;//is equip Model

    /// <summary>
    /// Set when there is no active skill child; RemoveCoolDelay then returns before touching
    /// coolDelay.
    /// </summary>
    public bool     isStopCD;
    /// <summary>
    /// Set true by EquipToGrid at the end of the staged setup; Awake only starts that setup while
    /// it is false.
    /// </summary>
    public bool     isFinish;//is SkillStart 0123

    private string  coolInfo = string.Empty;

    //border子物件
    private bool           isBorder = false;
    /// <summary>
    /// Instance ID of the child occupying each of the four border slots, or -1 for an empty slot.
    /// </summary>
    private int[]          borderOn = new int[] { -1, -1, -1, -1 };
    /// <summary>
    /// Text shown in each of the four border slots, indexed like borderOn.
    /// </summary>
    private string[]       borderUI = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

    public bool     isFixShow;
    /// <summary>
    /// The UI panel; BorderUISet and CoolImageUpdate set it to null when the owner is not the mesh
    /// manager's target.
    /// </summary>
    public UISkillShow infoShow;

    void Awake()
    {
        // A SkillInfoStart component is added here and runs SkillStart0 to SkillStart4 in order.
        if (!isFinish)
        {
            gameObject.AddComponent<SkillInfoStart>();
        }
    }

    public void SkillStart0()
    {
        // Only items with charges get ItemConsume. Those that also have a positive duration are
        // marked as consumables and get ItemOverlay. With useTime 2 and overTime 0, only
        // ItemConsume is added.
        if (skillType == SkillType.item && useTime > 0)
        {
            gameObject.AddComponent<ItemConsume>();

            if (overTime > 0)
            {
                race = SkillRace.consume;//設定 藥品race
                gameObject.AddComponent<ItemOverlay>();//加入overLayer component
            }
        }

        // Oracle-race objects let an attached EquipCustom build its custom design; this runs in
        // Start, before SkillStart1 spawns from adds.
        if (race == SkillRace.oracle)
        {
            EquipCustom custom = GetComponent<EquipCustom>();
            if (custom)
            {
                custom.DesignCustom();
            }
        }
    }

    public void SkillStart1()
    {
        // The shortest single-entry key, "0/0/0", has five characters, so only strings longer than
        // four are parsed; shorter ones spawn nothing.
        if (adds.Length > 4)
        {
            SpawnEquip(SaveKeyToEquipDesign(adds));
        }
    }
    public void SkillStart2()
    {
        SkillPrefab prefabs = GetComponent<SkillPrefab>();
        if (prefabs)
        {
            // isPath chooses between prefab references and Resources paths. Either way, each copy
            // is placed at this object's position and parented under it, so SkillStart3 sees it as
            // a child on the next Update.
            if (!prefabs.isPath)
            {
                foreach (GameObject obj in prefabs.prefabs)
                {
                    GameObject missileObj = (GameObject)Instantiate(obj, transform.position, Quaternion.identity);
                    missileObj.transform.parent = transform;
                    missileObj.name = obj.name;
                }
            }
            else
            {
                foreach (string missilePath in prefabs.prePaths)
                {
                    GameObject go = (GameObject)Instantiate(Resources.Load(missilePath), transform.position, Quaternion.identity);
                    go.transform.parent = transform;
                    // Keeps the text after the last '/', so "fx/missile/fire" becomes "fire"; a
                    // path without '/' keeps its full text because LastIndexOf returns -1.
                    go.name = missilePath.Substring(missilePath.LastIndexOf("/") + 1);
                }
            }
        }
    }

    public void SkillStart3()
    {
        // Runs after the spawning stages, so design children from SkillStart1 and prefab children
        // from SkillStart2 are included.
        AssignSkillChild();
    }
    
    public void SkillStart4()
    {
        // Without an active skill there is nothing to cool down, so isStopCD is set. Otherwise
        // currParms is loaded before the object is handed to the grids.
        if (skillActive)
        {
            SkillBaseParms();
        }
        else
        {
            isStopCD = true;
        }
        EquipToGrid();
    }

    void SkillBaseParms()
    {
        // Design-spawned active skills carry SkillOracle (added in SpawnEquip) and report their
        // own current parameters. Others index levelParms by parms.
        SkillOracle oracle = skillActive.GetComponent<SkillOracle>();
        if (!oracle)
        {
            currParms = skillActive.GetComponent<SpellParms>().levelParms[parms];
        }
        else
        {
            currParms = skillActive.GetComponent<SpellParms>().CurParms();
        }
    }

    void EquipToGrid()
    {
        isFinish = true;
        //裝備
        switch (skillType)
        {
            // Items and weapons get a manage model unless isNoModel is set; the enum name ("item"
            // or "weapon") is passed to ModelType as its path.
            case SkillType.item:
                if (!isNoModel)
                {
                    modelFit = ModelType(skillType.ToString());
                }
                break;

            case SkillType.weapon:
                if (!isNoModel)
                {
                    modelFit = ModelType(skillType.ToString());
                }
                break;
        }

        // A part dropped on the ground (isAdds) has its look there too, which a tap picks up.
        if (isAdds && !isNoModel)
        {
            // For an item or weapon, this creates a second manage object under the same parent,
            // and modelFit then refers to this "part" one.
            modelFit = ModelType("part");
        }

        if (!sprite)
        {
            // Falls back to the default icon from Data when none is assigned.
            sprite = Data.skillIcon;
        }

        // Each grid component present on the object receives it; if several are attached, every
        // one is called.
        AddItemToGrid grid = GetComponent<AddItemToGrid>();
        if (grid)
        {
            grid.AddItem(gameObject);
        }

        AddWeaponToGrid grid2 = GetComponent<AddWeaponToGrid>();
        if (grid2)
        {
            grid2.AddWeapon(gameObject);
        }

        AddSkillToGrid skill = GetComponent<AddSkillToGrid>();
        if (skill)
        {
            skill.AddSkill(gameObject);
        }
    }

    GameObject ModelType(string path)
    {
        // Loads the prefab named by hitType under model/manage (by default
        // model/manage/pickUpItem) and places it at this object's origin as a child. It then
        // passes actionType, the given path and modelName to the prefab's UIMeshRightCollider,
        // which the prefab must carry.
        UnityEngine.Object meshObj = Resources.Load("model/manage/" + hitType);
        GameObject managageObj = (GameObject)Instantiate(meshObj);
        managageObj.name = hitType;
        managageObj.transform.parent = transform;
        managageObj.transform.localPosition = Vector3.zero;
        UIMeshRightCollider mesh = managageObj.GetComponent<UIMeshRightCollider>();
        mesh.BaseData(actionType, path, modelName);
        return managageObj;
    }

    public string SkillTypeName()
    {
        // Soul skills use the custom name table only when isName is set; otherwise, and for
        // unlisted types, typeName is returned. Items and pools look up by namdKey when isName is
        // set, else by the object's name. Weapons look up by weapon type and "w" plus the object's
        // name, so a sabre object named "12" looks up ("sabre", "w12").
        switch (skillType)
        {
            case SkillType.soul:
                if (isName)
                {
                    return Data.LoadSkillName("custom", namdKey);
                }
                break;

            case SkillType.item:
                if (!isName)
                {
                    return Data.LoadItemName(transform.name);
                }
                return Data.LoadItemName(namdKey);

            case SkillType.weapon:
                if (!isName)
                {
                    return Data.LoadWeaponName(weaponType.ToString(), "w" + transform.name);
                }
                return Data.LoadWeaponName("custom", namdKey);

            case SkillType.pool:
                if (!isName)
                {
                    return Data.LoadItemName(transform.name);
                }
                return Data.LoadItemName(namdKey);
        }
        return typeName;
    }

    public string SkillDescribe()//技能描述
    {
        // The header text is set only when there are passive properties.
        if (propertyPas.Length > 0)//檢查屬性編號
        {
            propertyPasDes = Data.LoadUIText("tips", "info12");//"被動屬性";
        }

        foreach (GameObject skillProperty in propertyPas)//讀取被動屬性描述
        {
            BuffInfo info = skillProperty.GetComponent<BuffInfo>();
            // Design-spawned properties, marked with SkillOracle, get a "◆ " bullet; others are
            // appended as they are.
            if (!skillProperty.GetComponent<SkillOracle>())
            {
                propertyPasDes += info.UploadPropertyDescribe();
            }
            else
            {
                propertyPasDes = propertyPasDes + "◆ " + info.UploadPropertyDescribe();
            }
        }

        if (skillActive)//讀取特殊技能描述
        {
            // SendMessage is synchronous, so any description a receiver writes into skillActiveDes
            // or skillPassiveDes during these calls is part of the text joined below.
            skillActive.SendMessage("UploadSpeSkillIniDes", SendMessageOptions.DontRequireReceiver);
        }

        foreach (GameObject skill in skillPassive)
        {
            skill.SendMessage("UploadSpeSkillPasDes", SendMessageOptions.DontRequireReceiver);
        }

        // In C#, concatenating null strings yields an empty string, so a skill with no
        // descriptions gives length 0 and falls to the default text.
        string var = propertyPasDes + skillActiveDes + skillPassiveDes;

        // The fields are cleared so each call starts from empty and text from one call is not
        // carried into the next.
        propertyPasDes = null;
        skillActiveDes = null;
        skillPassiveDes = null;

        if (var.Length == 0)
        {
            var = Data.LoadUIText("describeUI", "info8");//"不屬於被動屬性及主動技能";
        }
        return var;
    }

    void AssignSkillChild()
    {
        // Children with BuffInfo are passive properties and assign themselves; every other child
        // is sent AssignSpeSkill.
        foreach (Transform child in transform)
        {
            BuffInfo buff = child.GetComponent<BuffInfo>();
            if (buff)
            {
                buff.AssignPassivityProperty();
            }
            else
            {
                child.SendMessage("AssignSpeSkill", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void AddPassivityProperty(GameObject obj)
    {
        // Rebuilds the array one slot longer, keeping order and appending obj last; adding the
        // same object twice lists it twice.
        List<GameObject> valuelist = new List<GameObject>();
        valuelist = propertyPas.ToList();//轉換 list供修正
        valuelist.Add(obj);
        propertyPas = new GameObject[valuelist.Count];
        valuelist.CopyTo(propertyPas);
    }

    public void AddPassivitySpeSkill(GameObject obj)
    {
        // Same rebuild as AddPassivityProperty, applied to the passive skill array.
        List<GameObject> valuelist = new List<GameObject>();
        valuelist = skillPassive.ToList();//轉換 list供修正
        valuelist.Add(obj);
        skillPassive = new GameObject[valuelist.Count];
        valuelist.CopyTo(skillPassive);
    }


 /* ============================= @ SoulSkill @ ============================= */

    public bool IsSoulStudied(State state)
    {
        // Returns false only when the state has a soulCore, this is a soul skill, and study equals
        // Status.notLearned. A unit without a soulCore, any other skill type and any other study
        // value all count as studied.
        if (state.soulCore)
        {
            if (skillType == SkillType.soul)
            {
                if (study == (int)Status.notLearned)
                {
                    return false;
                }

                else if (study == (int)Status.learned)
                {
                    return true;
                }
            }
        }
        else
        {
            return true;
        }
        return true;
    }


    public void SkillLevelUp()
    {
        // Only soul skills level up here. The first call learns the skill and registers it with
        // Skill.SKILL_ADD; later calls raise parms.
        if (skillType != SkillType.soul)
        {
            return;
        }

        if (study == (int)Status.notLearned)
        {
            study = (int)Status.learned;
            levelRequire += levelupSpace;
            Skill.SKILL_ADD(owner, this);
        }
        else//is already link to soul 
        {
            // parms is raised before AssignSpeSkillParms is sent, so receivers that read it see
            // the new value.
            parms++;
            levelRequire += levelupSpace;
            if (skillActive)
            {
                skillActive.SendMessage("AssignSpeSkillParms", SendMessageOptions.DontRequireReceiver);
            }

            if (owner)
            {
                // The owner's property effects are removed and added again around the
                // passive-skill update, so the effect is not stacked twice. Removal takes off what
                // the buffs currently hold, and AddPropertyEffect reruns BuffData before applying.
                RemovePropertyEffect(owner);
                foreach (GameObject skill in skillPassive)
                {
                    skill.SendMessage("AssignSpeSkillParms", SendMessageOptions.DontRequireReceiver);
                }
                AddPropertyEffect(owner);
            }
        }
    }

    public void SkillLevelUp(int level)
    {
        // Soul skills are only marked learned and registered, without changing parms. Other types
        // register, raise parms and re-apply effects like the branch above. Neither path changes
        // levelRequire.
        if (skillType == SkillType.soul)
        {
            study = (int)Status.learned;
            Skill.SKILL_ADD(owner, this);
            return;
        }
        Skill.SKILL_ADD(owner, this);
        parms++;
        if (skillActive)
        {
            skillActive.SendMessage("AssignSpeSkillParms", SendMessageOptions.DontRequireReceiver);
        }

        if (owner)
        {
            RemovePropertyEffect(owner);
            foreach (GameObject skill in skillPassive)
            {
                skill.SendMessage("AssignSpeSkillParms", SendMessageOptions.DontRequireReceiver);
            }
            AddPropertyEffect(owner);
        }
    }

    public void AddPropertyEffect(GameObject unit)
    {
        // The learned check uses the owner's State, not unit's, so owner must be set even when
        // applying to another unit. An empty property list returns at once.
        if (propertyPas.Length == 0 || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        State state = unit.GetComponent<State>();

        foreach (GameObject skillBuff in propertyPas)
        {
            BuffInfo buff = skillBuff.GetComponent<BuffInfo>();
            // BuffData runs before each apply; RemovePropertyEffect does not call it.
            buff.BuffData();
            SkillMagic magic = buff.GetComponent<SkillMagic>();
            if (magic)
            {
                magic.AddSkillMagic(owner, unit);
            }

            // Only buff and basis effects are applied to unit here; other skillEffect values get
            // only their SkillMagic, if any.
            switch (buff.skillEffect)
            {
                case SkillEffect.buff:
                    state.AddUnitBuff(skillBuff);
                    break;

                case SkillEffect.basis:
                    buff.AddUnitBaseProperty(unit);
                    break;
            }
        }
    }

    public void RemovePropertyEffect(GameObject unit)
    {

        if (propertyPas.Length == 0 || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        State state = unit.GetComponent<State>();

        foreach (GameObject skillBuff in propertyPas)
        {
            BuffInfo buff = skillBuff.GetComponent<BuffInfo>();
            SkillMagic magic = buff.GetComponent<SkillMagic>();
            if (magic)
            {
                magic.RemoveSkillMagic();
            }
            // Undoes AddPropertyEffect entry by entry: SkillMagic removal, then the buff object
            // taken off unit's State, or the base property reduced.
            switch (buff.skillEffect)
            {
                case SkillEffect.buff:
                    state.RemoveSelectBuff(skillBuff.gameObject);
                    break;

                case SkillEffect.basis:
                    buff.ReduceUnitBaseProperty(unit);
                    break;
            }
        }
    }

    public void AddSpeSkillPasEffect(GameObject unit)
    {
        // Passive skill children receive the target unit through SendMessage; a soul skill not yet
        // learned by a soulCore owner applies nothing.
        if (skillPassive.Length == 0 || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        foreach (GameObject skill in skillPassive)
        {
            skill.SendMessage("AddSpecialPassivity", unit, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void RemoveSpeSkillPasEffect(GameObject unit)
    {
        if (skillPassive.Length == 0 || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        foreach (GameObject skill in skillPassive)
        {
            skill.SendMessage("RemoveSpecialPassivity", unit, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void AddSpeSkillIniEffect(GameObject unit)
    {
        // Same guard as for passive skills, applied to the single active skill child.
        if (!skillActive || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        skillActive.SendMessage("AddSpecialInitiative", unit, SendMessageOptions.DontRequireReceiver);
    }

    public void RemoveSpeSkillIniEffect(GameObject unit)
    {
        if (!skillActive || !IsSoulStudied(owner.GetComponent<State>()))
        {
            return;
        }

        skillActive.SendMessage("RemoveSpecialInitiative", unit, SendMessageOptions.DontRequireReceiver);
    }

    public bool SpellSkillEffect(GameObject unit)
    {
        // Returns false when there is no active skill child or it is inactive. Otherwise it
        // returns true whichever stage ran, after clearing the target fields.
        if (skillActive && skillActive.activeSelf)
        {
            State state = unit.GetComponent<State>();
            // Parameters are reloaded on every call, so the current parms index or oracle
            // parameters set cost and cooldown.
            SkillBaseParms();
            switch (skillStage)
            {
                case 0://spell

                    // Passing false makes the condition pay the MP, AP or HP cost as well as check
                    // it. A refusal returns before any cooldown starts.
                    if (!SpellSkillCondition(state, false))
                    {
                        return false;
                    }
                    // Cooldown shrinks by reduceCD percent and is floored at 1. coolDelay 10 with
                    // reduceCD 30 gives 7; reduceCD 95 gives 0.5, which is raised to 1.
                    lastCD = currParms.coolDelay * (1 - state.reduceCD * 0.01f);
                    if (lastCD < 1)
                    {
                        lastCD = 1;
                    }
                    // All three modes start the cooldown; change mode also switches sprite and
                    // animator to the SpellDeploy closed set and refreshes the icon.
                    switch (spellMono)//技能參數盤點
                    {
                        case SpellMono.time:
                            SkillToCoolDelay(true);
                            break;

                        case SpellMono.once:
                            SkillToCoolDelay(true);
                            break;

                        case SpellMono.change:
                            SkillToCoolDelay(true);
                            SpellDeploy prefix = skillActive.GetComponent<SpellDeploy>();
                            sprite = prefix.spritecClose;
                            animitor = prefix.closeAnimitor;
                            ChangeSkillImage();
                            break;
                    }

                    // In every branch the caster, not the target, is the message argument. Cost
                    // and cooldown are already applied here, so a failed target check skips only
                    // the effect and the method still returns true.
                    switch (spellType)//技能施放的效果
                    {
                        case SpellType.none: 
                            if (SpellTargetCondition(unit) && skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            }  
                            break;

                        case SpellType.unit:     
                            if (SpellTargetCondition(spellTarget) && skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            } 
                            break;

                        case SpellType.unit_range:	
                            if (SpellTargetCondition(spellTarget) && skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            } 
                            break;

                        case SpellType.unit_line:	
                            if (SpellTargetCondition(spellTarget) && skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            }  
                            break;

                        case SpellType.point:				
                            if (skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            }
                            break;

                        case SpellType.point_range:			
                            if (skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            }
                            break;

                        case SpellType.point_line:			
                            if (skillActive)
                            {
                                skillActive.SendMessage("SpellSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                            }
                            break;
                    }
                    
                    // Each type first fires the caster's spellSkillEvent when it has entries, and
                    // spellSkill is set to the active skill before every TriggerMethod. Soul
                    // skills then add skillRate experience to the soulCore under the unit's
                    // saveListId and fire soulSkillEffect. Items fire the caster's spellToItem,
                    // then this object's own TriggerCtrl spellToItem. Weapons fire
                    // weaponSkillEffect. Pool skills fire nothing here.
                    switch (skillType)
                    {
                        case SkillType.soul:
                            if (state.triggerCtrl.spellSkillEvent.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.spellSkillEvent);
                            }

                            if (state.soulCore)
                            {
                                state.soulCore.AddSkillXp(skillRate, state.saveListId.ToString());
                            }

                            if (state.triggerCtrl.soulSkillEffect.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.soulSkillEffect);
                            }
                            break;

                        case SkillType.item:
                            if (state.triggerCtrl.spellSkillEvent.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.spellSkillEvent);
                            }

                            if (state.triggerCtrl.spellToItem.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.spellToItem);
                            }

                            TriggerCtrl itemTrigger = GetComponent<TriggerCtrl>();
                            if (itemTrigger && itemTrigger.spellToItem.Length > 0)
                            {
                                itemTrigger.TriggerMethod(itemTrigger.spellToItem);
                            }
                            break;

                        case SkillType.weapon:
                            if (state.triggerCtrl.spellSkillEvent.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.spellSkillEvent);
                            }

                            if (state.triggerCtrl.weaponSkillEffect.Length > 0)
                            {
                                state.triggerCtrl.spellSkill = skillActive;
                                state.triggerCtrl.TriggerMethod(state.triggerCtrl.weaponSkillEffect);
                            }
                            break;
                    }
                    
                    break;//spell

                // Cancelling applies no cost or cooldown; change mode restores the open sprite and
                // animator before the active skill is told to cancel.
                case 1://cancel Spell
                    switch (spellMono)//技能參數盤點
                    {
                        case SpellMono.change:
                            SpellDeploy prefix = skillActive.GetComponent<SpellDeploy>();
                            sprite = prefix.spriteOpen;
                            animitor = prefix.openAnimitor;
                            ChangeSkillImage();
                            break;
                    }
                    if (skillActive)
                    {
                        skillActive.SendMessage("CancelSpecialSkillEffect", unit, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
            }
            // Targets and missile are cleared after either stage, so the next cast starts without
            // the previous target.
            spellTarget = null;
            spellTargets = new GameObject[0];
            missile = null;
            return true;
        }
        return false;
    }



    /* ============================= @ Info Item @ ============================= */
    public bool      IsBorder
    {
        get
        {
            return isBorder;
        }
        set
        {
            isBorder = value;
        }
    }

    public string    CoolInfo
    {
        get
        {
            return coolInfo;
        }
        set
        {
            coolInfo = value;
        }
    }

    public string BorderUIGet(int border)
    {
        // border must be 0 to 3, the four slots of borderUI.
        return borderUI[border];
    }

    public void BorderUISet(int border, string info)
    {
        // -1 is what BorderIndex returns when all four slots are taken, so that text is dropped.
        if (border == -1)
        {
            return;
        }

        // The text is stored even without a panel, so BorderUIGet can return it later.
        isBorder = true;
        borderUI[border] = info;

        if (!infoShow)
        {
            return;
        }

        // The panel is updated only while the owner is the mesh manager's target. Otherwise
        // infoShow is set to null and later updates skip the panel until one is assigned again.
        if (Data.meshManage.meshTarget == owner)
        {
            infoShow.BorderInfoUpdate(border, info);
        }
        else
        {
            infoShow = null;
        }
    }

    public void BorderOnSet(int border,int info)
    {
        // Writes a slot directly without checking; border must be 0 to 3.
        borderOn[border] = info;
    }

    public int BorderIndex(GameObject child)
    {
        // Returns the slot already holding child's instance ID; otherwise it claims the first
        // empty slot and returns it, or returns -1 when all four are taken. With borderOn {-1, 55,
        // -1, -1}, a child with ID 55 gets 1, and a child with ID 77 gets 0, with slot 0 becoming
        // 77.
        int indexEmpty = -1;
        for (int i = 0; i < 4; i++)
        {
            if (borderOn[i] == -1 && indexEmpty == -1)
            {
                indexEmpty = i;
            }
            else if (borderOn[i] == child.GetInstanceID())
            {
                return i;
            }
        }

        if (indexEmpty != -1)
        {
            borderOn[indexEmpty] = child.GetInstanceID();
        }

        return indexEmpty;
    }


    /* ============================= @ skillImage @ ============================= */
    void ChangeSkillImage()//隨時轉換
    {
        if (!infoShow)
        {
            return;
        }
        infoShow.UpdateSkillImage();
    }


    /* ============================= @ UI @ ============================= */
    public void CoolImageUpdate(string timeInfo, float fillAmount)
    {
        if (!infoShow)
        {
            return;
        }
        // Pool skills always update their panel. Other types update only while the owner is the
        // mesh manager's target, and otherwise drop infoShow.
        switch (skillType)
        {
            case SkillType.pool:
                infoShow.CoolImageUpdate(timeInfo, fillAmount);
                break;

            default:
                if (Data.meshManage.meshTarget == owner)
                {
                    infoShow.CoolImageUpdate(timeInfo, fillAmount);
                }
                else
                {
                    infoShow = null;
                }
                break;
        }
    }

    public void CoolImageLaunch()
    {
        if (!infoShow)
        {
            return;
        }

        // When a cooldown starts, pool skills switch to the circle style and other types to the
        // cool style.
        switch (skillType)
        {
            case SkillType.pool:
                infoShow.CoolImageChange(Data.circleInfo);
                break;

            default:
                infoShow.CoolImageChange(Data.coolInfo);
                break;
        }
    }

    public void CoolImageSpell()//是否追加光暈
    {
        if (!infoShow)
        {
            return;
        }
        infoShow.CoolImageChange(Data.onspell);
    }

    public void CoolImageReset()
    {
        if (!infoShow)
        {
            return;
        }
        // Empty text and a fill of 0 clear the cooldown display.
        infoShow.CoolImageUpdate(string.Empty,0);
    }

    public bool isLevelUp()//是否可以升級
    {
        // Returns true for every skill; no level condition is checked here.
        return true;
    }

    public void AddCoolDelay()
    {
        // Skills with an active child register with a CoolDelay obtained from the owner's State by
        // scriptName, so owner must be set. scriptName falls back to the active child's name when
        // shorter than two characters. Skills without an active child get isStopCD and no
        // CoolDelay.
        if (skillActive)
        {
            if (!coolDelay)
            {
                //讀取 skillActive 的 Transform.name
                if (scriptName.Length < 2)
                {
                    scriptName = skillActive.name;
                }

                coolDelay = owner.GetComponent<State>().AssignCoolDelay(scriptName);
            }
            coolDelay.AddSkillInfo(this);
        }
        else
        {
            isStopCD = true;
        }
    }

    public void RemoveCoolDelay()
    {
        // infoShow is released whether or not a cooldown is registered; isStopCD then skips the
        // CoolDelay for skills that never registered one.
        if (infoShow)
        {
            infoShow = null;
        }

        if (isStopCD)
        {
            return;
        }
        if (coolDelay)
        {
            coolDelay.RemoveSkillInfo(this);
        }
    }

    public void EnterClose()
    {
        if (infoShow)
        {
            infoShow.EnterClose();
        }
    }
    
    public void SkillToCoolDelay(bool info)
    {
        // true starts the cooldown with lastCD, which SpellSkillEffect computes just before this
        // call; lastCD is 0 until a first cast. false only clears the display and does not touch
        // the timer.
        if (info)
        {
            coolDelay.StartCoolDelay(lastCD);
            CoolImageLaunch();
        }
        else
        {
            CoolImageReset();
        }
    }
    
    public void SkillIsReadyCool()//準備值爲真，不允許施放
    {
        // SpellSkillCondition refuses a cast while IsReadyCool is true; coolDelay must already be
        // assigned.
        coolDelay.IsReadyCool = true;
    }
    
    public void SpellSkillDeploy(string cartoon, float time, float rate)
    {
        animitor = cartoon;
        spellTime = time;
        point = rate;
    }

    public bool SpellSkillCondition(State state, bool isCheck)//未啟動，是否可以開始施放。施放條件
    {
        // An absent active skill or an unlearned soul skill can never cast; after that, stage 1
        // (cancel) is allowed regardless of cooldown or cost.
        if (!skillActive || !IsSoulStudied(owner.GetComponent<State>()) )
        {
            return false;//not has active
        }
        if (skillStage == 1)
        {
            return true;
        }

        // The cost checks run only while the cooldown is not running; a running cooldown falls
        // through to the "info0" message and false.
        if (!coolDelay.OnCoolDelay)
        {
            SkillBaseParms();
            // A set ready flag refuses the cast without showing any message.
            if (coolDelay.IsReadyCool)
            {
                return false;
            }

            // Each cost compares with a strict <, so a unit with exactly the required amount may
            // cast. isCheck true only checks, while false also pays. Any consumeType not listed
            // here casts for free.
            switch (state.consumeType)//技能施放條件
            {
                case ConsumeType.MP:
                    if (state.MP < currParms.mp)
                    {
                        string info = Data.LoadUIText("skillInfo", "info1");//无法施放,需求MP：{0}
                        info = string.Format(info, currParms.mp);

                        Data.meshManage.UITextInfo(owner, info, Color.red);
                        return false;
                    }

                    if (!isCheck)
                    {
                        state.ConsumeMP(currParms.mp);
                    }
                    return true;

                case ConsumeType.AP:

                   if (state.AP < currParms.ap)
                    {
                        string info = Data.LoadUIText("skillInfo", "info2");//无法施放,需求AP：{0}
                        info = string.Format(info, currParms.ap);

                        Data.meshManage.UITextInfo(owner, info, Color.red);
                        return false;
                    }
                   if (!isCheck)
                    {
                        state.ConsumeAP(currParms.ap);
                   }
                    return true;

                case ConsumeType.HP:

                   if (state.HP < currParms.hp)
                    {
                        string info = Data.LoadUIText("skillInfo", "info15");//无法施放,需求HP：{0}
                        info = string.Format(info, currParms.hp);

                        Data.meshManage.UITextInfo(owner, info, Color.red);
                        return false;
                    }
                   if (!isCheck)
                    {
                        state.ConsumeHP(currParms.hp);
                        // Paying HP never kills: with HP 30 and a cost of 30 the check passes, HP
                        // drops to 0 and is set back to 1.
                        if (state.HP < 1)
                        {
                            state.HP = 1;
                        }
                   }
                    return true;
            }
            return true;
        }
        Data.meshManage.UITextInfo(owner, Data.LoadUIText("skillInfo", "info0"), Color.red);//"CoolDelay..."
        return false;
    }

    public int SkillCDIcon()
    {
        // Assigns the CoolDelay lazily, like AddCoolDelay, but without registering this skill.
        // skillActive must exist when scriptName is shorter than two characters.
        if (!coolDelay)
        {
            //讀取 skillActive 的 Transform.name
            if (scriptName.Length < 2)
            {
                scriptName = skillActive.name;
            }
            coolDelay = owner.GetComponent<State>().AssignCoolDelay(scriptName);
        }
        // Scales the ratio of CoolTime to BaseTime by 73 and truncates with the int cast; a ratio
        // of 0.5 gives 36.
        return (int)(coolDelay.CoolTime / coolDelay.BaseTime * 73);
    }

    bool SpellTargetCondition(GameObject target)//施法條件
    {
        // A target counts as valid only while its HP is above 0; the target must carry a State.
        State state = target.GetComponent<State>();
        if (state.HP > 0)
        {
            return true;
        }
        return false;
    }

    /* ============================= @ SpawnDesign @ ============================= */

    public string EquipDesignToSaveKey(EquipDesign[] data)
    {
        // Writes each design as type/index/level, with the type as its enum number, joined by '|'.
        // Designs (0,3,2) and (2,1,5) give "0/3/2|2/1/5"; an empty array gives an empty string.
        string key = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            if (i > 0)
            {
                key += "|";
            }
            key = key + (int)data[i].type + "/" + data[i].index + "/" + data[i].level;
        }

        return key;
    }

    public EquipDesign[] SaveKeyToEquipDesign(string data)
    {
        // Inverse of EquipDesignToSaveKey: "0/3/2|2/1/5" yields two designs. Every segment needs
        // three integer fields. An empty string still yields one empty segment, and int.Parse
        // throws on a missing or non-numeric field.
        string[] parms = data.Split('|');//表示多個 切記
        EquipDesign[] design = new EquipDesign[parms.Length];
        for (int i = 0; i < design.Length; i++)
        {
            design[i] = new EquipDesign();
            string[] info = parms[i].Split('/');
            design[i].type = ((EquipType)int.Parse(info[0]));
            design[i].index = int.Parse(info[1]);
            design[i].level = int.Parse(info[2]);
        }

        return design;
    }

    public void SpawnEquip(EquipDesign[] design)
    {
        // Each entry instantiates the prefab under equipDesign named after its enum value.
        // Property entries become subjoined buffs at the entry's level. Active and passive entries
        // get SubjoinParms with the level, and an active entry is skipped entirely when
        // skillActive is already set.
        foreach (EquipDesign cell in design)
        {
            GameObject cellObj = null;
            switch (cell.type)
            {
                 case EquipType.property:
                    EquipProperty propert = (EquipProperty)cell.index;
                    if (Resources.Load("equipDesign/" + propert.ToString()) == null)
                    {
                        // A missing property prefab is logged with its name; the Instantiate call
                        // below still runs.
                        Debug.LogError("SpawnEquip:" + propert.ToString());
                    }
                    cellObj = (GameObject)Instantiate(Resources.Load("equipDesign/" + propert.ToString()));
                    cellObj.name = propert.ToString();
                    BuffInfo buffInfo = cellObj.GetComponent<BuffInfo>();
                    buffInfo.isSubjoin = true;
                    buffInfo.subjoinLevel = cell.level;
                    break;

                case EquipType.active:
                    if (skillActive)
                    {
                        continue;
                    }

                    EquipActive active = (EquipActive)cell.index;
                    cellObj = (GameObject)Instantiate(Resources.Load("equipDesign/" + active.ToString()));
                    cellObj.name = active.ToString();
                    cellObj.SendMessage("SubjoinParms", cell.level, SendMessageOptions.DontRequireReceiver);
                    break;

                case EquipType.passive:
                    EquipPassive passive = (EquipPassive)cell.index;
                    cellObj = (GameObject)Instantiate(Resources.Load("equipDesign/" + passive.ToString()));
                    cellObj.name = passive.ToString();
                    cellObj.SendMessage("SubjoinParms", cell.level, SendMessageOptions.DontRequireReceiver);
                    break;
            }
            // Any spawned entry makes the object unsellable. Spawned parts sit at local (1,1,1)
            // under this object and get SkillOracle, which makes SkillBaseParms use CurParms and
            // makes SkillDescribe bullet them with "◆ ".
            isNoSell = true;
            cellObj.transform.parent = transform;
            cellObj.transform.localPosition = Vector3.one;
            cellObj.transform.localRotation = Quaternion.identity;
            cellObj.AddComponent<SkillOracle>();
        }
    }
}


/// <summary>
/// Runs the staged setup of the SkillInfo on the same object, one stage per call, and removes
/// itself when done.
/// </summary>
public class SkillInfoStart : MonoBehaviour
{
    private SkillInfo skillInfo;
    /// <summary>
    /// Counts Update calls; the values 1 to 4 select SkillStart1 to SkillStart4.
    /// </summary>
    private int       frame;
    void Start()
    {
        skillInfo = GetComponent<SkillInfo>();
        // Stage 0 runs in Start, before the first Update.
        skillInfo.SkillStart0();
    }
    
    /// <summary>
    /// Stages are spread over separate Update calls, so objects a stage parents under the skill
    /// exist as children when the next stage runs.
    /// </summary>
    void Update()
    {
        frame++;
        switch (frame)
        {
            case 1:
                skillInfo.SkillStart1();
                break;

            case 2:
                skillInfo.SkillStart2();
                break;

            case 3:
                skillInfo.SkillStart3();
                break;

            case 4:
                skillInfo.SkillStart4();
                break;

            default:
                // The fifth Update fires the createSkill trigger, if the object has a TriggerCtrl,
                // and destroys this component so no further stages run.
                TriggerCtrl createTrigger = GetComponent<TriggerCtrl>();
                if (createTrigger)
                {
                    createTrigger.TriggerMethod(createTrigger.createSkill);
                }
                Destroy(this);
                break;
        }
    }
}
