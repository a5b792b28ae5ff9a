/*
 * Holds a hero's level, experience, skill data and eight attributes, and applies them to the State
 * on the parent object. SoulCoreBase and SoulCoreSkill set up level, weapons, name and skill
 * children; SoulPropertyAll then pushes every attribute through SoulPropertyOne, running
 * CareerBase on its first call. Each attribute is a base value interpolated by level plus a bonus
 * and assigned points, and only the change since the last refresh is added to the State, so the
 * Sum fields must track what has already been applied. Experience, levels, assigned points and
 * skill counts are written through SaveKey under the State's saveListId.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class SoulCore : MonoBehaviour
{
    //武将名称
    public string unitName;

    public int heroId;           //主角类型
    public UnitSpace.Career career; //主角职业
    public UnitSpace.Major major; //主角专精
    public int model;    //模型
    public string[] weapon;   //武器
    public int level;             // 人物等级
    public int levelCount;      //升级总次数
    public int minLevel;        // 人物最小级
    public int maxLevel;         // 人物最大等级
    public int skillXp;             //技能总经验
    public int skillCount;        //技能总次数
    public int skillSkilled;    //技能熟练次数
    public int changeCool;    //转职冷却
    public int mainActive;     //主技能开启
    public int mainStudy;    //主技能学习开启
    public int mainParms;    //主技能系数
    public int mainRequire;   //主技能解锁等级
    public string mainName;   //主技能名称
    public SkillInfo mainSkill;   //标志

    public int[] gridsIndex;      //魂骨格子位置
    public int[] soulsActive;     //魂技能开启
    public int[] soulsStudy;      //魂技能学习开启
    public int[] soulsParms;      //魂技能系数
    public int[] soulsRequire;    //魂技能解锁等级
    public string[] soulsName;    //魂技能名称
    public SkillInfo[] soulsSkill;    //标志

    /// <summary>
    /// Indexed by (int)PropertyType minus Data.soulStart; AddDataValue and AddBookValue raise
    /// entries and save the whole array.
    /// </summary>
    public int[] assign;          //人物属性分配计数
    public float[] growData;    //技能成长系数

    /// <summary>
    /// Set only through the XPBase setter, so it shows the XP target for the level, not the XP
    /// held.
    /// </summary>
    public string XPOnUI;     //经验值UI显示
    public int XP;                //经验值
    public int xpBase;            //经验基数
    //魂能
    public string soulEnergyOnUI;
    /// <summary>
    /// Every attribute uses the same fields: Min and Max bound the level interpolation, Magic
    /// collects bonuses from AddUnitProperty and ReduceUnitProperty, Sum is the total last applied
    /// to the State, and OnUI is the display text built in SoulPropertyOne.
    /// </summary>
    public float soulEnergyMagic;
    public float soulEnergyBase;
    public float soulEnergySum;
    public float minSoulEnergy;
    public float maxSoulEnergy;
    //力量
    public string forceOnUI;
    public float forceMagic;
    public float forceBase;
    public float forceSum;
    public float minForce;
    public float maxForce;
    //敏捷
    public string agilityOnUI;
    public float agilityMagic;
    public float agilityBase;
    public float agilitySum;
    public float minAgility;
    public float maxAgility;
    //憎恨
    public string angerOnUI;
    public float angerMagic;
    public float angerBase;
    public float angerSum;
    public float minAnger;
    public float maxAnger;
    //领导
    public string commandOnUI;
    public float commandMagic;
    public float commandBase;
    public float commandSum;
    public float minCommand;
    public float maxCommand;
    //智力
    public string intellectOnUI;
    public float intellectMagic;
    public float intellectBase;
    public float intellectSum;
    public float minIntellect;
    public float maxIntellect;
    //政治
    public string politicsOnUI;
    public float politicsMagic;
    public float politicsBase;
    public float politicsSum;
    public float minPolitics;
    public float maxPolitics;
    //谋略
    public string strategyOnUI;
    public float strategyMagic;
    public float strategyBase;
    public float strategySum;
    public float minStrategy;
    public float maxStrategy;

    //UI目标槽
    public UITargetSlot targetSlot;
    /// <summary>
    /// Created lazily on this object by UITargeXPUpdate.
    /// </summary>
    UITargetXP targetXP;
    /// <summary>
    /// Created lazily on the parent object by UITargetFightUpdate.
    /// </summary>
    UITargetFight targetFight;

    //属性初始化
    private bool inited = false;

    //职业属性列表
    private static Dictionary<string, int> valiantAtr = new Dictionary<string, int>
    {
        {"force", 0},
        {"agility", 0},
        {"anger", 0}
    };
    /// <summary>
    /// Each list names the three attributes of one career; the same triples appear in the career
    /// cases of SoulPropertyOne and AddUnitProperty.
    /// </summary>
    private static Dictionary<string, int> generalAtr = new Dictionary<string, int>
    {
        {"command", 0},
        {"intellect", 0},
        {"force", 0}
    };
    private static Dictionary<string, int> ideaManAtr = new Dictionary<string, int>
    {
        {"command", 0},
        {"intellect", 0},
        {"strategy", 0}
    };

    private static Dictionary<string, int> adviserAtr = new Dictionary<string, int>
    {
        {"intellect", 0},
        {"strategy", 0},
        {"politics", 0}
    };

    //经验值初始化
    private int XPBase
    {
        // Write-only property that keeps xpBase and its UI text in step, so assigning through
        // XPBase rather than xpBase keeps the display current.
        set
        {
            xpBase = value;
            XPOnUI = xpBase.ToString();
        }
    }

    //SoulCore初始
    public void SoulCoreBase()
    {
        // This object must be a child of the unit that carries State.
        State state = transform.parent.GetComponent<State>();
        state.level = level;
        state.weaponUse = weapon;
        state.unitName = Data.LoadXmlPathNode("HeroStory", heroId.ToString(), "name");

        // Clamping Data.maxlevel to at least 1 keeps the maxlevel - 1 lookup below at 0 or higher.
        if (Data.maxlevel < 1)
            Data.maxlevel = 1;
        // Below the cap the XP target is the table entry for the current level; at or above it,
        // the entry for maxlevel - 1 is used, the same value HeroLevelUp sets on reaching the cap.
        // Example: maxlevel 30 and level 30 give LevelXP(29).
        if (level < Data.maxlevel)
            XPBase = Data.heroUp.LevelXP(level);
        else
            XPBase = Data.heroUp.LevelXP(Data.maxlevel -1);
    }
    //技能初始化
    public void SoulCoreSkill()
    {
        //主技
        UnityEngine.Object skillPrefab = Resources.Load("skillType/" + mainName);
        GameObject skillObject;
        // If no prefab exists under skillType/ with this name, mainSkill keeps whatever value it
        // had.
        if (skillPrefab)
        {
            skillObject = (GameObject)Instantiate(skillPrefab);
            mainSkill = skillObject.GetComponent<SkillInfo>();
            skillObject.name = mainName;
            skillObject.transform.parent = transform;
            skillObject.transform.localPosition = Vector3.zero;
            mainSkill.parms = mainParms;
            mainSkill.study = mainStudy;
            mainSkill.levelRequire = mainRequire;
            // soulId -1 marks the main skill; soul skills get their array index instead.
            mainSkill.soulId = -1;
        }

        //魂技
        soulsSkill = new SkillInfo[soulsName.Length];
        for (int i = 0; i < soulsName.Length; i++)
        {
            skillPrefab = Resources.Load("skillType/" + soulsName[i]);
            if (!skillPrefab)
                continue;
            skillObject = (GameObject)Instantiate(skillPrefab);
            soulsSkill[i] = skillObject.GetComponent<SkillInfo>();
            skillObject.name = soulsName[i];
            skillObject.transform.parent = transform;
            skillObject.transform.localPosition = Vector3.zero;
            soulsSkill[i].parms = soulsParms[i];
            soulsSkill[i].study = soulsStudy[i];
            soulsSkill[i].levelRequire = soulsRequire[i];
            soulsSkill[i].soulId = i;
        }
    }
    /// <summary>
    /// 属性刷新
    /// </summary>
    /// <param name="state"></param>
    public void SoulPropertyAll(State state)
    {
        // CareerBase adds career and major components, so it runs only on the first refresh;
        // AddComponent would otherwise add them a second time. The soul attribute is then
        // refreshed before the seven others.
        if (!inited)
            CareerBase(state);

        //整体属性:魂能
        SoulPropertyOne(UnitSpace.PropertyType.soul);

        //属性类型
        SoulPropertyOne(UnitSpace.PropertyType.force);
        SoulPropertyOne(UnitSpace.PropertyType.agility);
        SoulPropertyOne(UnitSpace.PropertyType.anger);
        SoulPropertyOne(UnitSpace.PropertyType.command);
        SoulPropertyOne(UnitSpace.PropertyType.intellect);
        SoulPropertyOne(UnitSpace.PropertyType.politics);
        SoulPropertyOne(UnitSpace.PropertyType.strategy);
    }
    //属性单项刷新
    public void SoulPropertyOne(UnitSpace.PropertyType type)
    {
        // State is fetched from the parent on every call.
        State state = transform.parent.GetComponent<State>();

        float baseNum = 0f;
        float magicNum = 0f;
        float valueNum = 0f;
        //对应等级成长系数
        float grow = (level - minLevel) * 1.0f / (maxLevel - minLevel);

        // The grow factor maps level linearly between minLevel and maxLevel: minLevel 1, maxLevel
        // 11 and level 6 give 0.5, so the base lies halfway between the attribute's min and max.
        // Mathf.Lerp clamps the factor to 0..1, so levels above maxLevel stay at the max. The
        // switch matches enum names as strings.
        switch (type.ToString())
        {
            case "soul":
                baseNum = Mathf.Lerp(minSoulEnergy, maxSoulEnergy, grow);
                // The assign index is (int)type - Data.soulStart, so attribute enum values must
                // form a block starting at Data.soulStart.
                magicNum = soulEnergyMagic + assign[(int)type - Data.soulStart];
                // Only the difference from the total applied last time reaches the State: previous
                // sum 40, new base 45 and bonus 5 give 10 added and a new sum of 50. A drop yields
                // a negative difference that removes stats the same way.
                valueNum = baseNum + magicNum - soulEnergySum;
                soulEnergySum = baseNum + magicNum;

                //基础属性
                UnitBase.HPMaxAdd(state, valueNum * Data.pHP);
                UnitBase.HPRestoreAdd(state, valueNum * Data.pHPRestore);

                // The text shows the rounded-up base and, only when the bonus is positive, the
                // rounded-up bonus inside the markup used by every attribute; a zero or negative
                // bonus shows the base alone.
                if (magicNum > 0)
                soulEnergyOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                soulEnergyOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "force":
                baseNum = Mathf.Lerp(minForce, maxForce, grow);
                magicNum = forceMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - forceSum;
                forceSum = baseNum + magicNum;

                // (int)career == 0 selects the first Career value; force feeds physical attack for
                // that value and for general, and only the UI text changes for other careers.
                if ((int)career== 0 || career == UnitSpace.Career.general )
                {
                    //物理攻击
                    UnitBase.AttackAdd(state, valueNum * Data.pAtk);
                }

                if (magicNum > 0)
                forceOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                forceOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "agility":
                baseNum = Mathf.Lerp(minAgility, maxAgility, grow);
                magicNum = agilityMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - agilitySum;
                agilitySum = baseNum + magicNum;

                // The change is rounded up before it is applied, so 2.1 becomes 3 and -2.1 becomes
                // -2.
                if ((int)career == 0)
                {
                    //攻速
                    UnitBase.AttackSpeedPropAdd(state, Mathf.CeilToInt(valueNum * Data.pAtkSpd));
                }

                if (magicNum > 0)
                agilityOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                agilityOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "anger":
                baseNum = Mathf.Lerp(minAnger, maxAnger, grow);
                magicNum = angerMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - angerSum;
                angerSum = baseNum + magicNum;

                if ((int)career == 0)
                {
                    //怒气恢复
                    UnitBase.APRestoreAdd(state, valueNum * Data.pAPRestore);
                }

                if (magicNum > 0)
                angerOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                angerOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "command":
                baseNum = Mathf.Lerp(minCommand, maxCommand, grow);
                magicNum = commandMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - commandSum;
                commandSum = baseNum + magicNum;

                // Command feeds HP, defense and magic defense only for general and ideaMan.
                if (career == UnitSpace.Career.general || career == UnitSpace.Career.ideaMan)
                {
                    //生命量
                    UnitBase.HPMaxAdd(state, valueNum * Data.pHP2);
                    //防御力
                    UnitBase.DefenseAdd(state, valueNum * Data.pdef);
                    //魔防力
                    UnitBase.MagicDefenseAdd(state, valueNum * Data.pmag);
                }

                if (magicNum > 0)
                commandOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                commandOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "intellect":
                baseNum = Mathf.Lerp(minIntellect, maxIntellect, grow);
                magicNum = intellectMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - intellectSum;
                intellectSum = baseNum + magicNum;

                // Intellect feeds MP and MP regeneration for general, ideaMan and adviser.
                if (career == UnitSpace.Career.general || career == UnitSpace.Career.ideaMan
                    || career == UnitSpace.Career.adviser)
                {
                    //魔量
                    UnitBase.MPMaxAdd(state, valueNum * Data.pMP);
                    //魔回
                    UnitBase.MPRestoreAdd(state, valueNum * Data.pMPRestore);
                }
                if (magicNum > 0)
                intellectOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                intellectOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "politics":
                baseNum = Mathf.Lerp(minPolitics, maxPolitics, grow);
                magicNum = politicsMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - politicsSum;
                politicsSum = baseNum + magicNum;

                // Politics feeds immunity chance and move speed only for adviser.
                if (career == UnitSpace.Career.adviser)
                {
                    //状态免疫几率
                    UnitBase.ImmuneDamageAdd(state, valueNum * Data.pImmuneDam);
                    //移动速度
                    UnitBase.MoveSpeedAdd(state, valueNum * Data.pMovSpd);
                }

                if (magicNum > 0)
                politicsOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                politicsOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            case "strategy":
                baseNum = Mathf.Lerp(minStrategy, maxStrategy, grow);
                magicNum = strategyMagic + assign[(int)type - Data.soulStart];
                valueNum = baseNum + magicNum - strategySum;
                strategySum = baseNum + magicNum;

                // Strategy feeds cooldown reduction and skill damage for ideaMan and adviser.
                if (career == UnitSpace.Career.ideaMan || career == UnitSpace.Career.adviser)
                {
                    //降低冷却
                    UnitBase.ReduceCDAdd(state, valueNum * Data.pReduceCD);
                    //技能伤害
                    UnitBase.SkillDamageAdd(state, valueNum * Data.pSkillDam);
                }

                if (magicNum > 0)
                strategyOnUI = Mathf.CeilToInt(baseNum).ToString() + "|n009139 +" + Mathf.CeilToInt(magicNum).ToString() + "|r";
                else
                strategyOnUI = Mathf.CeilToInt(baseNum).ToString();
                break;

            // Composite types refresh soul and the career's three attributes by recursion; these
            // cases never read assign. Each inner call also updates the fight UI, and the outer
            // call does so once more for the composite type.
            case "career":
                SoulPropertyOne(UnitSpace.PropertyType.soul);
                switch (career)
                {
                    case UnitSpace.Career.valiant:
                        SoulPropertyOne(UnitSpace.PropertyType.force);
                        SoulPropertyOne(UnitSpace.PropertyType.agility);
                        SoulPropertyOne(UnitSpace.PropertyType.anger);
                        break;

                    case UnitSpace.Career.general:
                        SoulPropertyOne(UnitSpace.PropertyType.command);
                        SoulPropertyOne(UnitSpace.PropertyType.force);
                        SoulPropertyOne(UnitSpace.PropertyType.intellect);
                        break;

                    case UnitSpace.Career.ideaMan:
                        SoulPropertyOne(UnitSpace.PropertyType.intellect);
                        SoulPropertyOne(UnitSpace.PropertyType.command);
                        SoulPropertyOne(UnitSpace.PropertyType.strategy);
                        break;

                    case UnitSpace.Career.adviser:
                        SoulPropertyOne(UnitSpace.PropertyType.politics);
                        SoulPropertyOne(UnitSpace.PropertyType.intellect);
                        SoulPropertyOne(UnitSpace.PropertyType.strategy);
                        break;
                }
                break;

            // Refreshes all eight attributes, the same set SoulPropertyAll refreshes but without
            // CareerBase.
            case "allCareer":
                SoulPropertyOne(UnitSpace.PropertyType.soul);
                SoulPropertyOne(UnitSpace.PropertyType.force);
                SoulPropertyOne(UnitSpace.PropertyType.agility);
                SoulPropertyOne(UnitSpace.PropertyType.anger);
                SoulPropertyOne(UnitSpace.PropertyType.command);
                SoulPropertyOne(UnitSpace.PropertyType.intellect);
                SoulPropertyOne(UnitSpace.PropertyType.politics);
                SoulPropertyOne(UnitSpace.PropertyType.strategy);
                break;
        }

        // Runs for every type, including each recursive call.
        UITargetFightUpdate(type);
    }
    //加点
    public void AddDataValue(UnitSpace.PropertyType type)
    {
        State state = transform.parent.GetComponent<State>();
        // Spends one point on the attribute, saves it together with levelCount, then refreshes
        // only that attribute.
        assign[(int)type - Data.soulStart]++;
        string key = state.saveListId.ToString();
        SaveKey.LevelCountSet(key, levelCount);
        SaveKey.AssignSet(key, assign);
        SoulPropertyOne(type);
    }
    /// <summary>
    /// 属性书
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    public void AddBookValue(UnitSpace.PropertyType type, int data)
    {
        State state = transform.parent.GetComponent<State>();
        // Adds data points at once and saves only the assign array, leaving levelCount untouched.
        assign[(int)type - Data.soulStart] += data;
        SaveKey.AssignSet(state.saveListId.ToString(), assign);
        SoulPropertyOne(type);
    }

    //增加经验
    public void RewardHeroXp(int data)
    {

        // At either the hero's cap or the global cap no XP is gained, and nothing is saved or
        // shown.
        if (level >= maxLevel || level >= Data.maxlevel)
        {
            return;
        }

        State state = transform.parent.GetComponent<State>();
        XP += data;
        // LevelUpByXP both counts the levels gained and subtracts their cost from XP, so XP holds
        // only the remainder afterwards.
        int num = LevelUpByXP(XP);
        if (num > 0)
        {
            HeroLevelUp(state, num);
        }

        //经验保存
        string key = state.saveListId.ToString();
        SaveKey.HeroxpSet(key, XP);

        UITargeXPUpdate();
    }
    //英雄升级
    public void HeroLevelUp(State state, int count)
    {

        // levelCount and skillCount grow by the same count as level.
        level += count;
        levelCount += count;
        skillCount += count;
        state.Level = level;

        // The XP target moves to the table entry for the new level.
        XPBase = Data.heroUp.LevelXP(level);
        string infoLevel = Data.LoadUIText("tips", "info6");
        infoLevel = string.Format(infoLevel, unitName);

        

        //英雄属性
        SoulPropertyAll(state);

        //骨刺效果
        UpdateBonesEffect(state.gameObject);

        // Attributes and bone effects are applied at the new level before level, levelCount and
        // skillCount are saved.
        string key = state.saveListId.ToString();
        SaveKey.LevelSet(key, level);
        SaveKey.LevelCountSet(key, levelCount);
        SaveKey.SkillCountSet(key, skillCount);

        //升级特效
        Skill.EffectUnit(state.gameObject, "levelUp", "foot");

        //升级到上限
        if (level == Data.maxlevel)
        {
            // On reaching the cap both the target and the held XP become LevelXP(maxlevel - 1), so
            // the two match; with maxlevel 30 both are LevelXP(29), and later calls to
            // RewardHeroXp return early.
            XPBase = Data.heroUp.LevelXP(level - 1);
            XP = Data.heroUp.LevelXP(level - 1);
            SaveKey.HeroxpSet(key, XP);
        }
        UITargetLevelUpdata();
    }

    /// <summary>
    /// Walks the table from the current level: while XP covers LevelXP(lv) it pays that cost and
    /// counts one level. Example: level 5 and XP 250, with LevelXP(5) 100 and LevelXP(6) 120, pays
    /// both and returns 2, leaving XP 30. The field XP is read and changed, not the argument.
    /// </summary>
    private int LevelUpByXP(int data)
    {
        int num = 0;
        int lv = level;
        while (XP >= Data.heroUp.LevelXP(lv))
        {
            XP -= Data.heroUp.LevelXP(lv);
            lv++;
            num++;
        }
        // Cuts the count back so the level lands on the cap: level 29, maxlevel 30 and a walk
        // ending at lv 32 turn 3 levels into 1. XP already paid for the extra levels stays
        // subtracted.
        if (lv > Data.maxlevel)
        {
            num -= lv - Data.maxlevel;
        }
        return num;
    }

    //更新经验UI
    public void UITargeXPUpdate()
    {
        // Nothing happens unless the State has a target slot; otherwise UITargetXP is added to
        // this object once and kept.
        State state = transform.parent.GetComponent<State>();
        if (!state.targetSlot)
        {
            return;
        }
        if (!targetXP)
        {
            targetXP = gameObject.AddComponent<UITargetXP>();
        }
    }
    public void UITargetLevelUpdata()
    {
        // Refreshes the slot's level display and opens the left mesh panel, but only when the
        // State has a target slot.
        State state = transform.parent.GetComponent<State>();
        if (!state.targetSlot)
        {
            return;
        }
        state.targetSlot.TargetLevelUpdate();
        Data.meshManage.meshLeft.OpenMeshLeft(true);
    }
    //更新战斗属性
    void UITargetFightUpdate(UnitSpace.PropertyType info)
    {
        // Checks this component's own targetSlot, not the State's, unlike the XP and level
        // updates; UITargetFight is added to the parent once and reused.
        if (!targetSlot)
        {
            return;
        }
        if (!targetFight)
        {
            targetFight = transform.parent.gameObject.AddComponent<UITargetFight>();
        }
        targetFight.UpdateProperty(info);
    }

    //骨刺效果描述
    void UpdateBonesEffect(GameObject unit)
    {
        SkillInfo skillInfo;
        // Needs a BonesOnGrid on this object. Only bones whose useLevel equals the level after the
        // whole jump get their property effect applied here.
        BonesOnGrid bonesOnGrid = GetComponent<BonesOnGrid>();
        foreach (GameObject bones in bonesOnGrid.bones)
        {
            skillInfo = bones.GetComponent<SkillInfo>();
            if (skillInfo.useLevel == level)
                skillInfo.AddPropertyEffect(unit);
        }
    }

    //添加熟练经验
    public void AddSkillXp(int data, string key)
    {
        // Works from the saved values under key rather than the fields: loads skill XP and adds
        // data, and above 1000 converts 1000 of it into one more skill count and skilled count.
        // Saved 950 plus 100 gives 1050, so both counts rise by one and 50 is saved. Exactly 1000
        // does not convert, and a single call converts at most once.
        skillXp = SaveKey.SkillXpGet(key);
        skillXp += data;
        if (skillXp > 1000)
        {
            skillCount = SaveKey.SkillCountGet(key);
            skillSkilled = SaveKey.SkillSkilledGet(key);
            skillCount++;
            skillSkilled++;
            SaveKey.SkillCountSet(key, skillCount);
            SaveKey.SkillSkilledSet(key, skillSkilled);
            skillXp = skillXp - 1000;
            Data.meshManage.meshLeft.OpenMeshLeft(true);
        }
        SaveKey.SkillXpSet(key, skillXp);
    }

    /// <summary>
    /// Returns 1 + 2 + … + num, so 4 gives 10; zero or negative input gives 0.
    /// </summary>
    private int IntsSum(int num)
    {
        int numall = 0;
        for (int i = 1; i < num + 1; i++)
        {
            numall += i;
        }
        return numall;
    }

    //职业基础属性
    private void CareerBase(State state)
    {

        // Sets the resource type and adds the career and major components to the trigger
        // controller's object, matching enum names as strings. valiant uses AP and also adds
        // RestoreAnger; the other careers use MP. A major not listed under its career adds no
        // major component.
        switch (career.ToString())
        {
            case "valiant":
                //消耗AP
                state.consumeType = UnitSpace.ConsumeType.AP;
                state.triggerCtrl.gameObject.AddComponent<RestoreAnger>();
                state.triggerCtrl.gameObject.AddComponent<CareerValiant>();

                switch (major.ToString())
                {
                    case "force":
                        state.triggerCtrl.gameObject.AddComponent<MajorForce>();
                        break;
                    case "agility":
                        state.triggerCtrl.gameObject.AddComponent<MajorAgility>();
                        break;
                    case "anger":
                        state.triggerCtrl.gameObject.AddComponent<MajorAnger>();
                        break;
                }
                break;

            case "general":
                //消耗MP
                state.consumeType = UnitSpace.ConsumeType.MP;
                state.triggerCtrl.gameObject.AddComponent<CareerGeneral>();

                switch (major.ToString())
                {
                    case "force":
                        state.triggerCtrl.gameObject.AddComponent<MajorForce>();
                        break;
                    case "command":
                        state.triggerCtrl.gameObject.AddComponent<MajorCommand>();
                        break;
                    case "intellect":
                        state.triggerCtrl.gameObject.AddComponent<MajorIntelligence>();
                        break;
                }
                break;

            case "ideaMan":
                //消耗MP
                state.consumeType = UnitSpace.ConsumeType.MP;
                state.triggerCtrl.gameObject.AddComponent<CareerIdeaMan>();

                switch (major.ToString())
                {
                    case "intellect":
                        state.triggerCtrl.gameObject.AddComponent<MajorIntelligence>();
                        break;
                    case "command":
                        state.triggerCtrl.gameObject.AddComponent<MajorCommand>();
                        break;
                    case "politics":
                        state.triggerCtrl.gameObject.AddComponent<MajorPolitics>();
                        break;
                }
                break;

            case "adviser":
                //消耗MP
                state.consumeType = UnitSpace.ConsumeType.MP;
                state.triggerCtrl.gameObject.AddComponent<CareerAdviser>();

                switch (major.ToString())
                {
                    case "intellect":
                        state.triggerCtrl.gameObject.AddComponent<MajorIntelligence>();
                        break;
                    case "strategy":
                        state.triggerCtrl.gameObject.AddComponent<MajorActiveMind>();
                        break;
                    case "politics":
                        state.triggerCtrl.gameObject.AddComponent<MajorPolitics>();
                        break;
                }
                break;
        }

        // Set after any career, even one no case matched, so CareerBase is not run again.
        inited = true;
    }

    /// <summary>
    /// 魔法属性添加
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    public void AddUnitProperty(UnitSpace.PropertyType type, float data)
    {
        // Adds the bonus to the matching Magic fields, then refreshes the same type so the change
        // reaches the State through the Sum difference. career adds to soul and the career's three
        // attributes; allCareer adds to all eight.
        switch (type.ToString())
        {
            case "soul":
                soulEnergyMagic += data;
                break;
            case "force":
                forceMagic += data;
                break;
            case "agility":
                agilityMagic += data;
                break;
            case "anger":
                angerMagic += data;
                break;
            case "command":
                commandMagic += data;
                break;
            case "intellect":
                intellectMagic += data;
                break;
            case "politics":
                politicsMagic += data;
                break;
            case "strategy":
                strategyMagic += data;
                break;

            case "career":
                soulEnergyMagic += data;
                switch (career)
                {
                    case UnitSpace.Career.valiant:
                        forceMagic += data;
                        agilityMagic += data;
                        angerMagic += data;
                        break;

                    case UnitSpace.Career.general:
                        commandMagic += data;
                        forceMagic += data;
                        intellectMagic += data;
                        break;

                    case UnitSpace.Career.ideaMan:
                        intellectMagic += data;
                        commandMagic += data;
                        strategyMagic += data;
                        break;

                    case UnitSpace.Career.adviser:
                        politicsMagic += data;
                        intellectMagic += data;
                        strategyMagic += data;
                        break;
                }
                break;

            case "allCareer":
                soulEnergyMagic += data;
                forceMagic += data;
                agilityMagic += data;
                angerMagic += data;
                commandMagic += data;
                intellectMagic += data;
                politicsMagic += data;
                strategyMagic += data;
                break;
        }
        SoulPropertyOne(type);
    }

    /// <summary>
    /// 减少魔法属性
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    public void ReduceUnitProperty(UnitSpace.PropertyType type, float data)
    {
        // Mirrors AddUnitProperty with subtraction, so removing the same type and amount undoes an
        // earlier bonus in both the Magic fields and, after the refresh, the State.
        switch (type.ToString())
        {
            case "soul":
                soulEnergyMagic -= data;
                break;
            case "force":
                forceMagic -= data;
                break;
            case "agility":
                agilityMagic -= data;
                break;
            case "anger":
                angerMagic -= data;
                break;
            case "command":
                commandMagic -= data;
                break;
            case "intellect":
                intellectMagic -= data;
                break;
            case "politics":
                politicsMagic -= data;
                break;
            case "strategy":
                strategyMagic -= data;
                break;

            case "career":
                soulEnergyMagic -= data;
                switch (career)
                {
                    case UnitSpace.Career.valiant:
                        forceMagic -= data;
                        agilityMagic -= data;
                        angerMagic -= data;
                        break;

                    case UnitSpace.Career.general:
                        commandMagic -= data;
                        forceMagic -= data;
                        intellectMagic -= data;
                        break;

                    case UnitSpace.Career.ideaMan:
                        intellectMagic -= data;
                        commandMagic -= data;
                        strategyMagic -= data;
                        break;

                    case UnitSpace.Career.adviser:
                        politicsMagic -= data;
                        intellectMagic -= data;
                        strategyMagic -= data;
                        break;
                }
                break;

            case "allCareer":
                soulEnergyMagic -= data;
                forceMagic -= data;
                agilityMagic -= data;
                angerMagic -= data;
                commandMagic -= data;
                intellectMagic -= data;
                politicsMagic -= data;
                strategyMagic -= data;
                break;
        }
        SoulPropertyOne(type);
    }

    /// <summary>
    /// Loads xmlFile/&lt;name&gt; from Resources into a new XmlDocument; when the asset is missing,
    /// an empty document is returned.
    /// </summary>
    private XmlDocument LoadXmlTextAsset(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        TextAsset tx = Resources.Load("xmlFile/" + fileName) as TextAsset;
        if (tx)
        {
            MemoryStream stream = new MemoryStream(tx.bytes);
            XmlReader reader = XmlReader.Create(stream);
            doc.Load(reader);
        }
        return doc;
    }
}
