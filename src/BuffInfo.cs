/*
 * Holds one buff: its stat type, value table, timer and event names, and applies or reverses its
 * stat change on a unit's State. BaseData stores the caster and skill, and BuffData resolves data
 * from dataList. That resolution must come before AddUnitBaseProperty or AssignPassivityProperty,
 * since both read data. DelayBuffTiming with a positive time enables the component. FixedUpdate
 * then counts down, feeds the selected-unit UI, and on expiry reverses basis effects and hands the
 * buff to the target's State for removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnitSpace;

public class BuffInfo : MonoBehaviour 
{
	public int level;
	
	public int typeId;                                            //buff代号，自动生成，作为编辑器调用参数
	public int price;
	
	public int curLay;
	public int overlay;                                           //同一个buff重叠数
	
	public int keyId;                                             //buff独特ID.自动生成
	
	public DataType dataType;
	public PropertyType propertyType;                             //buff对状态加成的描述，用于搜索需要作用的状态
	public SkillEffect skillEffect;                               //是被动还是主动buff. 被动永久有效 主动计时有效
	public EffectType effectType;                                 //建议值
	public bool isPurge;                                          //能否被驱散
	public bool isDeBuff;                                         //负面buff
	public bool isDelete;                                         //直接删buff，不执行buff效果
	public bool isSubjoin;                                        //附属型buff不经过技能调用
	public int subjoinLevel;                                      //附属buff通过此level区分数值
	
	/// <summary>
	/// Read by every add, reduce and description call; BuffData overwrites it, so it holds the last
	/// resolved level's value.
	/// </summary>
	public float data;                                            //buff的数值效果，用Data.cs连接buffUI
	public float[] dataList;                                      //具体值列表
	
	public string[] startEvents;                                  //触发x事件时执行的内容 简单来说就是回调函数
	
	public string[] removeEvents;                                 //移除buff事件
	
	/// <summary>
	/// True only from a DelayBuffTiming call with positive time until expiry; FixedUpdate does
	/// nothing while it is false.
	/// </summary>
	public bool buffTiming;
	public GameObject speller;
	public GameObject source;
	public GameObject target;
	public UIBuffShow buffShow;                                   //具体的UI算法
	
	/// <summary>
	/// Also the divisor in FixedUpdate; it is only set, together with buffTiming, when the time is
	/// above 0.
	/// </summary>
	private float delayTime;                                      //对目标持续时间
	/// <summary>
	/// Empty when not timing, otherwise whole seconds above 5 and one decimal at or below 5.
	/// </summary>
	public string timeUI = string.Empty;
	
	private float runTime;                                        //运行时间
	private float timeValue;                                      //显示的buff时间
	
	public float TimeValue
	{
		get {
			return timeValue;
		}
		set {
			timeValue = value;
		}
	}
	
	public string TimeUI
	{
		get {
			return timeUI;
		}
		set {
			timeUI = value;
		}
	}
	
	public float DelayTime
	{
		get {
			return delayTime;
		}
		set {
			delayTime = value;
		}
	}
	
	public bool BuffTiming
	{
		get {
			return buffTiming;
		}
	}
	
	void Awake()
	{
		// Disabled until DelayBuffTiming enables it, so FixedUpdate does not run for untimed
		// buffs.
		enabled = false;
	}
	
	void FixedUpdate()
	{
		if (buffTiming) {
			// Mathf.Lerp clamps its factor to 0..1, so this falls linearly to exactly 0 after
			// delayTime seconds. Example: delayTime 10 and 4 s elapsed give 10 * (1 - 0.4) = 6.
			timeValue = Mathf.Lerp(delayTime, 0, (Time.time - runTime) / delayTime);
			
			// Once the target is no longer the selected mesh the UI reference is dropped, and no
			// further updates happen until buffShow is assigned again; the value passed falls from
			// 1 to 0.
			if (buffShow) {
				if (Data.meshManage.meshTarget == target) {                 //如果中buff的对象被选上了则显示buffUI，并计时buff
					buffShow.BuffShowUpdate(timeValue / delayTime);
				} else {
					buffShow = null;
				}
			}
			
			// From 99 seconds up, timeUI keeps the text set by DelayBuffTiming. Example: 12.3
			// shows "13" (rounded up), 3.46 shows "3.5".
			if (timeValue < 99) {
				if (timeValue > 5) {
					timeUI = Mathf.CeilToInt(timeValue).ToString();         //简单的UI计算
				} else {
					timeUI = timeValue.ToString("0.0");
				}
			}
			
			// Exact equality works because Lerp returns its end value once the factor reaches 1.
			if (timeValue == 0) {
				buffTiming = false;
				timeUI = string.Empty;
				
				if (target) {
					State state = target.GetComponent<State>();
					
					// isDelete buffs go straight to DeleteSelectBuff with no stat reversal; the
					// others are reversed first, only when they are basis buffs, and then passed
					// to RemoveSelectBuff.
					if (isDelete) {
						state.DeleteSelectBuff(gameObject);
					} else {
						if (skillEffect == SkillEffect.basis) {
							ReduceUnitBaseProperty(state);
						}
						
						state.RemoveSelectBuff(gameObject);
					}
				} else {
					// Without a target there is no State to hand the buff to, so its object is
					// destroyed here.
					Destroy(gameObject);
				}
				
				enabled = false;                                            //基本的buff逻辑
			}
		}
	}
	
	public void BuffIsOver()
	{                                                                         //buff速死 正常情况下不调用
		// Moving runTime to -delayTime makes the elapsed time at least delayTime on the next
		// FixedUpdate, so timeValue reaches 0 and the normal expiry path runs; it has effect only
		// while timing is on.
		runTime = -delayTime;
	}
	
	//从外部获取原始数值
	public void BuffData()
	{
		// An empty dataList, a missing parent or a parent without SkillInfo leaves data unchanged.
		if (dataList.Length > 0) {                                            //相当隐蔽的数据获取
			if (!isSubjoin) {
				if (transform.parent) {
					SkillInfo spellBase = transform.parent.GetComponent<SkillInfo>();    //获取技能对象
					
					if (spellBase) {
						int parms = spellBase.parms;
						
						// Example: dataList of length 3 and parms 5 give index 2.
						if (parms >= dataList.Length) {
							parms = dataList.Length - 1;                          //因为controller玩家操控单位直接传的数据会大于我规定的技能等级
						}
						data = dataList[parms];                                 //如果数据溢出则使用最高级效果
					}
				}
			} else {
				data = dataList[subjoinLevel];
			}
		}
	}
	
	//触发buff的开始事件，编辑buff内容时可以另写脚本接从buff，根据事件名，替换同名方法。用于编辑buff具体内容。
	public void BuffStartTargetTrigger()
	{
		if (startEvents.Length == 0)
			return;
		
		foreach (string spellEffect in startEvents) {
			// Each name E calls every method named ETrigger on this GameObject's components; names
			// with no receiver are skipped.
			gameObject.SendMessage(spellEffect + "Trigger", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void AddOnTargetEvent(string startEvent)
	{
		// A name already present is not added again; startEvents must not be null, since IndexOf
		// and ToList read it.
		if (System.Array.IndexOf(startEvents, startEvent) != -1)
			return;
		
		List<string> sEvents = new List<string>();
		sEvents = startEvents.ToList();
		sEvents.Add(startEvent);
		// The array is rebuilt one element longer, with the new name last.
		startEvents = new string[sEvents.Count];
		sEvents.CopyTo(startEvents);
	}
	
	//触发buff的消退事件，编辑buff内容时可以另写脚本接从buff，根据事件名，替换同名方法。用于编辑buff具体内容。
	public void BuffRemoveTargetTrigger()
	{
		if (removeEvents.Length == 0)
			return;
		
		foreach (string spellEffect in removeEvents) {
			gameObject.SendMessage(spellEffect + "Trigger", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void AddRemoveTargetEvent(string removeEvent)
	{
		if (System.Array.IndexOf(removeEvents, removeEvent) != -1)
			return;
		
		List<string> rEvents = new List<string>();
		rEvents = removeEvents.ToList();
		rEvents.Add(removeEvent);
		removeEvents = new string[rEvents.Count];
		rEvents.CopyTo(removeEvents);
	}
	
	//将数值加成写入状态
	public void AssignPassivityProperty()
	{
		if (!transform.parent)
			return;
		
		// The parent SkillInfo receives this GameObject; an unparented buff does nothing.
		SkillInfo spellBase = transform.parent.GetComponent<SkillInfo>();
		spellBase.AddPassivityProperty(gameObject);
	}
	
	//缓存技能描述用
	public string UploadPropertyDescribe()
	{                                                                
		// data is resolved first, so the text shows the current level's value.
		BuffData();                                                           //查找最终数值
		
		string dataShow = string.Empty;
		// Example: data 15 appears as 15 for fixValue and as 15% otherwise, followed by the label
		// loaded for propertyType.
		if (dataType == DataType.fixValue) {                                  //因为有固定值加成与百分比加成
			dataShow = "+|nffff00" + data + "|r " +                           //所以这里UI上显示方法不一样
				Data.LoadUIText("property", propertyType.ToString()) + "|p";
		} else {
			dataShow = "+|nffff00" + data + "%|r " +
				Data.LoadUIText("property", propertyType.ToString()) + "|p";
		}
		
		return dataShow;
	}
	
	//buff持续时间检查
	public void DelayBuffTiming(GameObject unit, float time)
	{
		target = unit;
		timeUI = string.Empty;
		
		// Zero or negative time leaves timing off, the component disabled and timeUI empty, so
		// this class never expires the buff.
		if (time > 0) {
			buffTiming = true;
			delayTime = time;
			
			timeValue = time;
			timeUI = time.ToString();
			
			runTime = Time.time;
			enabled = true;
		}
	}
	
	//缓存计算用单位数值
	public void BaseData(GameObject unit, GameObject skill)
	{
		speller = unit;
		source = skill;
		
		// A SkillMagic on the same object is also given the skill object.
		SkillMagic skillMagic = GetComponent<SkillMagic>();
		if (skillMagic)
			skillMagic.SkillMagicBase(source);
	}
	
	//属性加成描述
	public void AddUnitBaseProperty(GameObject unit)
	{
		AddUnitBaseProperty(unit.GetComponent<State>());
	}
	
	//攻击，防御，要不要百分比加成
	public void AddUnitBaseProperty(State state)
	{
		// Each listed property goes to its UnitBase adder with data, and any other type goes to
		// the soul core. ReduceUnitBaseProperty lists the same cases, so expiry reverses what was
		// added.
		switch (propertyType) {
		case PropertyType.atk:
			UnitBase.AttackAdd(state, data);
			break;
		case PropertyType.def:
			UnitBase.DefenseAdd(state, data);
			break;
		case PropertyType.atkSpd:
			UnitBase.AttackSpeedAdd(state, data);
			break;
		case PropertyType.movSpd:
			UnitBase.MoveSpeedAdd(state, data);
			break;
		case PropertyType.HP:
			UnitBase.HPMaxAdd(state, data);
			break;
		case PropertyType.HPRestore:
			UnitBase.HPRestoreAdd(state, data);
			break;
		case PropertyType.HPRateRestore:
			UnitBase.HPRateRestoreAdd(state, data);
			break;
		case PropertyType.MP:
			UnitBase.MPMaxAdd(state, data);
			break;
		case PropertyType.MPRestore:
			UnitBase.MPRestoreAdd(state, data);
			break;
		case PropertyType.MPRateRestore:
			UnitBase.MPRateRestoreAdd(state, data);
			break;
		case PropertyType.AP:
			UnitBase.APMaxAdd(state, data);
			break;
		case PropertyType.APRestore:
			UnitBase.APRestoreAdd(state, data);
			break;
		case PropertyType.miss:
			UnitBase.MissAdd(state, data);
			break;
		case PropertyType.atkMiss:
			UnitBase.AtkMissAdd(state, data);
			break;
		case PropertyType.knock:
			UnitBase.KnockAdd(state, data);
			break;
		case PropertyType.knoPower:
			UnitBase.KnockPowerAdd(state, data);
			break;
		case PropertyType.suckBlood:
			UnitBase.SuckBloodAdd(state, data);
			break;
		case PropertyType.magicDef:
			UnitBase.MagicDefenseAdd(state, data);
			break;
		case PropertyType.immune:
			UnitBase.ImmuneDamageAdd(state, data);
			break;
		case PropertyType.reduceCD:
			UnitBase.ReduceCDAdd(state, data);
			break;
		case PropertyType.skillDamage:
			UnitBase.SkillDamageAdd(state, data);
			break;
		default:
			AddSoulCoreProperty(state);
			break;
		}
	}
	
	public void AddSoulCoreProperty(GameObject unit)
	{
		AddSoulCoreProperty(unit.GetComponent<State>());
	}
	
	public void AddSoulCoreProperty(State state)
	{
		if (!state.soulCore)
			return;
		
		state.soulCore.AddUnitProperty(propertyType, data);
	}
	
	//与作用加成相反
	public void ReduceUnitBaseProperty(GameObject unit)
	{
		ReduceUnitBaseProperty(unit.GetComponent<State>());
	}
	
	public void ReduceUnitBaseProperty(State state)
	{
		// Mirror of AddUnitBaseProperty. Both read data at call time, so a BuffData call between
		// them can change the amount reversed.
		switch (propertyType) {
		case PropertyType.atk:
			UnitBase.AttackReduce(state, data);
			break;
		case PropertyType.def:
			UnitBase.DefenseReduce(state, data);
			break;
		case PropertyType.atkSpd:
			UnitBase.AttackSpeedReduce(state, data);
			break;
		case PropertyType.movSpd:
			UnitBase.MoveSpeedReduce(state, data);
			break;
		case PropertyType.HP:
			UnitBase.HPMaxReduce(state, data);
			break;
		case PropertyType.HPRestore:
			UnitBase.HPRestoreReduce(state, data);
			break;
		case PropertyType.HPRateRestore:
			UnitBase.HPRateRestoreReduce(state, data);
			break;
		case PropertyType.MP:
			UnitBase.MPMaxReduce(state, data);
			break;
		case PropertyType.MPRestore:
			UnitBase.MPRestoreReduce(state, data);
			break;
		case PropertyType.MPRateRestore:
			UnitBase.MPRateRestoreReduce(state, data);
			break;
		case PropertyType.AP:
			UnitBase.APMaxReduce(state, data);
			break;
		case PropertyType.APRestore:
			UnitBase.APRestoreReduce(state, data);
			break;
		case PropertyType.miss:
			UnitBase.MissReduce(state, data);
			break;
		case PropertyType.atkMiss:
			UnitBase.AtkMissReduce(state, data);
			break;
		case PropertyType.knock:
			UnitBase.KnockReduce(state, data);
			break;
		case PropertyType.knoPower:
			UnitBase.KnockPowerReduce(state, data);
			break;
		case PropertyType.suckBlood:
			UnitBase.SuckBloodReduce(state, data);
			break;
		case PropertyType.magicDef:
			UnitBase.MagicDefenseReduce(state, data);
			break;
		case PropertyType.immune:
			UnitBase.ImmuneDamageReduce(state, data);
			break;
		case PropertyType.reduceCD:
			UnitBase.ReduceCDReduce(state, data);
			break;
		case PropertyType.skillDamage:
			UnitBase.SkillDamageReduce(state, data);
			break;
		default:
			ReduceSoulCoreProperty(state);
			break;
		}
	}
	
	public void ReduceSoulCoreProperty(GameObject unit)
	{
		ReduceSoulCoreProperty(unit.GetComponent<State>());
	}
	
	//如果不属于上方所涉及的属性
	public void ReduceSoulCoreProperty(State state)
	{
		if (!state.soulCore)
			return;
		
		state.soulCore.ReduceUnitProperty(propertyType, data);
	}
}
