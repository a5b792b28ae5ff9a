/*
 * Active skill that drops a healing rain. SpellSpecialSkillEffect loads the level values and adds
 * any SkillAddition bonus to the per-hit amount. It then spawns the sweetDew prefab at the unit
 * and gives its SweetDewUnit the amount, the duration and the sound name. The level comes from
 * SkillInfo or a pinned subjoin level and is clamped at maxParms; the values are written into
 * keyed description slots.
 */
using UnityEngine;
using UnitSpace;

public class SweetDew : MonoBehaviour {
	//自定义被动需手动修改部分 部分与Data.ReflectSkillToAssign中部分数据一致
	public string fileName = "HeroActive";
	//illustrate文件中相应的行数编号，从Start开始绝对数，绿色注释则为实际数值
	public int desIndex = 77;
	public int maxParms = 4;//0~4
	public bool isSubjoin;//附秘传授功能时检验秘传等级
	public int curParms;//实际等级，根据isSubjoin不同取值也不同
	public int subjoinParms;//当启用override时被重覆写值
	/// <summary>
	/// Bonus slot added to the heal amount; 1 matches dataKey.
	/// </summary>
	public int addKey = 1;//秘传技能属性加成关键数值，需注意值的编号

	private string sound = "sweetDew";

	#region 自定义数据与说明，变量命名为数据类型Key，Data.ReflectSkillToAssign中的对应数值类型为skillVarInt，需注意定义中的编号
	//范围
	public int rangeKey;
	/// <summary>
	/// Private, so unlike the other lists Unity does not serialize it, and it cannot be changed per
	/// instance in the inspector.
	/// </summary>
	private int[] rangeList = new int[]{300,300,300,300,300};
	private int range;
	//治疗量
	public int dataKey = 1;
	/// <summary>
	/// Heal or damage per particle hit, from 20 at level 0 up to 60 at level 4.
	/// </summary>
	public int[] dataList = new int[]{20,30,40,50,60};
	private int data;
	//延续时间
	public int delayTimeKey = 2;
	public float[] delayTimeList = new float[]{18,18,18,18,18};
	private float delayTime;
	#endregion
	
	public void SpellSpecialSkillEffect (GameObject unit) {
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float auData = data;
		SkillAddition thisAuAddition = GetComponent<SkillAddition>();
		if( thisAuAddition ) {
			// The bonus is read from the skill owner's State. At level 1 with a bonus of 5, each
			// hit applies 35.
			auData += thisAuAddition.AddData( thisSkillInfo.owner.GetComponent<State>(), addKey);
		}

		// The prefab is spawned at the unit's position; SweetDewUnit.Start then moves it to 15
		// units above the terrain.
		GameObject sweetDew = (GameObject)Instantiate( Resources.Load("BuffMagic/sweetDew"), unit.transform.position, Quaternion.identity );
		sweetDew.transform.eulerAngles = new Vector3( 270, 0, 0 );
		SweetDewUnit sweetDewUnit = sweetDew.GetComponent<SweetDewUnit>();
		sweetDewUnit.BaseData( unit, auData, delayTime, sound );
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
		// Pins the level so AssignSpeSkillParms reads subjoinParms instead of SkillInfo.parms.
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
		// Takes the SkillInfo's active slot only when it is empty.
		if( !thisSkillInfo.skillActive ) {
			thisSkillInfo.skillActive = gameObject;
			thisSkillInfo.scriptName = GetType().Name;
		}
		if( !thisSkillInfo.sprite ) {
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
		// Only the top is clamped: level 5 becomes 4, giving data 60, range 300 and delay 18.
		if( curParms > maxParms ) {
			curParms = maxParms;
		}
		data = dataList[curParms];
		range = rangeList[curParms];
		delayTime = delayTimeList[curParms];
		#endregion
	}

	private void UploadSpeSkillIniDes() {
		AssignSpeSkillParms();
		#region 自定义所需描述内容，用于输出说明内容，
		// Three slots for keys 0 to 2, filled in a different order from the declarations; only the
		// key values decide the slot.
		string[] desParms = new string[3];
		desParms[dataKey] = data.ToString();
		desParms[rangeKey] = range.ToString();
		desParms[delayTimeKey] = delayTime.ToString();
		#endregion
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms thisSpellParms = GetComponent<SpellParms>();
		if( thisSpellParms ) {
			thisSkillInfo.currParms = thisSpellParms.levelParms[curParms];
		}
		string signMark = string.Empty;
		if( GetComponent<SkillOracle>() ) {
			signMark = "◆ ";
		}
		// Appends to skillActiveDes, so repeated calls add more text.
		thisSkillInfo.skillActiveDes += signMark + 
			Data.CommonDescribe( thisSkillInfo, GetComponent<SkillAddition>(), desParms, fileName, desIndex.ToString() );
	}
	#endregion
	
}
