/*
 * Runs a unit detail panel. When opened, it reads the selected unit's State from Data.meshManage,
 * spawns or reuses a preview rig with the unit's model, and fills the name, level, experience, HP
 * and resource bars, combat stats, attribute slots, skill icons and descriptive texts.
 * RoleUIXmlInfo has to run first: it caches the row labels and leaves nodesList on the roleUI text
 * node, which every later lookup reads. RoleUIOpen sets isOpen and the cached state before the
 * update methods run, and the two public refresh methods for bars and stats do nothing while the
 * panel is closed. AssignSource wires the child components by path, and the click handlers redraw
 * from the cached state.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class UIMeshRole : MonoBehaviour {

    /// <summary>
    /// Combat stat rows. UpdataTargetFight writes each one as its cached label plus a floored value
    /// and an optional coloured bonus, and AssignSource can fill them from the fight child.
    /// </summary>
    public UIColorText atk;
    public UIColorText def;
    public UIColorText atkSpd;
    public UIColorText movSpd;
    public UIColorText miss;
    public UIColorText knock;
    public UIColorText knoPower;
    public UIColorText damRange;
    public UIColorText suckBlood;
    public UIColorText magicDef;
    public UIColorText immuneDam;
    public UIColorText reduceCD;

    /// <summary>
    /// Labels cached by RoleUIXmlInfo, each the text of a property node with a full-width colon
    /// appended. They stay null until that method runs.
    /// </summary>
    private string atkS;
    private string defS;
    private string atkSpdS;
    private string movSpdS;
    private string missS;
    private string knockS;
    private string knoPowerS;
    private string damRangeS;
    private string suckBloodS;
    private string magicDefS;
    private string immuneDamS;
    private string reduceCDS;

    /// <summary>
    /// Attribute slots in the order SoulCoreProperty returns. AssignSource sizes the array from the
    /// property child count, and every index SoulCoreProperty can give, up to 7, has to exist here.
    /// </summary>
    public UIColorText[] propertys;
    /// <summary>
    /// Skill icon images, one per slot. Index i lines up with skillInfos[i] in UpdateSkillImage and
    /// SkillOnClick.
    /// </summary>
    public Image[] skillImages;

    private string soulEnergyS;
    private string forceS ;
    private string agilityS ;
    private string angerS ;
    private string commandS ;
    private string intelligenceS ;
    private string politicsS ;
    private string activeMindS ;

    public UIColorText call;
    public UIColorText level;
    public UIColorText career;
    public UIColorText major;

    /// <summary>
    /// Unit-row prefixes read from the roleUI node. Unlike the property labels, they get no colon
    /// appended.
    /// </summary>
    private string callS;
    private string levelS;
    private string careerS;
    private string majorS;

    /// <summary>
    /// Fill images and texts of the state rows. am serves whichever of AP or MP the unit consumes,
    /// and UpdataConsumeType swaps its sprite.
    /// </summary>
    public Image xp;
    public Image hp;
    public Image am;
    public Text xpInfo;
    public Text hpInfo;
    public Text amInfo;
    public Text hpAdd;
    public Text amAdd;

    /// <summary>
    /// rolePref is instantiated once into roleCtrl by TargetRoleCamera and kept for later openings.
    /// </summary>
    public GameObject rolePref;
    public GameObject headPref;

    public Image role;
    public Image head;
    /// <summary>
    /// info receives the role text, and SkillOnClick replaces that text with a skill description.
    /// story receives the hero story.
    /// </summary>
    public UIColorText info;
    public UIColorText story;

    /// <summary>
    /// Set by MeshChildEnable. UpdataTargetState and UpdataTargetFight return early while it is
    /// false, so a hidden panel is never rewritten.
    /// </summary>
    private bool isOpen = false; 
    /// <summary>
    /// Preview rig created on the first opening and reused afterwards. RoleUIOpen(false) only
    /// touches it once it exists.
    /// </summary>
    private GameObject roleCtrl;
    private GameObject headCtrl;
    /// <summary>
    /// Node list that every text lookup reads. RoleUIXmlInfo ends with it set to the roleUI node,
    /// so UpdateRoleInfo, UnitInfoData, UpdateUnitInfo and UpdataTargetFight depend on that call
    /// having happened first.
    /// </summary>
    private XmlNodeList nodesList;
    /// <summary>
    /// Unit shown by the panel, captured in RoleUIOpen. MeshOnClick, SkillOnClick and
    /// TargetRoleUpdate read this field rather than taking a parameter.
    /// </summary>
    private State state;

    /// <summary>
    /// Shows or hides the panel for the unit in Data.meshManage.meshState. Order matters here.
    /// MeshChildEnable sets isOpen before the update calls, because UpdataTargetState and
    /// UpdataTargetFight return when it is false. state is assigned before TargetRoleCamera,
    /// because the model rebuild reads that field.
    /// </summary>
    public void RoleUIOpen(bool info)
    {
        MeshChildEnable(info);
        if (info)
        {
            state = Data.meshManage.meshState;
           
            TargetRoleCamera(info);
            UpdateRoleInfo(state);
            UpdateTargetXP(state);
            UpdateUnitInfo(state);
            UpdateSkillImage(state);
            UpdataConsumeType(state);
            UpdataTargetState(state);
            // PropertyBase gives an all-ones mask, so the first render redraws every stat row and
            // every attribute slot.
            UpdataTargetFight(state, PropertyBase());

            // Records this component's runtime type name, which is UIMeshRole for this class
            // itself, as meshSeco's LastOrder.
            Data.meshManage.meshSeco.LastOrder = this.GetType().Name;
        }
        else if (roleCtrl)
        {
            // Reached only once a rig exists, because TargetRoleCamera's false branch calls
            // SetActive on roleCtrl without checking it.
            TargetRoleCamera(info);
        }
    }

    /// <summary>
    /// Only the head key does anything. It re-renders the role text from the cached state, which
    /// brings the role text back after SkillOnClick has replaced it. Any other key is ignored.
    /// </summary>
    public void MeshOnClick(string info)
    {
        switch (info)
        {
            case "head":
                UpdateRoleInfo(state);
                break;

        }
    }
    public void SkillOnClick(int index)
    {
        // Each check guards the next one, using the implicit bool conversion of these objects. A
        // missing skill grid, an index past the end of skillInfos, or an empty entry leaves the
        // info text as it is.
        if (state.skillOnGrid && state.skillOnGrid.skillInfos.Length > index && state.skillOnGrid.skillInfos[index])
        {
            this.info.Show(state.skillOnGrid.skillInfos[index].SkillDescribe());
        }
    }

    /// <summary>
    /// Each property label is the node text for an enum member's name plus a full-width colon. Some
    /// fields read differently named members: immuneDamS reads immune, intelligenceS reads
    /// intellect and activeMindS reads strategy.
    /// </summary>
    public void RoleUIXmlInfo()
    {
        // 参数面板
        nodesList = Data.LoadUITextNode("property");
        atkS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.atk.ToString()) + "：";
        defS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.def.ToString()) + "：";
        atkSpdS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.atkSpd.ToString()) + "：";
        movSpdS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.movSpd.ToString()) + "：";
        missS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.miss.ToString()) + "：";
        knockS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.knock.ToString()) + "：";
        knoPowerS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.knoPower.ToString()) + "：";
        damRangeS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.damRange.ToString()) + "：";
        suckBloodS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.suckBlood.ToString()) + "：";
        magicDefS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.magicDef.ToString()) + "：";
        immuneDamS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.immune.ToString()) + "：";
        reduceCDS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.reduceCD.ToString()) + "：";

        soulEnergyS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.soul.ToString()) + "：";
        forceS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.force.ToString()) + "：";
        agilityS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.agility.ToString()) + "：";
        angerS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.anger.ToString()) + "：";
        commandS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.command.ToString()) + "：";
        intelligenceS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.intellect.ToString()) + "：";
        politicsS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.politics.ToString()) + "：";
        activeMindS = Data.LoadNodeInfo(nodesList, UnitSpace.PropertyType.strategy.ToString()) + "：";

        // 文本信息
        nodesList = Data.LoadUITextNode("roleUI");
        // From here on nodesList stays on the roleUI node, which later lookups in this class read.
        callS = Data.LoadNodeInfo(nodesList, "call");
        levelS = Data.LoadNodeInfo(nodesList, "level");
        careerS = Data.LoadNodeInfo(nodesList, "career");
        majorS = Data.LoadNodeInfo(nodesList, "major");
    }

    /// <summary>
    /// Shows one icon per skillInfos entry. An empty entry, or a unit with no skill grid, shows
    /// Data.nullInfo instead, and so do the images past skillInfos' end.
    /// </summary>
    private void UpdateSkillImage(State state)
    {
        if (state.skillOnGrid)
        {
            for (int i = 0; i < skillImages.Length; i++)
            {
                // The length check comes first, so a grid with fewer infos than icons never
                // indexes past the end of skillInfos.
                if (i < state.skillOnGrid.skillInfos.Length && state.skillOnGrid.skillInfos[i])
                {
                    skillImages[i].sprite = state.skillOnGrid.skillInfos[i].sprite;
                }
                else skillImages[i].sprite = Data.nullInfo;
            }
        }
        else
        {
            for (int i = 0; i < skillImages.Length; i++)
            {
                skillImages[i].sprite = Data.nullInfo;
            }
        }
    }

    private void MeshChildEnable(bool info)
    {
        // Recorded before the children are toggled, so the refresh methods know whether they may
        // draw.
        isOpen = info;
        // Iterating a Transform visits only its direct children, so the panel object itself stays
        // active while its contents are hidden.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(info);
        }  
    }
    private void UpdateRoleInfo(State state)
    {
        // Text pieces are concatenated, each ending with the |p token these strings use between
        // entries. The first piece joins the atkType label with the text stored under the name of
        // the State's attackType.
        string atkType = Data.LoadNodeInfo(nodesList, "atkType") + Data.LoadNodeInfo(nodesList, state.attackType.ToString()) + "|p";
        
        // With a soul core, the text adds the weapons, the career under its name plus C (for
        // example valiantC), the major under its name plus M, the soul line, and then the career's
        // three featured attributes. The last attribute carries no trailing |p. A career outside
        // the four cases shows only the soul line.
        if (state.soulCore)
        {	
			// 武器
            string weapon = Data.LoadNodeInfo(nodesList, "weapon") + UseWeapon(nodesList, state.soulCore.weapon) + "|p";
            // 职业
            string career = Data.LoadNodeInfo(nodesList, state.soulCore.career + "C") + "|p";
            // 专业行政
            string major = Data.LoadNodeInfo(nodesList, state.soulCore.major + "M") + "|p";
            // 英魂效果
            string guardian = UnitInfoData(state.soulCore, UnitSpace.PropertyType.soul) + "|p";
            // Each three-stat set here is the same set that fills slots 1 to 3 of
            // SoulCoreProperty's order for that career, which UpdataTargetFight highlights.
            switch (state.soulCore.career)
            {
                case UnitSpace.Career.valiant:
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.force) + "|p";
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.agility) + "|p";
                    guardian += UnitInfoData(state.soulCore, UnitSpace.PropertyType.anger);
                    break;
                case UnitSpace.Career.general:
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.command) + "|p";
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.force) + "|p";
                    guardian += UnitInfoData(state.soulCore, UnitSpace.PropertyType.intellect);
                    break;
                case UnitSpace.Career.ideaMan:
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.intellect) + "|p";
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.command) + "|p";
                    guardian += UnitInfoData(state.soulCore, UnitSpace.PropertyType.strategy);
                    break;
                case UnitSpace.Career.adviser:
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.politics) + "|p";
                    guardian = guardian + UnitInfoData(state.soulCore, UnitSpace.PropertyType.intellect) + "|p";
                    guardian += UnitInfoData(state.soulCore, UnitSpace.PropertyType.strategy);
                    break;
                default:
                    break;
            }
            info.Show(atkType + weapon + career + major + guardian);
            // The story text is looked up in the HeroStory data by the soul core's heroId.
            story.Show(Data.LoadXmlPathNode("HeroStory", state.soulCore.heroId.ToString(), "story"));
        }
        else
        {
            // A unit without a soul core gets the attack type followed by the nocore text, and the
            // nostory text as its story.
            info.Show(atkType + Data.LoadNodeInfo(nodesList, "nocore"));
            story.Show(Data.LoadNodeInfo(nodesList, "nostory"));
        }
    }
    /// <summary>
    /// Fills the template stored under the property name plus P (for example forceP) with values
    /// derived from the soul core's summed attribute. count holds the sum floored to a whole
    /// number: a forceSum of 12.7 gives count 12 and a second argument of 12 * Data.pAtk. A type
    /// outside the eight cases returns the template unformatted.
    /// </summary>
    private string UnitInfoData(SoulCore soulCore, UnitSpace.PropertyType type)
    {
        // The 404 start value is replaced by the lookup two lines down before anything reads it.
        string info = "404";
        float count = 0;
        info = Data.LoadNodeInfo(nodesList, type + "P");
        switch (type)
        {
            case UnitSpace.PropertyType.soul:
                count = Mathf.FloorToInt(soulCore.soulEnergySum);
                // Soul fills three placeholders, and the third is truncated to one decimal. If
                // Data.pHPRestore were 0.35, a count of 7 would give 2.45, which shows as 2.4.
                info = string.Format(info, count, count * Data.pHP, RetainDecimal(count * Data.pHPRestore, 10));
                break;
            case UnitSpace.PropertyType.force:
                count = Mathf.FloorToInt(soulCore.forceSum);
                info = string.Format(info, count, count * Data.pAtk);
                break;
            case UnitSpace.PropertyType.agility:
                // Agility reads the State on the soul core's parent transform, so the soul core
                // has to sit directly under the unit's State object. The attack speed shown is
                // truncated to two decimals.
                State state = soulCore.transform.parent.GetComponent<State>();
                count = Mathf.FloorToInt(soulCore.agilitySum);
                info = string.Format(info, count, count, RetainDecimal(state.atkSpd, 100));
                break;
            case UnitSpace.PropertyType.anger:
                count = Mathf.FloorToInt(soulCore.angerSum);
                info = string.Format(info, count, RetainDecimal(count * Data.pAPRestore, 10));
                break;
            case UnitSpace.PropertyType.command:
                count = Mathf.FloorToInt(soulCore.commandSum);
                info = string.Format(info, count, count * Data.pHP2, count * Data.pdef, count * Data.pmag);
                break;
            case UnitSpace.PropertyType.intellect:
                count = Mathf.FloorToInt(soulCore.intellectSum);
                info = string.Format(info, count, count * Data.pMP, count * Data.pMPRestore);
                break;
            case UnitSpace.PropertyType.politics:
                count = Mathf.FloorToInt(soulCore.politicsSum);
                // Politics passes the floored count, the floored immune-damage product, and the
                // raw, unfloored politicsSum as the third argument.
                info = string.Format(info, count, Mathf.FloorToInt(count * Data.pImmuneDam), soulCore.politicsSum);
                break;
            case UnitSpace.PropertyType.strategy:
                count = Mathf.FloorToInt(soulCore.strategySum);
                info = string.Format(info, count, count * Data.pSkillDam, RetainDecimal(count * Data.pReduceCD, 10));
                break;
        }
        return info;
    }
    /// <summary>
    /// Truncates f down to steps of 1/i by flooring f * i. For example, 3.456 with i = 10 gives
    /// floor(34.56) = 34, so 3.4, and with i = 100 it gives 3.45. Flooring goes toward negative
    /// infinity, so -1.23 with i = 10 becomes -1.3. The float result can still carry binary
    /// rounding.
    /// </summary>
    private float RetainDecimal(float f, int i)
    {
        int j = Mathf.FloorToInt(f * i);
        return j * 1.0f / i;
    }
    /// <summary>
    /// Looks up each weapon key in nodesList and joins the texts with single spaces. Two keys give
    /// "first second", one key gives its text alone, and an empty array gives an empty string.
    /// </summary>
    private string UseWeapon(XmlNodeList nodesList, string[] weapon)
    {
        string uw = string.Empty;
        for (int i = 0; i < weapon.Length; i++)
        {
            if (i > 0)
            {
                uw = uw + " " + Data.LoadNodeInfo(nodesList, weapon[i]);
            }
            else uw += Data.LoadNodeInfo(nodesList, weapon[i]);
        }
        return uw;
    }

    /// <summary>
    /// The preview rig is instantiated once and parented under Data.levelBase. Later openings reuse
    /// it and only rebuild the model inside it. Both activate the rig before building the model,
    /// and closing the panel deactivates it.
    /// </summary>
    private void TargetRoleCamera(bool info)
    {
        if (info)
        {
            if (!roleCtrl)
            {
                roleCtrl = Instantiate(rolePref);
                roleCtrl.name = "role";
                // Assigning Transform.parent keeps the rig's world position rather than moving it
                // to the parent's origin.
                roleCtrl.transform.parent = Data.levelBase;

                // Activation comes before TargetRoleUpdate because GetComponentInChildren, called
                // without arguments, only finds components on active objects.
                roleCtrl.SetActive(true);
                TargetRoleUpdate();
            }
            else
            {
                roleCtrl.SetActive(info);
                TargetRoleUpdate();
            }
        }
        else roleCtrl.SetActive(info);
    }
	// 更新选中角色的视窗信息
    private void TargetRoleUpdate()
    {
		// Rebuilds the preview model inside the rig from the cached state. Every model the
		// PartsBone held is deleted first, so each opening starts from an empty rig.
		Animator anim;
		GameObject model = null;
        // 先获取装载模型的父节点
        PartsBone pb = roleCtrl.GetComponentInChildren<PartsBone>();
        // 再删除所有装载的模型
        pb.DeletePartsBoneModel();
        switch (state.modelType)
        {
            case UnitSpace.ModelType.humanoid:
                // Both arrays are resized to the part count before Unit.MoviePartsModel receives
                // pb, replacing whatever sizes the previous unit left.
                pb.parts = new Transform[state.partsModel.Length];
                pb.partPoints = new UnitSpace.PartPoint[state.partsModel.Length];
				// 实例化当前角色的装备部件
                Unit.MoviePartsModel(pb, state.partsModel);
				// 装备武器
                Unit.MovieBonesWeapon(pb, state.weaponBone);
				// 给角色装备上动作选择器
                anim = pb.GetComponent<Animator>();
				// 动态改变当前角色的动作选择器
                anim.runtimeAnimatorController = Resources.Load("unitCtrl/" + state.action) as RuntimeAnimatorController;
                // The controller comes from Resources at unitCtrl/ plus the state's action, and
                // the as cast yields null when no RuntimeAnimatorController sits at that path. The
                // animator is then enabled and asked to play stand.
                anim.enabled = true;
                UnitOrder.OrderAnimatorPlay(anim, "stand");
                model = anim.gameObject;
                break;
            case UnitSpace.ModelType.generic:
				// 生成克隆pb为父节点，初始化模型镜像的各个变换组件
                model = Unit.MoviePrefabModel(pb.transform, state.modelName);
				// next PartsBone
                pb.fixedModel = model;
                // From here on, pb is the spawned model's own PartsBone, so the generType switch
                // and the weapon attachment act on the model. The rig's root PartsBone only
                // records the model as fixedModel.
                pb = model.GetComponent<PartsBone>();
                anim = model.GetComponent<Animator>();
                anim.enabled = true;
                UnitOrder.OrderAnimatorPlay(anim, "stand");
                // Only the human generic type gets a weapon and a replacement controller. In this
                // branch the controller is assigned after stand was requested, whereas the
                // humanoid branch assigns it before.
                switch (pb.generType)
                {
                    case UnitSpace.GenerType.fix:
                        break;
                    case UnitSpace.GenerType.human:
					// 为npc带武器（泛型模型只有人）
                        Unit.MovieBonesWeapon(pb, state.weaponBone);
                        anim.runtimeAnimatorController = Resources.Load("unitCtrl/" + state.action) as RuntimeAnimatorController;
                        break;
                    case UnitSpace.GenerType.puppet:
                        break;
                    default:
                        break;
                }
                break;
            // No model is built here, and the earlier DeletePartsBoneModel call has already
            // cleared the rig, so the preview stays empty.
            case UnitSpace.ModelType.unaction:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The career and major keys here are the bare enum names, unlike the C and M suffixed keys in
    /// UpdateRoleInfo, so they read different entries of nodesList. Without a soul core, the rows
    /// show the common and null entries.
    /// </summary>
    private void UpdateUnitInfo(State state)
    {
        call.Show(callS + state.unitName);
        level.Show(levelS + state.level);
        if (state.soulCore)
        {
            career.Show(careerS + Data.LoadNodeInfo(nodesList, state.soulCore.career+""));
            major.Show(majorS + Data.LoadNodeInfo(nodesList, state.soulCore.major+""));
        }
        else
        {
            career.Show(careerS + Data.LoadNodeInfo(nodesList, "common"));
            major.Show(majorS + Data.LoadNodeInfo(nodesList, "null"));
        }
    }

    /// <summary>
    /// Swaps the am icon for the AP or MP sprite loaded from Resources under meshUI. Any other
    /// consume type keeps the current sprite.
    /// </summary>
    public void UpdataConsumeType(State state)
    {
        switch (state.consumeType)
        {
            case UnitSpace.ConsumeType.AP:
                am.sprite = Resources.Load("meshUI/apstate", typeof(Sprite)) as Sprite;
                break;
            case UnitSpace.ConsumeType.MP:
                am.sprite = Resources.Load("meshUI/mpstate", typeof(Sprite)) as Sprite;
                break;
        }
    }
    public void UpdateTargetXP(State state)
    {
        // Without a soul core the bar is emptied and the text cleared. Otherwise, the 1.0f factor
        // forces float division even if XP and xpBase are integers: an XP of 30 with an xpBase of
        // 120 fills 0.25 and reads 30/120.
        if (!state.soulCore)
        {
            xp.fillAmount = 0;
            xpInfo.text = string.Empty;
        }
        else
        {
            xp.fillAmount = state.soulCore.XP * 1.0f / state.soulCore.xpBase;
            xpInfo.text = state.soulCore.XP + "/" + state.soulCore.xpBase;
        }
    }

    /// <summary>
    /// Refreshes the HP and resource bars, and does nothing while the panel is hidden. Each maximum
    /// is base plus magic: HP 75 with HPBase 80 and HPMagic 20 fills 0.75 and reads 75/100, with
    /// both numbers floored.
    /// </summary>
    public void UpdataTargetState(State state)
    {
        if (!isOpen) { return; }
        hp.fillAmount = state.HP / (state.HPBase + state.HPMagic);
        hpInfo.text = Mathf.FloorToInt(state.HP) + "/" + Mathf.FloorToInt(state.HPBase + state.HPMagic);
        switch (state.consumeType)
        {
            case UnitSpace.ConsumeType.AP:
                // A zero AP maximum empties the bar and clears the text instead of dividing, and
                // the MP branch does the same. Consume types other than AP and MP leave the am row
                // untouched.
                if (state.APBase + state.APMagic != 0)
                {
                    am.fillAmount = state.AP / (state.APBase + state.APMagic);
                    amInfo.text = Mathf.FloorToInt(state.AP) + "/" + Mathf.FloorToInt(state.APBase + state.APMagic);
                }
                else
                {
                    am.fillAmount = 0;
                    amInfo.text = string.Empty;
                }
                break;
            case UnitSpace.ConsumeType.MP:
                if (state.MPBase + state.MPMagic != 0)
                {
                    am.fillAmount = state.MP / (state.MPBase + state.MPMagic);
                    amInfo.text = Mathf.FloorToInt(state.MP) + "/" + Mathf.FloorToInt(state.MPBase + state.MPMagic);
                }
                else
                {
                    am.fillAmount = 0;
                    amInfo.text = string.Empty;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// datas is a mask indexed by PropertyType value: an entry of 1 redraws that property's row,
    /// and any other value skips it. The cast (PropertyType)i picks the right property only if the
    /// enum's members run 0, 1, 2 and so on in declaration order, which is also how PropertyBase
    /// sizes its mask. The method returns at once while the panel is hidden.
    /// </summary>
    public void UpdataTargetFight(State state,int [] datas)
    {
        if (!isOpen) { return; }
        // atk is reused as the value string for every stat row, not only the attack row.
        string atk = string.Empty;
        // The null entry is read once, before the loop, and used as the value text in every
        // attribute slot of a unit without a soul core.
        string none = Data.LoadNodeInfo(nodesList, "null");
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i] == 1)
            {
                switch ((UnitSpace.PropertyType)i)
                {
                    case UnitSpace.PropertyType.HPRestore:
                        if (state.HPRestore != 0)
                        {
                            // Positive rates get an explicit plus, and negative ones keep their
                            // own minus. FloorToInt rounds down, so 2.9 shows +2 and -2.5 shows
                            // -3.
                            if (state.HPRestore > 0) { hpAdd.text = "+" + Mathf.FloorToInt(state.HPRestore); }
                            else hpAdd.text = Mathf.FloorToInt(state.HPRestore) + "";
                            // The colour follows the sign of the magic part alone, whatever the
                            // total: white for none, green for a bonus, red for a penalty.
                            if (state.HPRestoreMagic == 0) { hpAdd.color = Color.white; }
                            else if (state.HPRestoreMagic > 0) { hpAdd.color = Color.green; }
                            else if (state.HPRestoreMagic < 0) { hpAdd.color = Color.red; }
                        }
                        else hpAdd.text = string.Empty;
                        break;
                    case UnitSpace.PropertyType.MPRestore:
                        // MP restore and AP restore both write amAdd, each only when it matches
                        // the unit's consume type, so the mismatched entry never overwrites the
                        // other.
                        if (state.consumeType == UnitSpace.ConsumeType.MP)
                        {
                            if (state.MPRestore != 0)
                            {
                                if (state.MPRestore > 0) { amAdd.text = "+" + Mathf.FloorToInt(state.MPRestore); }
                                else amAdd.text = Mathf.FloorToInt(state.MPRestore) + "";
                                if (state.MPRestoreMagic == 0) { amAdd.color = Color.white; }
                                else if (state.MPRestoreMagic > 0) { amAdd.color = Color.green; }
                                else if (state.MPRestoreMagic < 0) { amAdd.color = Color.red; }
                            }
                            else amAdd.text = string.Empty;
                        }
                        break;
                    case UnitSpace.PropertyType.APRestore:
                        if (state.consumeType == UnitSpace.ConsumeType.AP)
                        {
                            if (state.APRestore != 0)
                            {
                                if (state.APRestore > 0) { amAdd.text = "+" + Mathf.FloorToInt(state.APRestore); }
                                else amAdd.text = Mathf.FloorToInt(state.APRestore) + "";

                                if (state.APRestoreMagic == 0) { amAdd.color = Color.white; }
                                else if (state.APRestoreMagic > 0) { amAdd.color = Color.green; }
                                else if (state.APRestoreMagic < 0) { amAdd.color = Color.red; }
                            }
                            else amAdd.text = string.Empty;
                        }
                        break;
                    case UnitSpace.PropertyType.atk:
                        // The attack shown adds the mean dice total, diceNum * (1 + diceSides) /
                        // 2, to atkBase. For example, atkBase 10 with two six-sided dice gives 10
                        // + 2 * 7 / 2 = 17.
                        atk = Mathf.FloorToInt(state.atkBase + state.diceNum * (1 + state.diceSides) / 2) + "";
                        // The magic part is appended inside a |n…|r span with a green or red hex
                        // colour. Only positive values get a plus, because FloorToInt keeps the
                        // minus: atkMagic 3.7 appends +3 and -3.2 appends -4.
                        if (state.atkMagic == 0) { this.atk.Show(atkS + atk); }
                        else if (state.atkMagic > 0) { this.atk.Show(atkS + atk + "|n00ff00+" + Mathf.FloorToInt(state.atkMagic) + "|r"); }
                        else if (state.atkMagic < 0) { this.atk.Show(atkS + atk + "|nff0000" + Mathf.FloorToInt(state.atkMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.def:
                        atk = Mathf.FloorToInt(state.defBase) + "";
                        if (state.defMagic == 0) { this.def.Show(defS + atk); }
                        else if (state.defMagic > 0) { this.def.Show(defS + atk + "|n00ff00+" + Mathf.FloorToInt(state.defMagic) + "|r"); }
                        else if (state.defMagic < 0) { this.def.Show(defS + atk + "|nff0000" + Mathf.FloorToInt(state.defMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.atkSpd:
                        // Attack speed shows atkSpdBase plus atkSpdProp, floored together.
                        atk = Mathf.FloorToInt(state.atkSpdBase+state.atkSpdProp) + "";
                        if (state.atkSpdMagic == 0) { this.atkSpd.Show(atkSpdS + atk); }
                        else if (state.atkSpdMagic > 0) { this.atkSpd.Show(atkSpdS + atk + "|n00ff00+" + Mathf.FloorToInt(state.atkSpdMagic) + "|r"); }
                        else if (state.atkSpdMagic < 0) { this.atkSpd.Show(atkSpdS + atk + "|nff0000" + Mathf.FloorToInt(state.atkSpdMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.movSpd:
                        atk = Mathf.FloorToInt(state.movSpdBase) + "";
                        if (state.movSpdMagic == 0) { this.movSpd.Show(movSpdS + atk); }
                        else if (state.movSpdMagic > 0) { this.movSpd.Show(movSpdS + atk + "|n00ff00+" + Mathf.FloorToInt(state.movSpdMagic) + "|r"); }
                        else if (state.movSpdMagic < 0) { this.movSpd.Show(movSpdS + atk + "|nff0000" + Mathf.FloorToInt(state.movSpdMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.miss:
                        atk = Mathf.FloorToInt(state.missBase) + "";
                        if (state.missMagic == 0) { miss.Show(missS + atk); }
                        else if (state.missMagic > 0) { miss.Show(missS + atk + "|n00ff00+" + Mathf.FloorToInt(state.missMagic) + "|r"); }
                        else if (state.missMagic < 0) { miss.Show(missS + atk + "|nff0000" + Mathf.FloorToInt(state.missMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.knock:
                        atk = Mathf.FloorToInt(state.knockBase) + "";
                        // Knock formats its magic part with ToString("0"), which rounds to the
                        // nearest whole number (3.6 shows 4), whereas the other rows floor it.
                        if (state.knockMagic == 0) { this.knock.Show(knockS + atk); }
                        else if (state.knockMagic > 0) { this.knock.Show(knockS + atk + "|n00ff00+" + state.knockMagic.ToString("0") + "|r"); }
                        else if (state.knockMagic < 0) { this.knock.Show(knockS + atk + "|nff0000" + state.knockMagic.ToString("0") + "|r"); }
                        break;
                    case UnitSpace.PropertyType.knoPower:
                        atk = Mathf.FloorToInt(state.knoPowerBase) + "";
                        if (state.knoPowerMagic == 0) { this.knoPower.Show(knoPowerS + atk); }
                        else if (state.knoPowerMagic > 0) { this.knoPower.Show(knoPowerS + atk + "|n00ff00+" + Mathf.FloorToInt(state.knoPowerMagic) + "|r"); }
                        else if (state.knoPowerMagic < 0) { this.knoPower.Show(knoPowerS + atk + "|nff0000" + Mathf.FloorToInt(state.knoPowerMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.damRange:
                        atk = Mathf.FloorToInt(state.damRangeBase) + "";
                        if (state.damRangeMagic == 0) { damRange.Show(damRangeS + atk); }
                        else if (state.damRangeMagic > 0) { damRange.Show(damRangeS + atk + "|n00ff00+" + Mathf.FloorToInt(state.damRangeMagic) + "|r"); }
                        else if (state.damRangeMagic < 0) { damRange.Show(damRangeS + atk + "|nff0000" + Mathf.FloorToInt(state.damRangeMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.suckBlood:
                        atk = Mathf.FloorToInt(state.suckBloodBase) + "";
                        if (state.suckBloodMagic == 0) { suckBlood.Show(suckBloodS + atk); }
                        else if (state.suckBloodMagic > 0) { suckBlood.Show(suckBloodS + atk + "|n00ff00+" + Mathf.FloorToInt(state.suckBloodMagic) + "|r"); }
                        else if (state.suckBloodMagic < 0) { suckBlood.Show(suckBloodS + atk + "|nff0000" + Mathf.FloorToInt(state.suckBloodMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.magicDef:
                        atk = Mathf.FloorToInt(state.magicDefBase) + "";
                        if (state.magicDefMagic == 0) { magicDef.Show(magicDefS + atk); }
                        else if (state.magicDefMagic > 0) { magicDef.Show(magicDefS + atk + "|n00ff00+" + Mathf.FloorToInt(state.magicDefMagic) + "|r"); }
                        else if (state.magicDefMagic < 0) { magicDef.Show(magicDefS + atk + "|nff0000" + Mathf.FloorToInt(state.magicDefMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.immune:
                        atk = Mathf.FloorToInt(state.immuneBase) + "";
                        if (state.immuneMagic == 0) { this.immuneDam.Show(immuneDamS + atk); }
                        else if (state.immuneMagic > 0) { this.immuneDam.Show(immuneDamS + atk + "|n00ff00+" + Mathf.FloorToInt(state.immuneMagic) + "|r"); }
                        else if (state.immuneMagic < 0) { this.immuneDam.Show(immuneDamS + atk + "|nff0000" + Mathf.FloorToInt(state.immuneMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.reduceCD:
                        atk = Mathf.FloorToInt(state.reduceCDBase) + "";
                        if (state.reduceCDMagic == 0) { reduceCD.Show(reduceCDS + atk); }
                        else if (state.reduceCDMagic > 0) { reduceCD.Show(reduceCDS + atk + "|n00ff00+" + Mathf.FloorToInt(state.reduceCDMagic) + "|r"); }
                        else if (state.reduceCDMagic < 0) { reduceCD.Show(reduceCDS + atk + "|nff0000" + Mathf.FloorToInt(state.reduceCDMagic) + "|r"); }
                        break;
                    case UnitSpace.PropertyType.soul:
                        // SoulCoreProperty puts soul and the career's three featured attributes in
                        // slots 0 to 3, and those slots get their label wrapped in a yellow
                        // |nffff00 span. For a general, force lands in slot 3 and is highlighted,
                        // while agility in slot 4 is not.
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.soul);
                            if (index < 4) { propertys[index].Show("|nffff00" + soulEnergyS + "|r" + state.soulCore.soulEnergyOnUI); }
                            else propertys[index].Show(soulEnergyS + state.soulCore.soulEnergyOnUI);
                        }
                        else
                        {
                            // Without a soul core, slots follow the common order, every label is
                            // highlighted, and the value is the null text.
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.soul);
                            propertys[index].Show("|nffff00" + soulEnergyS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.force:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.force);
                            if (index < 4) { propertys[index].Show("|nffff00" + forceS + "|r" + state.soulCore.forceOnUI); }
                            else propertys[index].Show(forceS + state.soulCore.forceOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.force);
                            propertys[index].Show("|nffff00" + forceS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.agility:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.agility);
                            if (index < 4) { propertys[index].Show("|nffff00" + agilityS + "|r" + state.soulCore.agilityOnUI); }
                            else propertys[index].Show(agilityS + state.soulCore.agilityOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.agility);
                            propertys[index].Show("|nffff00" + agilityS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.anger:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.anger);
                            if (index < 4) { propertys[index].Show("|nffff00" + angerS + "|r" + state.soulCore.angerOnUI); }
                            else propertys[index].Show(angerS + state.soulCore.angerOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.anger);
                            propertys[index].Show("|nffff00" + angerS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.command:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.command);
                            if (index < 4) { propertys[index].Show("|nffff00" + commandS + "|r" + state.soulCore.commandOnUI); }
                            else propertys[index].Show(commandS + state.soulCore.commandOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.command);
                            propertys[index].Show("|nffff00" + commandS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.intellect:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.intellect);
                            if (index < 4) { propertys[index].Show("|nffff00" + intelligenceS + "|r" + state.soulCore.intellectOnUI); }
                            else propertys[index].Show(intelligenceS + state.soulCore.intellectOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.intellect);
                            propertys[index].Show("|nffff00" + intelligenceS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.politics:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.politics);
                            if (index < 4) { propertys[index].Show("|nffff00" + politicsS + "|r" + state.soulCore.politicsOnUI); }
                            else propertys[index].Show(politicsS + state.soulCore.politicsOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.politics);
                            propertys[index].Show("|nffff00" + politicsS + "|r" + none);
                        }
                        break;
                    case UnitSpace.PropertyType.strategy:
                        if (state.soulCore)
                        {
                            int index = SoulCoreProperty(state.soulCore.career, UnitSpace.PropertyType.strategy);
                            if (index < 4) { propertys[index].Show("|nffff00" + activeMindS + "|r" + state.soulCore.strategyOnUI); }
                            else propertys[index].Show(activeMindS + state.soulCore.strategyOnUI);
                        }
                        else
                        {
                            int index = SoulCoreProperty(UnitSpace.Career.common, UnitSpace.PropertyType.strategy);
                            propertys[index].Show("|nffff00" + activeMindS + "|r" + none);
                        }
                        break;
                    // Mask entries for any property type without a case here are ignored.
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Returns the slot index of a property within a career's display order, found by matching the
    /// enum member's name against that career's list. For example, adviser with intellect gives 2.
    /// Every list begins with soul, followed by the career's three featured attributes, and the
    /// valiant and common lists hold the same order. A name not in the list, or a career without a
    /// case, gives -1.
    /// </summary>
    private int SoulCoreProperty(UnitSpace.Career career, UnitSpace.PropertyType type)
    {
        string[] valiant = { "soul", "force", "agility", "anger", "command", "intellect", "politics", "strategy" };
        string[] general = { "soul", "command", "intellect", "force", "agility", "anger", "politics", "strategy" };
        string[] ideaMan = { "soul", "intellect", "command", "strategy", "force", "agility", "anger", "politics" };
        string[] adviser = { "soul", "politics", "intellect", "strategy", "force", "agility", "anger", "command" };
        string[] common = { "soul", "force", "agility", "anger", "command", "intellect", "politics", "strategy" };
        switch (career)
        {
            case UnitSpace.Career.valiant:
                return Array.IndexOf(valiant, type + "");
            case UnitSpace.Career.general:
                return Array.IndexOf(general, type + "");
            case UnitSpace.Career.ideaMan:
                return Array.IndexOf(ideaMan, type + "");
            case UnitSpace.Career.adviser:
                return Array.IndexOf(adviser, type + "");
            case UnitSpace.Career.common:
                return Array.IndexOf(common, type + "");
            default:
                return -1;
        }
    }
    /// <summary>
    /// Builds a mask holding one 1 per PropertyType name, which tells UpdataTargetFight to redraw
    /// every row. An enum with n members gives n ones.
    /// </summary>
    private int[] PropertyBase()
    {
        string[] names = Enum.GetNames(typeof(UnitSpace.PropertyType));
        int[] data = new int[names.Length];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = 1;
        }
        return data;
    }

    /// <summary>
    /// Fills the serialized references by child path under this object: fight, property, skill,
    /// unit, state, info and story. Transform.Find returns null for a missing path, so any renamed
    /// child makes the GetComponent call that follows it throw.
    /// </summary>
    public void AssignSource()
    {
        Transform fight = transform.Find("fight");
        atk = fight.Find("atk").GetComponent<UIColorText>();
        def = fight.Find("def").GetComponent<UIColorText>();
        atkSpd = fight.Find("atkSpd").GetComponent<UIColorText>();
        movSpd = fight.Find("movSpd").GetComponent<UIColorText>();
        miss = fight.Find("miss").GetComponent<UIColorText>();
        knock = fight.Find("knock").GetComponent<UIColorText>();
        knoPower = fight.Find("knoPower").GetComponent<UIColorText>();
        damRange = fight.Find("damRange").GetComponent<UIColorText>();
        suckBlood = fight.Find("suckBlood").GetComponent<UIColorText>();
        magicDef = fight.Find("magicDef").GetComponent<UIColorText>();
        immuneDam = fight.Find("immuneDam").GetComponent<UIColorText>();
        reduceCD = fight.Find("reduceCD").GetComponent<UIColorText>();

        Transform props = transform.Find("property");
        // The array is sized from childCount, so each child of property has to be named property
        // followed by its index, with no gaps and no extra children. The same holds for skill
        // below.
        propertys = new UIColorText[props.childCount];
        for (int i = 0; i < propertys.Length; i++)
        {
            propertys[i] = props.Find("property" + i).GetComponent<UIColorText>();
        }

        Transform skill = transform.Find("skill");
        skillImages = new Image[skill.childCount];
        for (int i = 0; i < skillImages.Length; i++)
        {
            skillImages[i] = skill.Find("skill" + i + "/icon").GetComponent<Image>();
            // Each skill slot's UIMeshRoleSkill gets its index and enter image here, and its icon
            // goes into skillImages at the same position.
            UIMeshRoleSkill urs = skill.Find("skill" + i).GetComponent<UIMeshRoleSkill>();
            urs.index = i;
            urs.enter = skill.Find("skill" + i + "/enter").GetComponent<Image>();
        }

        Transform unit = transform.Find("unit");
        call = unit.Find("call").GetComponent<UIColorText>();
        level = unit.Find("level").GetComponent<UIColorText>();
        career = unit.Find("career").GetComponent<UIColorText>();
        major = unit.Find("major").GetComponent<UIColorText>();

        // This local Transform named state hides the State field of the same name, inside this
        // method only.
        Transform state = transform.Find("state");
        xp = state.Find("xp/icon").GetComponent<Image>();
        xpInfo = state.Find("xp/info").GetComponent<Text>();
        hp = state.Find("hp/icon").GetComponent<Image>();
        hpInfo = state.Find("hp/info").GetComponent<Text>();
        hpAdd = state.Find("hp/add").GetComponent<Text>();
        am = state.Find("am/icon").GetComponent<Image>();
        amInfo = state.Find("am/info").GetComponent<Text>();
        amAdd = state.Find("am/add").GetComponent<Text>();

        info = transform.Find("info").GetComponent<UIColorText>();
        story = transform.Find("story").GetComponent<UIColorText>();
    }
}
