/*
 * Computes a unit's combat stats and answers yes/no questions about whether a unit can attack, be
 * attacked, be damaged or take buffs, all from its State component. Every stat follows the same
 * pattern: a Base setter stores the raw value, Add and Reduce shift that base, and a private Magic
 * pass rebuilds the bonus from scratch by scanning state.buffList. The Magic pass then writes the
 * final value and refreshes the fight UI for that property. HP and MP regeneration add a Done step
 * that merges the flat part with a percentage part. Targeting checks end with a navmesh path test,
 * so units on unconnected navmesh areas cannot interact.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Every method here is static and works only on the State or GameObject passed in, so the class
/// keeps no data of its own between calls.
/// </summary>
public class UnitBase : MonoBehaviour {


	//---------判断状态方法-------------------
	//单位是否属于BuffTargets的范围
	public static bool IsBuffTarget(State state){

		// Only zero-or-less HP or the unrivaled flag exclude a unit; stunned, cloaked or no-attack
		// units can still be buff targets.
		if (state.HP <= 0 || state.IsUnrivaled)
			return false;
		
		return true;
	}
	//检查目标是单位
	public static bool IsUnit(GameObject data){
		
		// The layer is compared by its name, so this depends on a project layer named exactly
		// "Unit".
		if(LayerMask.LayerToName(data.layer)=="Unit")
			return true;
		return false;
		
	}
	
	//检查目标是集合点
	public static bool IsCustomMark(GameObject data){
		
		if(LayerMask.LayerToName(data.layer)=="customMark")
			return true;
		return false;
	}
	//单位能够攻击
	public static bool IsCanToAttack(GameObject unit){
		// The GameObject overloads look up State with GetComponent and pass it on, so the object
		// must carry a State component.
		return IsCanToAttack(unit.GetComponent<State>());
	}
	//检查状态是否能够攻击
	public static bool IsCanToAttack(State state){

		// The attacker side checks only the no-attack, stunned and dead flags; HP is not looked at
		// here.
		if(state.IsNoAtk || state.IsStunned || state.IsDead)
		{
			return false;
		}
		return true;
	}
	
	//单位是否可以被攻击
	public static bool IsCanBeAttack(GameObject unit){
		return IsCanBeAttack(unit.GetComponent<State>());
	}
	//单位是否可以被攻击
	public static bool IsCanBeAttack(State state){
		// A target needs positive HP and IsAidoing set, and must be none of cloaking, unrivaled or
		// dead; failing any one of the five rejects it.
		if(state.HP <= 0 || !state.IsAidoing 
			   || state.IsCloaking || state.IsUnrivaled || state.IsDead)
		{
			return false;
		}
		return true;

	}
	//简化 判断攻击目标可行性
	public static bool IsCanAttackTarget(State attacker, GameObject attacked)
	{
		return UnitBase.IsCanAttackTarget(attacker, attacked.GetComponent<State>());
	}
	public static bool IsCanAttackTarget(GameObject attacker, GameObject attacked)
	{
		return UnitBase.IsCanAttackTarget(attacker.GetComponent<State>(), attacked.GetComponent<State>());
	}
	//判断攻击目标可行性
	public static bool IsCanAttackTarget(State attacker, State attacked)
	{
		//攻击者的条件
		if(!UnitBase.IsCanToAttack(attacker))
		{
			return false;
		}
		//可攻击者的条件
		if (!UnitBase.IsCanBeAttack(attacked))
		{
			return false;
		}
		
		// The flag checks above return first, so the navmesh path calculation in IsLinkTransforms
		// only runs for pairs that already pass both sides.
		if (!UnitBase.IsLinkTransforms(attacker.transform, attacked.transform))
		{
			return false;
		}
		return true;
	}

	//能否被注目（通过敌方侦察获得该单位位置信息）
	public static bool IsCanLocking(GameObject unit){
		return IsCanLocking(unit.GetComponent<State>());
	}
	//检查状态是否能够被注目
	public static bool IsCanLocking(State state){

		// This uses the same rule as IsBuffTarget: positive HP and not unrivaled; cloaking does
		// not stop locking.
		if(state.HP <= 0 || state.IsUnrivaled)
		{
			return false;
		}
		return true;
	}
	//判断单位是否是镜像
	public static bool IsMirrorImage(GameObject unit)
	{
		// Mirror images and summons are recognised only by whether a MirrorImage or SummonUnit
		// component is present.
		if(unit.GetComponent<MirrorImage>())
			return true;
		return false;
	}
	public static bool IsSummoned(GameObject unit)
	{
		if(unit.GetComponent<SummonUnit>())
			return true;
		return false;
	}
	//检查状态是否可以被伤害
	public static bool IsCanDamaged(State self, GameObject damager){

		// Unlike IsCanBeAttack, damage ignores the cloaking, dead and IsAidoing flags; only HP,
		// unrivaled and the navmesh link decide.
		if(self.HP <= 0 || self.IsUnrivaled)
			return false;
		
	     //双方未通过navMesh连接时无法被伤害
		if(!IsLinkTransforms(self.transform, damager.transform ))
			return false;

		return true;
	}
	//尝试攻击目标
	public static bool IsLinkAttackTarget(State attacker, GameObject target){
		// This has a side effect: when the two are linked, it orders the attacker's controller to
		// attack. It does not run IsCanToAttack or IsCanBeAttack, so callers check those first.
		if(UnitBase.IsLinkTransforms(attacker.transform, target.transform))
		{
			attacker.monoCtrl.AttackUnit(target);
			return true;
		}
		return false;
	}
	//判断Transform双方是否连接，如果未连接则无法攻击、注目、施放技能等
	public static bool IsLinkTransforms(Transform source, Transform target){

		// Both ends need a NavMeshAgent. A unit without one is never linked, so it fails
		// IsCanAttackTarget, IsCanDamaged and IsLinkAttackTarget.
		NavMeshAgent sAgent = source.GetComponent<NavMeshAgent>();
		NavMeshAgent tAgent = target.GetComponent<NavMeshAgent>();

		if(!sAgent ||  !tAgent)
			return false;

		NavMeshPath path = new NavMeshPath();
		
		// The path uses the source agent's walkableMask, so areas the source cannot walk on count
		// as unlinked. Only the boolean result is used; the path object is never read.
		if(!NavMesh.CalculatePath(source.position, target.position, sAgent.walkableMask, path))
		{
			//没有计算出路径
			return false;
		}
		return true;

	}
	
	//---------单位基本状态层的基本参数数据进行更改-------------------

	//============HP 
	
	//HP上限设置基数赋值
	public static void HPMaxBase(State state, float data){
		// Current HP is set to the raw base, not base plus bonus, and HPMaxMagic then only
		// rebuilds HPMagic. UpdateFullState is not called here, unlike in Add and Reduce.
		state.HP = data;
		state.HPBase = data;
		HPMaxMagic(state);
	}
	
	//HP上限设置基数增加
	public static void HPMaxAdd(State state, float data){
		// The old cap is taken before the base changes so current HP can keep its ratio to the
		// cap. Example: base 100, flat bonus 20, HP 60; adding 30 gives newMax 150, so HP becomes
		// 60 × (1 + 30/120) = 75.
		float oldMax = state.HPBase + state.HPMagic;
		state.HPBase += data;
		HPMaxMagic(state);
		float newMax = state.HPBase + state.HPMagic;
		state.HP *= 1 + (newMax - oldMax) / oldMax;
		state.UpdateFullState();

	}
	//HP上限设置基数减少
	public static void HPMaxReduce(State state, float data){
		// This uses the same proportional scaling downward. With base 100, a flat bonus of 20 and
		// HP 60, reducing by 30 gives newMax 90, so HP becomes 60 × (1 − 30/120) = 45.
		float oldMax = state.HPBase + state.HPMagic;
		state.HPBase -=data;
		HPMaxMagic(state);
		float newMax = state.HPBase + state.HPMagic;
		state.HP *= 1 + (newMax - oldMax) / oldMax;
		state.UpdateFullState();
	}

	//HP上限加成计算
	public static void HPMaxMagic(State state){
		// HPMagic is zeroed and rebuilt from the whole buff list on every call, so calling it
		// again never counts a buff twice. Empty slots are skipped, and each filled slot must
		// carry BuffInfo.
		state.HPMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.HP){
					// Number buffs add flat HP. Percent buffs add data% of HPBase as it is right
					// now, so callers change the base before calling: 10 at 200 base gives +20.
					// Other data types add nothing.
					if(info.dataType == UnitSpace.DataType.number)
						state.HPMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.HPMagic += info.data * state.HPBase * 0.01f;
				}
			}
		}
		state.UITargetFightUpdate(UnitSpace.PropertyType.HP);
	}
	
	//HP基础回复
	public static void HPRestoreBase(State state, float data)
	{
		// HPRestore is set to the raw value and only HPRestoreMagic is rebuilt. HPRestoreDone is
		// not called, so the bonus and rate parts are missing until an Add, Reduce or
		// HPRateRestore call runs it.
		state.HPRestore = data;
		state.HPRestoreBase = data;
		HPRestoreMagic(state);
	}
	//HP回复增加
	public static void HPRestoreAdd(State state, float data){
		state.HPRestoreBase += data;
		HPRestoreMagic(state);
		HPRestoreDone(state);
	}
	//HP回复减少
	public static void HPRestoreReduce(State state, float data){
		state.HPRestoreBase -= data;
		HPRestoreMagic(state);
		HPRestoreDone(state);
	}
	//HP回复完成合并
	public static void HPRestoreDone(State state){
		// The final regen is flat base plus buff bonus plus a percentage of current HP plus base
		// HP. Example: base 2, bonus 1, HP 50, HPBase 100, rate 2 gives 3 + 150 × 0.02 = 6.
		state.HPRestore = state.HPRestoreBase + state.HPRestoreMagic 
				+ (state.HP + state.HPBase) * state.HPRateRestore * 0.01f;
		state.UITargetFightUpdate(UnitSpace.PropertyType.HPRestore);
		// Regen is switched on after every merge. This call is not guarded by
		// Application.isPlaying, unlike the MP version.
		state.EnableStateRestoreHP();
	}
	
	//HP回复增益
	private static void HPRestoreMagic(State state){
		state.HPRestoreMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.HPRestore){
					if(info.dataType == UnitSpace.DataType.number)
						state.HPRestoreMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.HPRestoreMagic += info.data * state.HPRestoreBase * 0.01f;
				}
			}
		}
	}
	
	//百分比HP回复基础
	public static void HPRateRestoreBase(State state, float data)
	{
		// HPRateRestoreMagic writes the final HPRateRestore, which HPRestoreDone then reads, so
		// the two calls must stay in this order.
		state.HPRateRestore = data;
		state.HPRateRestoreBase = data;
		HPRateRestoreMagic(state);
		HPRestoreDone(state);
	}
	//百分比HP回复增加
	public static void HPRateRestoreAdd(State state, float data){
		state.HPRateRestoreBase += data;
		HPRateRestoreMagic(state);
		HPRestoreDone(state);
	}
	//百分比HP回复减少
	public static void HPRateRestoreReduce(State state, float data){
		state.HPRateRestoreBase -= data;
		HPRateRestoreMagic(state);
		HPRestoreDone(state);
	}
	//百分比HP加成计算
	private static void HPRateRestoreMagic(State state){
		// Rate buffs are summed as raw data without checking dataType, so a percent-typed buff
		// here adds its number directly.
		state.HPRateRestoreMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.HPRateRestore){
					state.HPRateRestoreMagic += info.data;
				}
			}
		}
		state.HPRateRestore = state.HPRateRestoreBase + state.HPRateRestoreMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.HPRateRestore);

	}
	//============MP 

	//MP上限基数赋值
	public static void MPMaxBase(State state, float data){
		// MP repeats the HP scheme: setting the base refills MP to the raw base, and Add and
		// Reduce rescale current MP by the cap ratio.
		state.MP = data;
		state.MPBase = data;
		MPMaxMagic(state);
	}
	//MP上限设置基数增加
	public static void MPMaxAdd(State state, float data){
		float oldMax = state.MPBase + state.MPMagic;
		state.MPBase += data;
		MPMaxMagic(state);
		float newMax = state.MPBase + state.MPMagic;
		// This is the same ratio as HPMaxAdd. Example: cap 80 rising to 100 multiplies MP by 1.25.
		state.MP *= 1 + (newMax - oldMax) / oldMax;
		state.UpdateFullState();
	}
	//MP上限设置基数减少
	public static void MPMaxReduce(State state, float data){
		float oldMax = state.MPBase + state.MPMagic;
		state.MPBase -=data;
		MPMaxMagic(state);
		float newMax = state.MPBase + state.MPMagic;
		state.MP *= 1 + (newMax - oldMax) / oldMax;
		state.UpdateFullState();
	}
	
	//MP上限加成计算
	public static void MPMaxMagic(State state){
		
		state.MPMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.MP){
					
					if(info.dataType == UnitSpace.DataType.number)
						state.MPMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.MPMagic += info.data * state.MPBase * 0.01f;
				}
			}
		}
		state.UITargetFightUpdate(UnitSpace.PropertyType.MP);
	}
	
	//MP基础回复
	public static void MPRestoreBase(State state, float data)
	{
		state.MPRestore = data;
		state.MPRestoreBase = data;
		MPRestoreMagic(state);
	}
	//MP回复增加
	public static void MPRestoreAdd(State state, float data){
		state.MPRestoreBase += data;
		MPRestoreMagic(state);
		MPRestoreDone(state);
	}
	//MP回复减少
	public static void MPRestoreReduce(State state, float data){
		state.MPRestoreBase -= data;
		MPRestoreMagic(state);
		MPRestoreDone(state);
	}
	//MP回复完成合并
	public static void MPRestoreDone(State state){
		state.MPRestore = state.MPRestoreBase + state.MPRestoreMagic 
				+ (state.MP + state.MPBase) * state.MPRateRestore * 0.01f;
		state.UITargetFightUpdate(UnitSpace.PropertyType.MPRestore);
		// Regen is only switched on in play mode, so running this in the editor only updates the
		// numbers and the UI.
		if(Application.isPlaying)
			state.EnableStateRestoreMP();
	}
	
	//MP回复增益
	private static void MPRestoreMagic(State state){
		state.MPRestoreMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.MPRestore){
					if(info.dataType == UnitSpace.DataType.number)
						state.MPRestoreMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.MPRestoreMagic += info.data * state.MPRestoreBase * 0.01f;
				}
			}
		}
	}
	
	//百分比MP回复基础
	public static void MPRateRestoreBase(State state, float data)
	{
		state.MPRateRestore = data;
		state.MPRateRestoreBase = data;
		MPRateRestoreMagic(state);
		MPRestoreDone(state);
	}
	//百分比MP回复增加
	public static void MPRateRestoreAdd(State state, float data){
		state.MPRateRestoreBase += data;
		MPRateRestoreMagic(state);
		MPRestoreDone(state);
	}
	//百分比MP回复减少
	public static void MPRateRestoreReduce(State state, float data){
		state.MPRateRestoreBase -= data;
		MPRateRestoreMagic(state);
		MPRestoreDone(state);
	}
	//百分比MP加成计算
	private static void MPRateRestoreMagic(State state){
		state.MPRateRestoreMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.MPRateRestore){
					state.MPRateRestoreMagic += info.data;
				}
			}
		}
		state.MPRateRestore = state.MPRateRestoreBase + state.MPRateRestoreMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.MPRateRestore);

	}
	//============AP
	
	//AP上限基数赋值
	public static void APMaxBase(State state, float data){
		state.AP = data;
		state.APBase = data;
		APMaxMagic(state);
	}
	//AP上限设置基数增加
	public static void APMaxAdd(State state, float data){
		// AP Add and Reduce do not rescale current AP. APMaxMagic only lowers AP when it is above
		// the new cap, so raising the cap leaves AP where it was.
		state.APBase += data;
		APMaxMagic(state);
	}
	//AP上限设置基数减少
	public static void APMaxReduce(State state, float data){
		state.APBase -=data;
		APMaxMagic(state);
	}
	
	//AP上限加成计算
	public static void APMaxMagic(State state){
		state.APMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.AP){
					if(info.dataType == UnitSpace.DataType.number)
						state.APMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.APMagic += info.data * state.APBase * 0.01f;
				}
			}
		}
		// Example: AP 50, base dropped to 30, no bonus; AP is clipped to 30. If the cap rises
		// instead, AP is left unchanged.
		if(state.AP > state.APBase + state.APMagic)
			state.AP = state.APBase + state.APMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.AP);

	}
	
	//AP基础回复
	public static void APRestoreBase(State state, float data)
	{
		// APRestoreMagic writes the final APRestore itself, so AP regen needs no separate Done
		// step.
		state.APRestore = data;
		state.APRestoreBase = data;
		APRestoreMagic(state);
	}
	//AP回复增加
	public static void APRestoreAdd(State state, float data){
		state.APRestoreBase += data;
		APRestoreMagic(state);
	}
	//AP回复减少
	public static void APRestoreReduce(State state, float data){
		state.APRestoreBase -= data;
		APRestoreMagic(state);
	}
	
	//AP回复增益
	public static void APRestoreMagic(State state){
		state.APRestoreMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.APRestore){
					
					if(info.dataType == UnitSpace.DataType.number)
						state.APRestoreMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.APRestoreMagic += info.data * state.APRestoreBase * 0.01f;
				}
			}
		}
		state.APRestore = state.APRestoreBase + state.APRestoreMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.APRestore);
	}

	//============Knock击退
	
	//击退力基础数值赋值
	public static void KnockPowerBase(State state, float data)
	{
		state.knoPower = data;
		state.knoPowerBase = data;
		KnockPowerMagic(state);
	}
	//击退力增加
	public static void KnockPowerAdd(State state, float data){
		state.knoPowerBase += data;
		KnockPowerMagic(state);
	}
	//击退力减少
	public static void KnockPowerReduce(State state, float data){
		state.knoPowerBase -= data;
		KnockPowerMagic(state);
	}
	
	//击退力增益
	private static void KnockPowerMagic(State state){
		state.knoPowerMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				// Knock power buffs are summed as raw data with no percent handling.
				if(info.propertyType == UnitSpace.PropertyType.knoPower){
					state.knoPowerMagic += info.data;
				}
			}
		}
		
		state.knoPower = state.knoPowerBase + state.knoPowerMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.knoPower);
	}
	
	//魔法防御
	//魔法防御基础数值赋值
	public static void MagicDefenseBase(State state, float data)
	{
		state.magicDef = data;
		state.magicDefBase = data;
		MagicDefenseMagic(state);
	}
	//魔法防御增加
	public static void MagicDefenseAdd(State state, float data){
		state.magicDefBase += data;
		MagicDefenseMagic(state);
	}
	//魔法防御减少
	public static void MagicDefenseReduce(State state, float data){
		state.magicDefBase -= data;
		MagicDefenseMagic(state);
	}
	
	//魔法防御加成计算
	private static void MagicDefenseMagic(State state){
		state.magicDefMagic = 0;
		float positive = 0;
		float negative = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				// For magic defense only one buff counts on each side. The variable named negative
				// keeps the largest value above zero, and the one named positive keeps the lowest
				// value at or below zero; the two are added.
				if(info.propertyType == UnitSpace.PropertyType.magicDef){
					if(info.data > 0){
						if(info.data > negative){
							negative = info.data;
						}
					}
					else{
						if(info.data < positive){
							positive = info.data;
						}
					}
						
				}
			}
		}
		// Example: buffs 10, 25, −5 and −15 give negative 25 and positive −15, so magicDefMagic is
		// 10.
		state.magicDefMagic = negative + positive;
		state.magicDef = state.magicDefBase + state.magicDefMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.magicDef);
	}
	
	//免疫/免除伤害
	//免疫伤害基础数值赋值
	public static void ImmuneDamageBase(State state, float data)
	{
		state.immune = data;
		state.immuneBase = data;
		ImmuneDamageMagic(state);
	}
	//免疫伤害增加
	public static void ImmuneDamageAdd(State state, float data){
		state.immuneBase += data;
		ImmuneDamageMagic(state);
	}
	//免疫伤害减少
	public static void ImmuneDamageReduce(State state, float data){
		state.immuneBase -= data;
		ImmuneDamageMagic(state);
	}
	//免疫伤害加成计算
	private static void ImmuneDamageMagic(State state){
		state.immuneMagic = 0;
		float valueImmune = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				
				if(info.propertyType == UnitSpace.PropertyType.immune){
					// Immune bonus is the single largest positive buff, not a sum. It starts at 0,
					// so buffs of zero or less never lower it.
					if(info.data > valueImmune){
						valueImmune = info.data;
					}
				}	
			}
		}
		
		state.immuneMagic = valueImmune;
		state.immune = state.immuneBase + state.immuneMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.immune);
	}
	
	//减CD

	//减CDbase
	public static void ReduceCDBase(State state, float data)
	{
		state.reduceCD = data;
		state.reduceCDBase = data;
		ReduceCDMagic(state);
	}
	//减CD增加
	public static void ReduceCDAdd(State state, float data){
		state.reduceCDBase += data;
		ReduceCDMagic(state);
	}
	//减CD减少
	public static void ReduceCDReduce(State state, float data){
		state.reduceCDBase -= data;
		ReduceCDMagic(state);
	}
	//减CD加成计算
	private static void ReduceCDMagic(State state){
		state.reduceCDMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.reduceCD){
					// Reduce-CD buffs are summed as raw data regardless of dataType.
					state.reduceCDMagic += info.data;
				}
			}
		}
		state.reduceCD = state.reduceCDBase + state.reduceCDMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.reduceCD);

	}
	//============Ats
	
	//攻击力基础数值
	public static void AttackBase(State state, float data)
	{
		state.atk = data;
		state.atkBase = data;
		AttackMagic(state);
	}
	//攻击力增加
	public static void AttackAdd(State state, float data){
		state.atkBase += data;
		AttackMagic(state);
	}
	//攻击力减少
	public static void AttackReduce(State state, float data){
		state.atkBase -= data;
		AttackMagic(state);
	}
	
	//攻击力增益
	private static void AttackMagic(State state){
		state.atkMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				// Buffs whose skillEffect is basis are skipped, so they never feed the attack
				// bonus.
				if(info.skillEffect == UnitSpace.SkillEffect.basis)
				{
					continue;
				}
				if(info.propertyType == UnitSpace.PropertyType.atk){
					if(info.dataType == UnitSpace.DataType.number){
						state.atkMagic += info.data;
					}else if(info.dataType == UnitSpace.DataType.percent){
						state.atkMagic += info.data * state.atkBase * 0.01f;
					}
				}
			}
		}
		state.atk = state.atkBase + state.atkMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.atk);
	}
	
	//攻击速度基础数值
	public static void AttackSpeedBase(State state, float data)
	{
		state.atkSpd = data;
		state.atkSpdBase = data;
		// Setting the base clears the prop and magic parts, so buff-driven attack speed stays zero
		// until AttackSpeedMagic runs again.
		state.atkSpdMagic = 0;
		state.atkSpdProp = 0;
		AttackSpeedData(state, 0, 0);
	}

	//攻击速度增加
	public static void AttackSpeedAdd(State state, float data){
		state.atkSpdBase += data;
		// Add and Reduce reuse the stored prop and magic values rather than rescanning buffs, so
		// buff changes need an explicit AttackSpeedMagic call.
		AttackSpeedData(state, state.atkSpdProp, state.atkSpdMagic);
	}
	//攻击速度减少
	public static void AttackSpeedReduce(State state, float data){
		state.atkSpdBase -= data;
		AttackSpeedData(state, state.atkSpdProp, state.atkSpdMagic);
	}
	//额外攻击速度增加
	public static void AttackSpeedPropAdd(State state, float data){
		state.atkSpdProp += data;
		AttackSpeedData(state, state.atkSpdProp, state.atkSpdMagic);
	}
	//额外攻击速度减少
	public static void AttackSpeedPropReduce(State state, float data){
		state.atkSpdProp -= data;
		AttackSpeedData(state, state.atkSpdProp, state.atkSpdMagic);
	}
	//攻击速度增益
	public static void AttackSpeedMagic(State state){
		state.atkSpdMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.skillEffect == UnitSpace.SkillEffect.basis)
				{
					continue;
				}
				if(info.propertyType == UnitSpace.PropertyType.atkSpd){
					// Only number-typed attack speed buffs count; any other data type is logged
					// and skipped.
					if(info.dataType == UnitSpace.DataType.number){
						state.atkSpdMagic += info.data;
					}
					else{
						Debug.Log(info.name + "DataType of AtkSpd is error");
					}
				}
			}
		}
		AttackSpeedData(state, state.atkSpdProp, state.atkSpdMagic);
	}
	
	//convert SpdSize to AspdData
	public static void AttackSpeedData(State state, float propData, float magicData){
		//计算出总百分比数据
		state.atkSpdSize = state.atkSpdBase + propData + magicData;
		
		//检查攻击速度是否越界
		if(state.atkSpdSize > Data.atkSpdMax)
			state.atkSpdSize = Data.atkSpdMax;
		// The upper clamp runs first and this lower one second. The clamped size is a percentage:
		// at 200 the interval is Data.atkSpdBase / 2, and atkSpd is its reciprocal.
		if(state.atkSpdSize < Data.atkSpdMin)
			state.atkSpdSize = Data.atkSpdMin;
		//转化为时间数据
		state.atkSpdData = 	Data.atkSpdBase / (state.atkSpdSize * 0.01f);
		//将时间数据转化为频率（1/s）（挂起使用）
		state.atkSpd = 1 / state.atkSpdData;

		//如果处于攻击状态中，并且自身可见时，标记需要重设攻击动画速度（有的Armature没有动画）
		if(state.IsAttack && state.IsOnScren && state.armature){
			// Only a flag is set here. Where the animation speed is actually reset depends on
			// whatever reads IsRsAniSpd. Units off screen or not attacking are not flagged.
			Animator ctrl = state.armature.GetComponent<Animator>();
			if(ctrl){
				state.IsRsAniSpd = true;
			}
		}
		state.UITargetFightUpdate(UnitSpace.PropertyType.atkSpd);
	}
	
	
	//Defense
	
	//防御力基础数值赋值
	public static void DefenseBase(State state, float data)
	{
		state.def = data;
		state.defBase = data;
		DefenseMagic(state);
	}
	//防御力增加
	public static void DefenseAdd(State state, float data){
		state.defBase += data;
		DefenseMagic(state);
	}
	//防御力减少
	public static void DefenseReduce(State state, float data){
		state.defBase -= data;
		DefenseMagic(state);
	}

	//防御力加成计算
	private static void DefenseMagic(State state){
		state.defMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				// Defense uses the same number-or-percent sum as HP, with percent measured against
				// defBase.
				if(info.propertyType == UnitSpace.PropertyType.def){
					if(info.dataType == UnitSpace.DataType.number)
						state.defMagic += info.data;
					else if(info.dataType == UnitSpace.DataType.percent)
						state.defMagic += info.data * state.defBase * 0.01f;
				}
			}
		}
		state.def = state.defBase + state.defMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.def);
	}
	
	//MoveSpeed

	//移动速度基础数值
	public static void MoveSpeedBase(State state, float data)
	{
		state.movSpd = data;
		state.movSpdBase = data;
		MoveSpeedMagic(state);
	}

	//移动速度增加
	public static void MoveSpeedAdd(State state, float data){
		state.movSpdBase += data;
		MoveSpeedMagic(state);
	}
	//移动速度减少
	public static void MoveSpeedReduce(State state, float data){
		state.movSpdBase -= data;
		MoveSpeedMagic(state);
	}
	
	//移动速度增益
	private static void MoveSpeedMagic(State state){
		state.movSpdMagic = 0;
		float positive = 0;
		float negative = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.movSpd){
					if(info.dataType == UnitSpace.DataType.number){
						// Among number-typed move speed buffs only the largest positive one
						// counts. Percent buffs are all summed against movSpdBase. Example: base
						// 200, number buffs 10 and 30, percent −20 gives 30 − 40, so movSpd is
						// 190.
						if(info.data > positive){
							positive = info.data;
						}
					}
					else if(info.dataType == UnitSpace.DataType.percent){
						negative += info.data * state.movSpdBase * 0.01f;
					}
				}
			}
		}
		state.movSpdMagic = positive + negative;
		state.movSpd = state.movSpdBase + state.movSpdMagic;
		
		// The stat value is also converted through Data.MoveSpeed into movSpdData, which is stored
		// separately from movSpd.
		state.movSpdData = Data.MoveSpeed(state.movSpd);
		
		state.UITargetFightUpdate(UnitSpace.PropertyType.movSpd);
	}
	
	
	//DamageRange 伤害范围（触发有效伤害的角度）
	
	//伤害范围基础数值赋值
	public static void DamageRangeBase(State state, float data)
	{
		state.damRange = data;
		state.damRangeBase = data;
		// DamageRangeMagic writes an unclamped damRange, and DamageRangeData then clamps it, so
		// this order matters.
		DamageRangeMagic(state);
		DamageRangeData(state);
	}
	//伤害范围增加
	public static void DamageRangeAdd(State state, float data){
		state.damRangeBase += data;
		DamageRangeMagic(state);
		DamageRangeData(state);
	}
	//伤害范围减少
	public static void DamageRangeReduce(State state, float data){
		state.damRangeBase -= data;
		DamageRangeMagic(state);
		DamageRangeData(state);
	}
	
	//对伤害范围进行限制
	public static void DamageRangeData(State state){
		// The attack range caps the damage range first, then melee units are capped at 180.
		// Example: melee, atkRange 270, damRange 300 gives 270, then 180.
		if(state.damRange > state.atkRange){		//伤害范围不能大于攻击范围
			state.damRange = state.atkRange;
		}
		//近战单位 伤害范围限制
		if(!state.isRemote && state.damRange > 180){
			state.damRange = 180;
		}
		// Only the clamped damRange is converted through Data.DamageRange into damRangeData.
		state.damRangeData = Data.DamageRange(state.damRange);

	}
	
	//伤害范围加成计算
	public static void DamageRangeMagic(State state){
		state.damRangeMagic = 0;
		float valueRange = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.damRange){
					// The largest positive range buff wins, and lower or non-positive ones are
					// ignored.
					if(info.data > valueRange){
						valueRange = info.data;
					}
				}
			}
		}
		
		state.damRangeMagic = valueRange;
		state.damRange = state.damRangeBase + state.damRangeMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.damRange);
	}
	
	//============suckBlood 吸血参数
	
	//suckBlood基础数值赋值
	public static void SuckBloodBase(State state, float data)
	{
		state.suckBlood = data;
		state.suckBloodBase = data;
		SuckBloodMagic(state);
	}
	//suckBlood增加
	public static void SuckBloodAdd(State state, float data){
		state.suckBloodBase += data;
		SuckBloodMagic(state);
	}
	//suckBlood减少
	public static void SuckBloodReduce(State state, float data){
		state.suckBloodBase -= data;
		SuckBloodMagic(state);
	}
	
	//suckBlood增益
	private static void SuckBloodMagic(State state){
		state.suckBloodMagic = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.suckBlood){
					// Lifesteal buffs are summed as raw data with no percent handling.
					state.suckBloodMagic += info.data;
				}
			}
		}
		
		state.suckBlood = state.suckBloodBase + state.suckBloodMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.suckBlood);
	}
	
	//============SkillDamage
	
	//技能伤害基础数值赋值
	public static void SkillDamageBase(State state, float data)
	{
		state.skillDamage = data;
		state.skillDamageBase = data;
		SkillDamageMagic(state);
	}
	//技能伤害增加
	public static void SkillDamageAdd(State state, float data){
		state.skillDamageBase += data;
		SkillDamageMagic(state);
	}
	//技能伤害减少
	public static void SkillDamageReduce(State state, float data){
		state.skillDamageBase -= data;
		SkillDamageMagic(state);
	}
	//技能伤害增益
	private static void SkillDamageMagic(State state){
		state.skillDamageMagic = 0;
		float temp = 1.0f;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.skillDamage){
					// Skill damage buffs stack multiplicatively. Buffs of 20 and 50 give temp 0.8
					// × 0.5 = 0.4, so the bonus is 60, not 70.
					temp *= 1 - info.data * 0.01f ;
				}
			}
		}
		state.skillDamageMagic = (1 - temp) * 100;

		state.skillDamage = state.skillDamageBase + state.skillDamageMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.skillDamage);
	}
	
	
	//============KnockDamage	击飞抗性（百分比减少击飞概率）
	
	//击飞抗性基础数值赋值
	public static void KnockBase(State state, float data)
	{
		state.knock = data;
		state.knockBase = data;
		KnockMagic(state);
	}
	//击飞抗性增加
	public static void KnockAdd(State state, float data){
		state.knockBase += data;
		KnockMagic(state);
	}
	//击飞抗性减少
	public static void KnockReduce(State state, float data){
		state.knockBase -= data;
		KnockMagic(state);
	}
	//击飞抗性增益
	private static void KnockMagic(State state){
		state.knockMagic = 0;
		float temp = 1.0f;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.knock){
					// Knock resistance stacks the same way as skill damage: each buff is a
					// percentage applied to what is left after the others.
					temp *= 1 - info.data * 0.01f ;
				}
			}
		}
		state.knockMagic = (1 - temp) * 100;
		
		state.knock = state.knockBase + state.knockMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.knock);
	}
	
	
	//============Miss 闪避率
	
	//闪避率基础数值赋值
	public static void MissBase(State state, float data)
	{
		state.miss = data;
		state.missBase = data;
		MissMagic(state);
	}
	//闪避率增加
	public static void MissAdd(State state, float data){
		state.missBase += data;
		MissMagic(state);
	}
	//闪避率减少
	public static void MissReduce(State state, float data){
		state.missBase -= data;
		MissMagic(state);
	}
	
	//闪避率加成计算
	private static void MissMagic(State state){
		state.missMagic = 0;
		float valueMiss = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.miss){
					// Only the highest positive dodge buff counts; buffs do not add up.
					if(info.data > valueMiss){
						valueMiss = info.data;
					}
				}
			}
		}
		
		state.missMagic = valueMiss;
		state.miss = state.missBase + state.missMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.miss);
	}
	
	//============AtkMiss 攻击失手率
	
	//攻击失手率基础数值赋值
	public static void AtkMissBase(State state, float data)
	{
		state.atkMiss = data;
		state.atkMissBase = data;
		AtkMissMagic(state);
	}
	//攻击失手率增加
	public static void AtkMissAdd(State state, float data){
		state.atkMissBase += data;
		AtkMissMagic(state);
	}
	//攻击失手率减少
	public static void AtkMissReduce(State state, float data){
		state.atkMissBase -= data;
		AtkMissMagic(state);
	}
	
	//攻击失手率加成计算
	private static void AtkMissMagic(State state){
		state.atkMissMagic = 0;
		float valueMiss = 0;
		for(int i = 0; i < state.buffList.Length; i++){
			if(state.buffList[i]){
				BuffInfo info = state.buffList[i].GetComponent<BuffInfo>();
				if(info.propertyType == UnitSpace.PropertyType.atkMiss){
					// Attack-miss also takes only the single highest positive buff, so no buff can
					// lower atkMiss below atkMissBase.
					if(info.data > valueMiss){
						valueMiss = info.data;
					}
				}
			}
		}
		
		state.atkMissMagic = valueMiss;
		state.atkMiss = state.atkMissBase + state.atkMissMagic;
		state.UITargetFightUpdate(UnitSpace.PropertyType.atkMiss);
	}

}
