/*
 * Swaps a unit's weapon for a crossbow loadout and passes the per-level numbers to a
 * StrongCrossbowsMono on the unit's trigger controller. AssignSpeSkillParms reads the level values
 * from the parallel lists, and the casting, setup and description paths each call it first.
 * SpellSpecialSkillEffect stops early while the unit's weapon flag is already set, resetting the
 * cooldown. Otherwise it changes the model, raises the flags, and creates or reuses the Mono,
 * which then runs the stun roll and the attack-speed buff. UploadSpeSkillIniDes builds the level's
 * text, with each value placed in its own keyed slot.
 */
using UnityEngine;
using UnitSpace;

public class StrongCrossbows : MonoBehaviour {
	
	//自定义被动需手动修改部分 部分与Data.ReflectSkillToAssign中部分数据一致
	public string fileName = "HeroActive";
	//illustrate文件中相应的行数编号，从Start开始绝对数，绿色注释则为实际数值
	public int desIndex = 34;
	
	/// <summary>
	/// Highest valid index into each list below; the lists hold five entries, indices 0 to 4.
	/// </summary>
	public int maxParms = 4;//0~4
	public bool isSubjoin;//附秘传授功能时检验秘传等级
	public int curParms;//实际等级，根据isSubjoin不同取值也不同
	public int subjoinParms;//当启用override时被重覆写值
	/// <summary>
	/// Selects which SkillAddition bonus is added to atkSpd in SpellSpecialSkillEffect; 0 here, the
	/// same slot as atkSpdKey.
	/// </summary>
	public int addKey;//秘传技能属性加成关键数值，需注意值的编号

	private string action = "bow";
	/// <summary>
	/// Start replaces this with two entries: model bow_c2 on bone weaponL and dorlach_c2 on bone
	/// chest.
	/// </summary>
	public WeaponBone[] weaponBone;//自定义武器实施部分变量，可在Start中设置，在SpellSpecialSkillEffect中赋予unit

	#region 自定义数据与说明，变量命名为数据类型Key，Data.ReflectSkillToAssign中的对应数值类型为skillVarInt，需注意定义中的编号
	//自定义改动或产生数据项目，详细参照其他秘术相应处理方法，当设置为共享数据时使用默认技能描述替换关键字模式
	public int atkSpdKey;
	/// <summary>
	/// Every list is indexed by curParms, so each needs at least maxParms + 1 entries. At level 2 a
	/// cast passes atkSpd 100, rate 15, stun 1.6 and duration 25.
	/// </summary>
	public float[] atkSpdList = new float[]{50,75,100,125,150};
	private float atkSpd;
	public int rateKey = 1;
	public int[] rateList = new int[]{15,15,15,15,15};
	private int rate;
	public int stuneTimeKey = 2;
	public float[] stuneTimeList = new float[]{1.2f,1.4f,1.6f,1.8f,2.0f};
	private float stuneTime;
	public int delayTimeKey = 3;
	public float[] delayTimeList = new float[]{25,25,25,25,25};
	private float delayTime;
	#endregion

	private void Start()
	{
		#region 自定义数据赋予部分，用以可自定义的被动技能，参考Data.ReflectSkillToAssign中相应数据存放格式
		action = "bow";
		weaponBone = new WeaponBone[2];
		weaponBone[0] = new WeaponBone();
		weaponBone[0].bone = "weaponL";
		weaponBone[0].model = "bow_c2";
		weaponBone[1] = new WeaponBone();
		weaponBone[1].bone = "chest";
		weaponBone[1].model = "dorlach_c2";
		#endregion
	}

	public void SpellSpecialSkillEffect( GameObject unit ) {
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		State state = unit.GetComponent<State>();
		// A second cast while the loadout is active lands here, because the flag set further down
		// is still true: the tip is shown and the cooldown is reset instead of stacking a second
		// loadout.
		if( state.isNoSetWeapo ) {	
			//alert 武器已休眠
			Data.meshManage.UITextInfo(unit, Data.LoadUIText("tips", "info26") );
			thisSkillInfo.coolDelay.ResetCoolDelay();
			return;
		}
		// Refreshes atkSpd, delayTime, rate and stuneTime from the current level before they are
		// passed on.
		AssignSpeSkillParms();
		float auData = atkSpd;
		SkillAddition thisAuAddition = GetComponent<SkillAddition>();
		if( thisAuAddition ) {
			// The bonus is read from the skill owner's State, not from the target unit's.
			auData += thisAuAddition.AddData( thisSkillInfo.owner.GetComponent<State>(), addKey);
		}

		Skill.EffectUnitPoint(unit, "summonDeath", "chest");

		//add new weapon
		Unit.ResetHumanoidModel(state, action, weaponBone);
		// StrongCrossbowsMono.RemoveEffect clears both flags again and restores the unit's own
		// weapon model.
		state.isNoSetWeapo = true;
		state.isNoSetAnima = true;
		
		//设置必要数据
		StrongCrossbowsMono monoCtrl = state.triggerCtrl.GetComponent<StrongCrossbowsMono>();
		if( !monoCtrl ) {
			monoCtrl = state.triggerCtrl.gameObject.AddComponent<StrongCrossbowsMono>();
		}
		monoCtrl.BaseData( gameObject, auData, delayTime, rate, stuneTime );
	}
	
