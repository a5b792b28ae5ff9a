/*
 * Passive skill that splashes damage when the unit hits. SpellSpecialSkillEffect sets the skill
 * stage to 1 and registers this skill object with a SweepEnemyMono on the unit's trigger
 * controller. CancelSpecialSkillEffect sets the stage back to 0 and unregisters it. The Mono reads
 * AP cost, splash range and damage share from AP, Range and Rate, so AssignSpeSkillParms must fill
 * them first; AddSpecialInitiative does that. Level and description handling use the same
 * list-per-level scheme as the other skills here.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class SweepEnemy : MonoBehaviour {
	//自定义被动需手动修改部分 部分与Data.ReflectSkillToAssign中部分数据一致
	public string fileName = "HeroActive";
	//illustrate文件中相应的行数编号，从Start开始绝对数，绿色注释则为实际数值
	public int desIndex = 24;

	public int maxParms = 4;//0~4
	public bool isSubjoin;//附秘传授功能时检验秘传等级
	public int curParms;//实际等级，根据isSubjoin不同取值也不同
	public int subjoinParms;//当启用override时被重覆写值
	/// <summary>
	/// Bonus slot that Range() adds to the range; 1 matches rangeKey.
	/// </summary>
	public int addKey = 1;//秘传技能属性加成关键数值，需注意值的编号

	#region 自定义数据与说明，变量命名为数据类型Key，Data.ReflectSkillToAssign中的对应数值类型为skillVarInt，
	//需注意定义中的编号
	//行动力消耗
	public int apKey;
	/// <summary>
	/// AP cost falls from 9 at level 0 to 5 at level 4.
	/// </summary>
	public int[] apList = new int[]{9,8,7,6,5};
	private int ap;
	//范围
	public int rangeKey = 1;
	public float[] rangeList = new float[]{175,200,225,250,275};
	private float range;
	//几率
	public int rateKey = 2;
	/// <summary>
	/// A percentage: SweepEnemyMono scales it by 0.01, so 35 means 35% of the hit's damage.
	/// </summary>
	public float[] rateList = new float[]{35f,35f,35f,35f,35f};
	private float rate;
	#endregion

	private void SpellSpecialSkillEffect( GameObject unit ) {
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		thisSkillInfo.skillStage = 1;
		GameObject targetMono = unit.GetComponent<State>().triggerCtrl.gameObject;
		// Reuses an existing Mono so the unit keeps one splash handler; AddSweepEnemy then makes
		// this skill the source.
		SweepEnemyMono monoCtrl = targetMono.GetComponent<SweepEnemyMono>();
		if( !monoCtrl ) {
			monoCtrl = targetMono.AddComponent<SweepEnemyMono>();
		}
		monoCtrl.AddSweepEnemy( gameObject );
	}

	public void CancelSpecialSkillEffect( GameObject unit ) {
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		thisSkillInfo.skillStage = 0;
		GameObject targetMono = unit.GetComponent<State>().triggerCtrl.gameObject;
		SweepEnemyMono monoCtrl = targetMono.GetComponent<SweepEnemyMono>();
		// The removal only takes effect if this skill is still the Mono's current source.
		if( monoCtrl ) {
			monoCtrl.RemoveSweepEnemy( gameObject );
		}
	}

	#region 自定义被动技能主动附加代码，用于自定义被动控制
	// 自定义要求需要实现控制效果接口
	private void AddSpecialInitiative(GameObject unit) {
		AssignSpeSkillParms();
	}

	private void RemoveSpecialInitiative(GameObject unit) {
		CancelSpecialSkillEffect( unit );
	}
	#endregion

	#region 为秘术附加等级小于本身的秘传关联 SubjoinParms
	/// <summary>
	/// Pins the level: later AssignSpeSkillParms calls read subjoinParms instead of
	/// SkillInfo.parms.
	/// </summary>
	private void SubjoinParms(int level) {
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
	 * description 秘传等级最高等级为 秘术等级-1
	 * description 为秘术附加等级小于本身的秘传增加技能等级
	 * description 秘术具体属性生成
	 */
	private void AssignSubjoinParms( int level ) {
		// Keeps a linked level below the skill's own top: 2 stays 2, while 4 or 9 become 3. It
		// does not set isSubjoin.
		if( level < maxParms ) {
			subjoinParms = level;
		} else {
			subjoinParms = maxParms - 1;
		}
	}

	private void AssignSpeSkillParms() {
		if( isSubjoin ) {
			curParms = subjoinParms;
		} else {
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		}
		#region 自定义非特定数据与说明，变量命名为数据类型，需注意隔开字符相同
		// Only the top is clamped: 6 becomes 4, giving ap 5, range 275 and rate 35.
		if( curParms > maxParms ) {
			curParms = maxParms;
		}
		ap = apList[curParms];
		range = rangeList[curParms];
		rate = rateList[curParms];
		#endregion
	}

	private void UploadSpeSkillIniDes() {
		AssignSpeSkillParms();
		#region 自定义所需描述内容，用于输出说明内容，
		// Three slots for keys 0, 1 and 2; the key values alone decide the slot.
		string[] desParms = new string[3];
		desParms[apKey] = ap.ToString();
		desParms[rangeKey] = range.ToString();
		desParms[rateKey] = rate.ToString();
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
		thisSkillInfo.skillActiveDes += signMark + 
			Data.CommonDescribe( thisSkillInfo, GetComponent<SkillAddition>(), desParms, fileName, desIndex.ToString() );
	}
	#endregion

	/// <summary>
	/// Returns the int cost as a float for the Mono.
	/// </summary>
	public float AP {
		get {
			return ap;
		}
	}

	public float Range()
	{
		// The bonus is added on each call, and the Mono copies the result only when AddSweepEnemy
		// runs. A later change to the bonus reaches the Mono only when the skill is registered
		// again.
		float outRange = range;
		
		SkillAddition thisAuAddition = GetComponent<SkillAddition>();
		if( thisAuAddition ) {
			SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
			outRange += thisAuAddition.AddData( thisSkillInfo.owner.GetComponent<State>(), addKey);
		}
		return outRange;
	}

	public float Rate {
		get	{
			return rate;
		}
	}

}
