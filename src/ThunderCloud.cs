/*
 * Active skill that places a timed storm cloud at the spell point. SpellSpecialSkillEffect loads
 * the level values and adds a SkillAddition bonus to the charge amount. It then spawns a halo
 * carrying the miss value and a cloud effect. It also builds a range frame with
 * UnitRange.FitUnitSphereFrame and gives the frame a ThunderCloudUnit with the charge, stun and
 * height. AssignSpeSkillParms also writes the level's radius and distance back into SpellParms, so
 * each call to it updates that shared level entry.
 */
using UnityEngine;
using UnitSpace;

public class ThunderCloud : MonoBehaviour {
	//自定义被动需手动修改部分 部分与Data.ReflectSkillToAssign中部分数据一致
	public string fileName = "HeroActive";

	//illustrate文件中相应的行数编号，从Start开始绝对数，绿色注释则为实际数值
	public int desIndex = 78;
	
	public int maxParms = 4;//0~4
	public bool isSubjoin;//附秘传授功能时检验秘传等级
	public int curParms;//实际等级，根据isSubjoin不同取值也不同
	public int subjoinParms;//当启用override时被重覆写值
	/// <summary>
	/// Bonus slot added to the charge amount; 3 matches dataKey.
	/// </summary>
	public int addKey = 3;//秘传技能属性加成关键数值，需注意值的编号

	/// <summary>
	/// Resource name under BuffMagic/ for the halo prefab.
	/// </summary>
	public string haloName = "thunderCloud_halo";//范围光圈代码名称
	/// <summary>
	/// Height value passed to ThunderCloudUnit.BaseData.
	/// </summary>
	public float offsetHigh = 3.65f;
	/// <summary>
	/// Distance per level; it has no description slot and is written to SpellParms instead.
	/// </summary>
	public float[] distanceList = new float[]{350,350,350,350,350};

	#region 自定义数据与说明，变量命名为数据类型Key，Data.ReflectSkillToAssign中的对应数值类型为skillVarInt，需注意定义中的编号
	//自定义改动或产生数据项目，详细参照其他秘术相应处理方法，当设置为共享数据时使用默认技能描述替换关键字模式
	//范围
	public int rectKey;
	/// <summary>
	/// Radius used by the halo, the range frame and SpellParms.range.
	/// </summary>
	public float[] rectList = new float[]{300,300,300,300,300};
	private float rect;
	//闪避
	public int missKey = 1;
	public float[] missList = new float[]{25,25,25,25,25};
	private float miss;
	//间隔充能
	public int intervalKey = 2;
	public float[] intervalList = new float[]{3f,3f,3f,3f,3f};
	private float interval;
	//充能秘术气
	public int dataKey = 3;
	/// <summary>
	/// Charge amount: 35 at level 0, rising by 30 per level to 155.
	/// </summary>
	public float[] dataList = new float[]{35f,65f,95f,125f,155f};
	private float data;
	//眩晕
	public int stuneKey = 4;
	public float[] stuneList = new float[]{0.25f,0.5f,0.75f,1f,1.25f};
	private float stune;
	//持续
	public int delayKey = 5;
	public int[] delayList = new int[]{10,10,10,10,10};
	private int delay;
	public int distanceKey;
	private float distance;
	#endregion
	
	public void SpellSpecialSkillEffect( GameObject unit ) {
		State state = unit.GetComponent<State>();
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		AssignSpeSkillParms();
		float auData = data;
		SkillAddition thisAuAddition = GetComponent<SkillAddition>();
		if( thisAuAddition ) {
			// Unlike the owner-based bonus in the other skills, this bonus reads the State of the
			// unit passed in.
			auData += thisAuAddition.AddData( state, addKey);
		}
		GameObject signObj = (GameObject)Instantiate( Resources.Load("BuffMagic/"+haloName), thisSkillInfo.spellPoint, Quaternion.identity );
		BuffHalo buffHalo = signObj.GetComponent<BuffHalo>();
		// The halo receives the radius and a one-element array holding miss.
		buffHalo.BaseData( unit, gameObject, rect, new float[]{miss}, 0.25f );
		
		GameObject thunderCloud = Skill.EffectOnPoint( thisSkillInfo.spellPoint, "thunderCloud" );
		// delay and interval are passed straight through to the frame; at level 0 they are 10 and
		// 3.
		GameObject cloud = UnitRange.FitUnitSphereFrame( unit, thisSkillInfo.spellPoint, rect, delay, GetComponent<SpellTarget>(), interval);
		ThunderCloudUnit cloudFit = cloud.AddComponent<ThunderCloudUnit>();
		cloudFit.BaseData( gameObject, thunderCloud, auData, stune, offsetHigh );
		// Parenting the halo and the effect to the frame makes them move with it and be destroyed
		// along with it.
		signObj.transform.parent = cloud.transform;
		thunderCloud.transform.parent = cloud.transform;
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
		// Only the top is clamped: level 8 becomes 4, giving charge 155 and stun 1.25.
		if( curParms > maxParms ) {
			curParms = maxParms;
		}
		rect = rectList[curParms];
		miss = missList[curParms];
		interval = intervalList[curParms];
		data = dataList[curParms];
		stune = stuneList[curParms];
		delay = delayList[curParms];
		distance = distanceList[curParms];

		// Expects a SpellParms on this object with a levelParms entry at curParms. The write
		// happens on every call, including calls made while building descriptions.
		SpellParms spellParms = GetComponent<SpellParms>();
		spellParms.levelParms[curParms].range = rect;
		spellParms.levelParms[curParms].distance = distance;
		#endregion
	}

	private void UploadSpeSkillIniDes() {
		AssignSpeSkillParms();
		#region 自定义所需描述内容，用于输出说明内容，
		// Six slots for keys 0 to 5; distance has no slot here.
		string[] desParms = new string[6];
		desParms[rectKey] = rect.ToString();
		desParms[missKey] = miss.ToString();
		desParms[intervalKey] = interval.ToString();
		desParms[dataKey] = data.ToString();
		desParms[stuneKey] = stune.ToString();
		desParms[delayKey] = delay.ToString();
		#endregion
		SkillInfo thisSkillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellParms thisSpellParms = GetComponent<SpellParms>();
		if( thisSpellParms ) {
			// Runs after AssignSpeSkillParms, so the copied entry already carries the updated
			// range and distance.
			thisSkillInfo.currParms = thisSpellParms.levelParms[curParms];
		}
		string signMark = string.Empty;
		if( GetComponent<SkillOracle>() ) {
			signMark = "◆ ";
		}
		// Appends to skillActiveDes; the ◆ mark is added only when a SkillOracle is present.
		thisSkillInfo.skillActiveDes += signMark + 
			Data.CommonDescribe( thisSkillInfo, GetComponent<SkillAddition>(), desParms, fileName, desIndex.ToString() );
	}
	#endregion
}