	#region 自定义被动技能主动附加代码，用于自定义被动控制
	// 自定义要求需要实现控制效果接口，因不能保证Start的执行顺序，需自行取得相应技能的数据
	private void AddSpecialInitiative(GameObject unit) {
		// Copies unit, relation and spell type from SpellTarget onto SkillInfo, then loads the
		// level values.
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget thisSpellTarget = GetComponent<SpellTarget>();
		thisSkillInfo.unitType = thisSpellTarget.unitType;
		thisSkillInfo.relaType = thisSpellTarget.relaType;
		thisSkillInfo.spellType = thisSpellTarget.spellType;
		AssignSpeSkillParms();
	}
	#endregion

	#region 为秘术附加等级小于本身的秘传关联 SubjoinParms
	private void SubjoinParms(int level) {
		// Pins the level: later AssignSpeSkillParms calls read subjoinParms instead of the parent
		// SkillInfo.parms.
		isSubjoin = true;
		curParms = level;
		subjoinParms = level;
	}
	#endregion
	
	#region 创造秘术技能
	/*
	 * description 生成组成被动或主动技能的Skill
	 */
	private void AssignSpeSkill() {
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		// Claims the SkillInfo only when no active skill object is set yet, so an earlier one is
		// kept.
		if( !thisSkillInfo.skillActive ) {
			thisSkillInfo.skillActive = gameObject;
			thisSkillInfo.scriptName = GetType().Name;
		}
		if( !thisSkillInfo.sprite ) {
			// The icon is looked up by class name, here skillIcon/StrongCrossbows; with no such
			// resource the sprite stays empty.
			if( Resources.Load("skillIcon/"+GetType().Name) ) {
				thisSkillInfo.sprite = (Sprite)Resources.Load("skillIcon/"+GetType().Name, typeof(Sprite));
			}
		}
		if( thisSkillInfo.skillType == SkillType.soul ) {
			thisSkillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
		}
	}
	#endregion

	#region 秘术关联AssignSpeSkillParms 生成简介
	/*
	 * description 秘术具体属性生成
	 */
	private void AssignSpeSkillParms() {
		if( isSubjoin ) {
			curParms = subjoinParms;
		} else {
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}

		#region 自定义非特定数据与说明，变量命名为数据类型，需注意隔开字符相同
		// Only the top is clamped: a level of 7 becomes 4 and reads atkSpdList[4] = 150, while a
		// negative level would throw on the index.
		if( curParms > maxParms ) {
			curParms = maxParms;
		}
		atkSpd = atkSpdList[curParms];
		delayTime = delayTimeList[curParms];
		rate = rateList[curParms];
		stuneTime = stuneTimeList[curParms];
		#endregion
	}

	private void UploadSpeSkillIniDes() {
		AssignSpeSkillParms();
		#region 自定义所需描述内容，用于输出说明内容，
		// Four slots, one per key 0 to 3. The keys must stay distinct and below 4, or a value is
		// overwritten or the index throws.
		string[] desParms = new string[4];
		desParms[atkSpdKey] = atkSpd.ToString();
		desParms[delayTimeKey] = delayTime.ToString();
		desParms[rateKey] = rate.ToString();
		desParms[stuneTimeKey] = stuneTime.ToString();
		#endregion


		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms thisSpellParms = GetComponent<SpellParms>();
		if( thisSpellParms ) {
			// curParms must also be a valid index into levelParms.
			thisSkillInfo.currParms = thisSpellParms.levelParms[curParms];
		}
		string signMark = string.Empty;
		if( GetComponent<SkillOracle>() ) {
			signMark = "◆ ";
		}
		// Appends rather than assigns, so each call adds another block of text to skillActiveDes.
		// The ◆ mark is added only when a SkillOracle is present.
		thisSkillInfo.skillActiveDes += signMark + 
			Data.CommonDescribe( thisSkillInfo, GetComponent<SkillAddition>(), desParms, fileName, desIndex.ToString() );
	}
	#endregion
}
