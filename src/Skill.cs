/*
 * Builds game objects for skills, magic, effects, sounds, lightning lines, items and weapons from
 * prefabs loaded by name out of Resources folders, and wires them to units through each unit's
 * State component. Visual and sound helpers instantiate a prefab and parent it to one of three
 * places: a unit, a body point found by Unit.FindEffectPoint, or Data.levelBase. Many of them also
 * attach an AutoDestroyTime lifetime, and effects attached to a unit are registered with
 * State.EffectListAdd. Item and weapon pickup runs in a fixed order: a condition check returns a
 * status string, an optional pickup trigger runs, the object is equipped into the first free grid
 * slot, its effects are queued through SKILL_ADD, and the data is saved. Merging checks a series
 * of compatibility rules and then builds a fresh item or weapon whose adds string joins the adds
 * strings of both source skills.
 */
using UnityEngine;
using System.IO;
using UnitSpace;

/// <summary>
/// <para>说明：用于制造技能的各种功能，所有的静态方法都可以全局调用</para>
/// <para>分区：魔法技能区</para> <para>MAGIC,技能光环区</para> <para>Halo,特效制造区</para>         <para>Effect</para>
/// <para>声音特效区</para>       <para>Sound,雷电效果区</para> <para>Lightning,物品区</para>       <para>ITEM</para>
/// <para>武器区</para>           <para>WEAPON,技能区</para>    <para>SKILL,制造方法区</para>      <para>CreateFunction
/// </para>
/// </summary>
public class Skill : MonoBehaviour {

	//_______________________________________________________________________________________
	//Skill_MAGIC__//魔法技能区//___________________________________________________________//
	//_______________________________________________________________________________________
	private static GameObject MAGIC_CREATE (State state, string typeName) {		//魔法的创建 通用
		// Every MAGIC_UNIT overload goes through here. The prefab comes from
		// Resources/BuffMagic/typeName, and there is no null check, so that prefab must exist
		// before Instantiate is called.
		GameObject magic = (GameObject)Instantiate (Resources.Load ("BuffMagic/" + typeName));
		// The magic is parented under the target's triggerCtrl rather than under the unit itself,
		// so state.triggerCtrl must be set on any unit that receives magic.
		magic.transform.parent = state.triggerCtrl.transform;
		magic.name = typeName;
		SkillMagic CMagic = magic.GetComponent <SkillMagic> ();
		// SkillMagic is optional on the prefab. When it is present, the target unit's object is
		// registered with it before the magic is returned.
		if (CMagic) {
			CMagic.AddTargetMagic (state.gameObject);
		}
		return magic;
	}

	public static GameObject MAGIC_UNIT (GameObject target, string typeName, float delay) {		//单位魔法
		// Each overload follows the same order: create the magic, mark it isDelete, optionally
		// fill data and/or speller and skill, start DelayBuffTiming, and finally hand it to
		// State.AddUnitBuff.
		State state = target.GetComponent <State> ();
		GameObject magic = MAGIC_CREATE (state, typeName);
		BuffInfo buffInfo = magic.GetComponent <BuffInfo> ();
		buffInfo.isDelete = true;
		// The timing is started with both the target and the caller's delay, after every field on
		// BuffInfo has been filled in.
		buffInfo.DelayBuffTiming (target, delay);
		state.AddUnitBuff (magic);
		return magic;
	}

	public static GameObject MAGIC_UNIT (GameObject target, string typeName, float data, float delay) {		//单位魔法（附带数据）
		State state = target.GetComponent <State> ();
		GameObject magic = MAGIC_CREATE (state, typeName);
		BuffInfo buffInfo = magic.GetComponent <BuffInfo> ();
		buffInfo.isDelete = true;
		// The extra value is stored before the timer starts, the same as in the other overloads,
		// so the buff already carries it when timing begins.
		buffInfo.data = data;
		buffInfo.DelayBuffTiming (target, delay);
		state.AddUnitBuff (magic);
		return magic;
	}

	public static GameObject MAGIC_UNIT (GameObject target, string typeName, 
										 float delay, GameObject speller, GameObject skill) {		//单位魔法（附带释放者+技能）
		State state = target.GetComponent <State> ();
		GameObject magic = MAGIC_CREATE (state, typeName);
		BuffInfo buffInfo = magic.GetComponent <BuffInfo> ();
		buffInfo.isDelete = true;
		// BaseData records the casting unit and the skill object on the buff before its timing
		// starts.
		buffInfo.BaseData (speller, skill);
		buffInfo.DelayBuffTiming (target, delay);
		state.AddUnitBuff (magic);
		return magic;
	}

	public static GameObject MAGIC_UNIT (GameObject target, string typeName,
										 float data, float delay, GameObject speller, GameObject skill) {		//单位魔法（附带数据 释放者+技能）
		State state = target.GetComponent <State> ();
		GameObject magic = MAGIC_CREATE (state, typeName);
		BuffInfo buffInfo = magic.GetComponent <BuffInfo> ();
		buffInfo.isDelete = true;
		buffInfo.data = data;
		// This overload combines both variants: data is assigned first, then the speller and
		// skill, and only then is timing started.
		buffInfo.BaseData (speller, skill);
		buffInfo.DelayBuffTiming (target, delay);
		state.AddUnitBuff (magic);
		return magic;
	}
	//_______________________________________________________________________________________
	//Skill_Halo__//技能光环区//____________________________________________________________//
	//_______________________________________________________________________________________
	public static GameObject MAGIC_Halo (GameObject target,string maName, float range) {		//技能光环
		// A halo sits directly on the target rather than under its triggerCtrl, and it is not
		// passed to AddUnitBuff or EffectListAdd.
		GameObject magic = (GameObject)Instantiate (Resources.Load ("BuffMagic/" + maName));
		magic.transform.parent = target.transform;
		magic.transform.localPosition = Vector3.zero;
		// The range is converted once through Data.YardToRange, and the same value is used for all
		// three axes, so the halo scales uniformly around the unit's origin.
		float delta = Data.YardToRange (range);
		magic.transform.localScale = new Vector3 (delta, delta, delta);
		return magic;
	}
	//_______________________________________________________________________________________
	//Skill_Effect__//特效制造区//__________________________________________________________//
	//_______________________________________________________________________________________
	public static GameObject EffectUnit (GameObject target, string type, Transform point) {		//单位特效 
		// This convenience overload only resolves the State component, then attaches the effect to
		// the given transform.
		return EffectUnit (target.GetComponent <State> (), type, point);
	}

	public static GameObject EffectUnit (State state, string type, Transform point) {		//单位特效 
		// The effect is named after its type so that EffectDelete can later find it as a direct
		// child of the attach point by that same name.
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.name = type;
		effect.transform.parent = point;
		effect.transform.localPosition = Vector3.zero;
		// The local position is zeroed and the rotation is copied from the point, so the effect
		// starts exactly on the attach point and faces the same way.
		effect.transform.rotation = point.rotation;
		// Registering the effect lets the unit's State keep a list of the effects hanging on it.
		state.EffectListAdd (effect);
		return effect;
	}

	public static GameObject EffectUnit (State state, string type, string body) {
		// Overloads without isBone pass false through to Unit.FindEffectPoint.
		return EffectUnit (state, type, body, false);
	}

	public static GameObject EffectUnit (GameObject target, string type, string body) {
		return EffectUnit (target.GetComponent <State> (), type, body, false);
	}
	
	public static GameObject EffectUnit (GameObject target, string type, string body, bool isBone) {
		return EffectUnit (target.GetComponent <State> (), type, body, isBone);
	}
	
	public static GameObject EffectUnit (State state, string type, string body, bool isBone) {
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.name = type;
		// The attach transform is chosen by body name, with isBone passed to the lookup unchanged.
		// The same lookup is shared by EffectDelete, so creation and deletion find the same
		// parent.
		Transform point = Unit.FindEffectPoint (state, body, isBone);
		effect.transform.parent = point;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.rotation = point.rotation;
		state.EffectListAdd (effect);
		return effect;
	}

	public static GameObject EffectUnit (GameObject target, string type, float lastTime, string body) {
		// This is the same as the string-body overload, except that it adds a lifetime of lastTime
		// through AutoDestroyTime.
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.name = type;
		State state = target.GetComponent <State> ();
		Transform point = Unit.FindEffectPoint (state, body, false);
		effect.transform.parent = point;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.rotation = point.rotation;
		// AutoDestroyTime with deleteTime limits how long the attached effect lasts.
		AutoDestroyTime timer = effect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		state.EffectListAdd (effect);
		return effect;
	}

	public static GameObject EffectUnit (GameObject target, string type, float lastTime, string body, bool isBone) {
		// This combines the timed variant with an explicit isBone lookup.
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.name = type;
		State state = target.GetComponent <State> ();
		Transform point = Unit.FindEffectPoint (state, body, isBone);
		effect.transform.parent = point;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.rotation = point.rotation;
		AutoDestroyTime timer = effect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		state.EffectListAdd (effect);
		return effect;
	}

	public static GameObject EffectUnit (GameObject target, GameObject type, string body) {		//物体魔法
		// This variant takes a prefab object instead of a Resources name, and the new object takes
		// the prefab's name.
		State state = target.GetComponent <State> ();
		Transform point = Unit.FindEffectPoint (state, body, false);
		// The effect is instantiated at the body point's world position with the unit's rotation,
		// rather than being zeroed under the point.
		GameObject effect = (GameObject)Instantiate (type, point.position, target.transform.rotation);
		effect.name = type.name;
		// MagicOwner records the unit the effect was spawned on.
		MagicOwner owner = effect.AddComponent <MagicOwner> ();
		owner.owner = target;
		state.EffectListAdd (effect);
		// Assigning the parent keeps the world position and rotation set at Instantiate, so the
		// effect then follows the body point from that pose.
		effect.transform.parent = point;
		state.EffectListAdd (effect);
		return effect;
	}

	public static GameObject EffectUnit (GameObject target, GameObject type, string body, bool isBone) {
		State state = target.GetComponent <State> ();
		Transform point = Unit.FindEffectPoint (state, body, isBone);
		// As in the overload above, the effect starts in world space at the point and is parented
		// afterwards.
		GameObject effect = (GameObject)Instantiate (type, point.position, target.transform.rotation);
		effect.name = type.name;
		MagicOwner owner = effect.AddComponent <MagicOwner> ();
		owner.owner = target;
		state.EffectListAdd (effect);
		effect.transform.parent = point;
		return effect;
	}
	
	public static void EffectDelete (GameObject target, string type, string body) {		//删除特效 
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint (state, body, false);		//找到其身体的某个部分作为发源地
		// Transform.Find here only checks names under point, so only an effect created on the same
		// body part with the matching name is found. Only the first match is destroyed per call.
		Transform pa = point.Find (type);		//找到是否存在这个要释放的特效
		if (pa) {
			Destroy (pa.gameObject);		//销毁该特效
		}
	}

	public static void EffectDelete (GameObject target, string type, string body, bool isBone) {
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint (state, body, isBone);		//找到其身体的某个部分作为发源地
		// This is the same lookup with an explicit isBone, which must match the value used when
		// the effect was created.
		Transform pa = point.Find (type);		//找到是否存在这个要释放的特效
		if (pa) {
			Destroy (pa.gameObject);		//销毁该特效
		}
	}

	public static GameObject EffectUnitPoint (GameObject target, string type, string body) {
		// EffectUnitPoint places the effect at a body point's current position but parents it to
		// Data.levelBase. It therefore stays where it spawned instead of following the unit, and
		// it is not added to the unit's effect list.
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = type;
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint(state, body, false);		//找到其身体的某个部分作为发源地
		// The position is set after the parent changes, so it is the world position of the body
		// point at this moment.
		effect.transform.position = point.position;
		return effect;
	}

	public static GameObject EffectUnitPoint (GameObject target, string type, string body, float delay) {		//单位身体位置创建特效 只在某点播放特效
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = type;
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint (state, body, false);		//找到其身体的某个部分作为发源地
		effect.transform.position = point.position;
		// In this overload the parameter named delay is used as the AutoDestroyTime lifetime.
		AutoDestroyTime timer = effect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = delay;
		return effect;
	}

	public static GameObject EffectUnitPoint (GameObject target, string type, string body, bool isBone) {		//单位身体位置创建特效 只在某点播放特效 
		GameObject effect = (GameObject)Instantiate (Resources.Load ("EffectType/" + type));
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = type;
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint (state, body, isBone);		//找到其身体的某个部分作为发源地
		effect.transform.position = point.position;
		return effect;
	}

	/// <summary>
	/// This overload takes an already existing effect and only moves it. It does not instantiate,
	/// rename or register anything.
	/// </summary>
	public static void EffectUnitPoint (GameObject target, GameObject effect, string body, bool isBone) {
		State state = target.GetComponent <State> ();		//播放动画的单位
		Transform point = Unit.FindEffectPoint (state, body, isBone);		//找到其身体的某个部分作为发源地
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.transform.position = point.position;
	}

	public static GameObject EffectOnPoint (Vector3 point, string type) {		//直接在某个点播放特效
		// Unlike the unit-attached helpers, a missing prefab here returns null instead of reaching
		// Instantiate.
		Object prefabs = Resources.Load ("EffectType/" + type);
		if (!prefabs) {
			return null;
		}
		GameObject effect = (GameObject)Instantiate (prefabs);
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = type;
		// The effect is lifted 0.1 on Y above the given point. For example, a point at (3, 0, 5)
		// places the effect at (3, 0.1, 5).
		effect.transform.position = point + new Vector3 (0, 0.1f, 0);
		return effect;
	}	

	public static GameObject EffectOnPoint (Vector3 point, GameObject prefab) {		//直接在某个点播放特效
		// The prefab overload has no null check, and the effect is named after the prefab instead
		// of a Resources key.
		GameObject effect = (GameObject)Instantiate (prefab);
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = prefab.name;
		effect.transform.position = point + new Vector3 (0,0.1f,0);
		return effect;
	}

	public static GameObject EffectOnPoint (Vector3 point, string type, float lastTime) {		//指定时间 直接在某个点播放特效
		Object prefabs = Resources.Load ("EffectType/" + type);
		if (!prefabs) {
			return null;
		}
		GameObject effect = (GameObject)Instantiate (prefabs);
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = type;
		// The lifetime is attached before positioning. The point is still raised by 0.1 on Y.
		AutoDestroyTime timer = effect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		effect.transform.position = point + new Vector3 (0, 0.1f, 0);
		return effect;
	}

	public static GameObject EffectOnPoint (Vector3 point, GameObject prefab, float lastTime) {		//指定时间 直接在某个点播放特效
		GameObject effect = (GameObject)Instantiate (prefab);
		effect.transform.parent = Data.levelBase;		//移动到创建点
		effect.name = prefab.name;
		AutoDestroyTime timer = effect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		effect.transform.position = point + new Vector3 (0,0.1f,0);
		return effect;
	}
	//_______________________________________________________________________________________
	//Skill_Sound__//声音特效区//___________________________________________________________//
	//_______________________________________________________________________________________
	public static GameObject SkillAudioOnPoint (Vector3 point, string sound) {		//在某个点播放一次声音
		// When Data.isSkillSound is false, every sound helper returns null and creates nothing, so
		// callers must accept a null result.
		if (!Data.isSkillSound) {
			return null;
		}
		// One-shot sounds use the @audioOnce prefab. The clip is loaded separately from
		// Resources/sound and assigned through the object's audio component shortcut.
		GameObject audioEffect = (GameObject)Instantiate (Resources.Load ("sound/@audioOnce"));
		audioEffect.transform.parent = Data.levelBase;
		audioEffect.name = sound;
		AudioClip clip = (AudioClip)Resources.Load ("sound/" + sound);
		audioEffect.audio.clip = clip;
		// Sounds sit one unit above the point. For example, (3, 0, 5) becomes (3, 1, 5).
		audioEffect.transform.position = point + new Vector3 (0, 1, 0);
		return audioEffect;
	}

	public static GameObject SkillAudioOnPoint (Vector3 point, string sound, float lastTime) {
		if (!Data.isSkillSound) {
			return null;
		}
		// Looping sounds use @audioLoop and are ended by AutoDestroyTime after lastTime.
		GameObject audioEffect = (GameObject)Instantiate (Resources.Load ("sound/@audioLoop"));
		audioEffect.transform.parent = Data.levelBase;
		audioEffect.name = sound;
		AudioClip clip = (AudioClip)Resources.Load ("sound/" + sound);
		audioEffect.audio.clip = clip;
		AutoDestroyTime timer = audioEffect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		audioEffect.transform.position = point + new Vector3 (0, 1, 0);
		return audioEffect;
	}

	public static GameObject SkillAudioOnPoint (Vector3 point, string sound, float delay, float enter, float exit) {
		if (!Data.isSkillSound) {
			return null;
		}
		GameObject audioEffect = (GameObject)Instantiate (Resources.Load ("sound/@audioLoop"));
		audioEffect.transform.parent = Data.levelBase;
		audioEffect.name = sound;
		AudioClip clip = (AudioClip)Resources.Load ("sound/" + sound);
		audioEffect.audio.clip = clip;
		// There is no AutoDestroyTime in this overload. SkillAudio receives delay, enter and exit
		// through BaseData instead.
		SkillAudio skillAudio = audioEffect.AddComponent <SkillAudio> ();
		skillAudio.BaseData (delay, enter, exit);
		audioEffect.transform.position = point + new Vector3 (0, 1, 0);
		return audioEffect;
	}

	public static GameObject SkillAudioOnUnit (GameObject unit, string sound) {		//在某个单位播放一次声音
		if (!Data.isSkillSound) {
			return null;
		}
		// The unit overload hands the clip to the Effect component's sound field rather than to
		// the audio component, so the @audioOnce prefab must carry an Effect component.
		GameObject audioEffect = (GameObject)Instantiate (Resources.Load ("sound/@audioOnce"));
		audioEffect.transform.parent = Data.levelBase;
		audioEffect.name = sound;
		AudioClip clip = (AudioClip)Resources.Load ("sound/" + sound);
		Effect Ceffect = audioEffect.GetComponent <Effect> ();
		Ceffect.sound = clip;
		audioEffect.transform.position = unit.transform.position + new Vector3 (0, 1, 0);
		// The sound is positioned in world space first, then reparented to the unit so that it
		// travels with it. This replaces the earlier levelBase parent.
		audioEffect.transform.parent = unit.transform;
		return audioEffect;
	}

	public static GameObject SkillAudioOnUnit (GameObject unit, string sound, float lastTime) {
		if (!Data.isSkillSound) {
			return null;
		}
		// The looping unit sound combines the AutoDestroyTime lifetime with the reparenting to the
		// unit.
		GameObject audioEffect = (GameObject)Instantiate (Resources.Load ("sound/@audioLoop"));
		audioEffect.transform.parent = Data.levelBase;
		audioEffect.name = sound;
		AudioClip clip = (AudioClip)Resources.Load ("sound/" + sound);
		audioEffect.audio.clip = clip;
		AutoDestroyTime timer = audioEffect.AddComponent <AutoDestroyTime> ();
		timer.deleteTime = lastTime;
		audioEffect.transform.position = unit.transform.position + new Vector3 (0, 1, 0);
		audioEffect.transform.parent = unit.transform;
		return audioEffect;
	}
	//_______________________________________________________________________________________
	//Skill_Lightning__//雷电效果区//_______________________________________________________//
	//_______________________________________________________________________________________
	public static GameObject LightiningUnits (string type, GameObject unit, GameObject target, float delayTime) {
		// The lightning runs between the damagePoint transforms of two units, so both units need a
		// State with damagePoint set.
		Transform from = unit.GetComponent <State> ().damagePoint;
		Transform to = target.GetComponent <State> ().damagePoint;
		return LightiningTransforms (type, from, to, delayTime);
	}

	public static GameObject LightiningTransforms (string type, Transform form, Transform to) {
		// A delay of 0 and a size of 0 mean start immediately and keep the prefab's line width.
		return LightiningTransforms (type, form, to, 0, 0);
	}

	public static GameObject LightiningTransforms (string type, Transform form, Transform to, float delayTime) {
		return LightiningTransforms (type, form, to, delayTime, 0);
	}

	public static GameObject LightiningTransforms (string type, Transform form, Transform to, float delay, float size) {
		// Line prefabs come from Resources/model/lines and are parented to Data.levelBase, not to
		// either endpoint.
		GameObject prefab = (GameObject)Instantiate (Resources.Load ("model/lines/" + type));
		prefab.transform.parent = Data.levelBase;
		prefab.name = type;
		LightningNoise ns = prefab.GetComponent <LightningNoise> ();			//获取雷电组件
		// Any delay of zero or below uses the two-argument BaseData. Only a positive delay reaches
		// the delayed variant.
		if (delay <= 0) {
			ns.BaseData (form, to);
		} else {
			ns.BaseData (form, to, delay);
		}
		// A size of 0 keeps the width authored in the LineRenderer. Any other value, negative
		// included, sets both the start width and the end width.
		if (size!= 0) {
			LineRenderer line = prefab.GetComponent <LineRenderer> ();
			line.SetWidth (size, size);
		}
		return prefab;
	}

	/// <summary>
	/// This variant starts the line at a fixed world position instead of a transform.
	/// </summary>
	public static GameObject LightiningTransforms (string type, Vector3 form, Transform to, float delayTime) {
		return LightiningTransforms (type, form, to, delayTime, 0);
	}

	public static GameObject LightiningTransforms (string type, Vector3 form, Transform to, float delay, float size) {
		// The code is the same as the transform version. Only the type of the start point given to
		// LightningNoise.BaseData differs.
		GameObject prefab = (GameObject)Instantiate (Resources.Load ("model/lines/" + type));
		prefab.transform.parent = Data.levelBase;
		prefab.name = type;
		LightningNoise ns = prefab.GetComponent <LightningNoise> ();			//获取雷电组件
		if (delay <= 0) {
			ns.BaseData (form, to);
		} else {
			ns.BaseData (form, to, delay);
		}
		if (size!= 0) {
			LineRenderer line = prefab.GetComponent <LineRenderer> ();
			line.SetWidth (size, size);
		}
		return prefab;
	}
	//_______________________________________________________________________________________
	//Skill_ITEM__//物品区//_________________________________________________________________//
	//_______________________________________________________________________________________
	//物品名字
	/// <summary>
	/// <para>物品名字</para> ,<para>level</para>物品等级在名称中位于首两位,<para>类型</para>物品种类在名称中位于后两位
	/// </summary>
	/// <returns>拼接后的物品名称.</returns>
	/// <param name="level">Level.</param>
	/// <param name="index">Index.</param>
	public static string ITEM_NAME (int level, int index) {		//物品名字
		// Each number is zero-padded to two digits, level first. For example, level 3 and index 12
		// give "0312", and level 10 and index 5 give "1005". A value of 100 or more is appended
		// unpadded, so 123 and 4 give "12304".
		string name = string.Empty;
		if (level < 10) {
			name += "0" + level;
		} else {
			name += level;
		}
		if (index < 10) {
			name += "0" + index;
		} else {
			name += index;
		}
		return name;
	}
	//装备物品
	public static void ITEM_EQUIP (State state,SkillInfo skillInfo, int gridId) {		//装备技能
		// There is no check on the slot here. The gridId is expected to be a free index, as
		// returned by ITEM_EQUIP_CONDITION through ITEM_PICK_UP.
		skillInfo.gridId = gridId;
		state.itemOnGrid.skillInfos [gridId] = skillInfo;		//将装备放到物品格的列表中
		// The PickAction message is sent only when the skill is finished and has a modelFit
		// object.
		if (skillInfo.isFinish && skillInfo.modelFit) {
			skillInfo.modelFit.SendMessage ("PickAction");		//触发外观脚本的拾取效果
		}
		// The item becomes a child of the item grid and sits at its origin.
		skillInfo.transform.parent = state.itemOnGrid.transform;
		skillInfo.transform.localPosition = Vector3.zero;		//放到装备上
		// SKILL_ADD only queues activation through SkillDoneFrame. Effects are applied when
		// SKILL_Done runs.
		SKILL_ADD (state.gameObject, skillInfo);		//触电技能的拥有效果
		// The unit's own trigger fires for item pickup. itemManager and itemManaged are filled in
		// before TriggerMethod so the trigger can read who picked up what.
		if (state.triggerCtrl && state.triggerCtrl.pickUpItem.Length > 0) {
			state.triggerCtrl.itemManager = state.gameObject;
			state.triggerCtrl.itemManaged = skillInfo.gameObject;
			state.triggerCtrl.TriggerMethod (state.triggerCtrl.pickUpItem);		//触发拾取奇遇
		}
		// Saving happens last so the saved list already contains the new slot.
		ITEM_SAVE_DATA (state);
	}

	public static void ITEM_SAVE_DATA (State state) {		//拾取物品保存数据
		// Items are saved under the unit's saveListId, converted to a string.
		SaveHero.SaveUnitItems (state, state.saveListId + "");	//保存拾取的装备
		// The item UI is refreshed only for units that have an itemSlot, using the shared
		// Data.meshManage slot.
		if (state.itemSlot) {
			Data.meshManage.itemSlot.ItemUIUpdate ();		//装备 UI 更新
		}
	}
	//判断物品类型
	private static bool ITEM_PICK_UP_EVENT (State state, GameObject item) {
		// An item with no trigger, or with an empty pickUpItem, passes straight through. If the
		// trigger clears itemManaged while running, the pickup is cancelled by returning false.
		TriggerCtrl CTriger = item.GetComponent <TriggerCtrl> ();
		if (CTriger && CTriger.pickUpItem.Length > 0) {
			CTriger.itemManager = state.gameObject;
			CTriger.itemManaged = item;
			CTriger.TriggerMethod (CTriger.pickUpItem);		//触发拾取奇遇
			if (!CTriger.itemManaged) {
				return false;
			}
		}
		return true;
	}

	public static string ITEM_EQUIP_CONDITION (State state,SkillInfo skillInfo) {
		// The checks run in this order: grid present, level high enough, free slot. A success
		// returns "equiDone|i". For example, if the first null entry is slot 2, the result is
		// "equiDone|2".
		if (!state.itemOnGrid) {
			return "gridError";			//无物品栏
		}
		if (state.level < skillInfo.useLevel) {
			return "levelError";		//等级低于装备等级
		}
		for (int i = 0; i < state.itemOnGrid.skillInfos.Length; i++) {		//找到第一个空位装上技能
			if (state.itemOnGrid.skillInfos[i] == null) {
				return "equiDone" + "|" + i;
			}
		}
		return "itemfull";		//物品栏已满
	}

	public static string ITEM_PICK_UP (GameObject unit, GameObject item) {		//拾取物品	 人物 物品
		State state = unit.GetComponent <State> ();
		SkillInfo CSkill = item.GetComponent <SkillInfo> ();
		string result = ITEM_EQUIP_CONDITION (state, CSkill);
		// Only a success result contains '|' and splits into two parts. Every error string is
		// returned unchanged. On success, "equiDone" is returned even when the pickup trigger
		// cancels the equip.
		string[] way = result.Split ('|');
		if (way.Length != 1) {
			result = way [0];
			if (ITEM_PICK_UP_EVENT (state, item)) {
				// The slot index is parsed back from the second part of the status string.
				ITEM_EQUIP (state, CSkill, int.Parse (way [1]));
			}
		}
		return result;
	}

	/// <summary>
	/// <para>生成物品</para> 。功能：根据物品种类的模型名字.<para>itemName</para>生成物品。   <para>读取路径</para>Resources/itemType文件夹中的物品模型
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="itemName">Item name.</param>
	public static GameObject ITEM_CREATE (string itemName) {		//生成物品
		// The prefab is named after the key it was loaded by. SkillMerge and SkillPrice later look
		// skills up by that object name.
		Object item_prefab = Resources.Load ("itemType/" + itemName);
		if (!item_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject prefab = (GameObject)Instantiate (item_prefab);
		prefab.name = itemName;
		return prefab;
	}

	/// <summary>
	/// <para>生成物品</para> 。功能：根据物品种类的模型序号.<para>index</para>生成物品。 <para>读取路径</para>Resources/itemType文件夹中的物品模型
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="index">Index.</param>
	public static GameObject ITEM_CREATE (int index) {		//生成物品
		// An integer key is used as a plain decimal with no padding, so 7 loads itemType/7, not
		// the "07" format that ITEM_NAME produces.
		Object item_prefab = Resources.Load ("itemType/" + index);
		if (!item_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject prefab = (GameObject)Instantiate (item_prefab);
		prefab.name = index + "";
		return prefab;
	}

	/// <summary>
	/// <para>生成物品</para> 。功能：根据物品种类的模型序号.<para>index</para>生成物品放在坐标.<para>loc</para> <para>读取路径</para>Resources/itemType文件夹中的物品模型
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="index">Index.</param>
	/// <param name="loc">Location.</param>
	public static GameObject ITEM_CREATE (int index, Vector2 loc) {		//生成物品
		Object item_prefab = Resources.Load ("itemType/" + index);
		if (!item_prefab) {		//无预制体 返回空
			return null;
		}
		// A 2D location is converted to a world position on the terrain by Data.TerrainLocation.
		GameObject prefab = (GameObject)Instantiate (item_prefab,Data.TerrainLocation (loc),Quaternion.identity);		//在某个坐标创建物品
		prefab.name = index + "";
		return prefab;
	}

	public static GameObject ITEM_CREATE (int index, Vector3 loc) {		//生成物品
		Object item_prefab = Resources.Load ("itemType/" + index);
		if (!item_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject prefab = (GameObject)Instantiate (item_prefab, loc, Quaternion.identity);		//在某个坐标创建物品
		prefab.name = index + "";
		return prefab;
	}

	public static GameObject ITEM_CREATE (string itemName, Vector3 loc) {		//生成物品
		Object item_prefab = Resources.Load ("itemType/" + itemName);
		if (!item_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject prefab = (GameObject)Instantiate (item_prefab,loc,Quaternion.identity);		//在某个坐标创建物品
		prefab.name = itemName;
		return prefab;
	}

	public static void ITEM_ADD (GameObject unit, int index) {		//在某个单位身上创建index物品
		// If no prefab exists for the index, nothing is created and nothing is equipped.
		GameObject item = ITEM_CREATE (index);
		if (!item) {
			return;
		}
		ITEM_ADD (unit, item);
	}

	public static void ITEM_ADD (GameObject unit, GameObject item) {		//在某个单位身上装备物品
		State state = unit.GetComponent <State> ();		//读取单位
		SkillInfo skill = item.GetComponent <SkillInfo> ();		//读取技能
		// The item is moved to the unit's position. Unlike ITEM_EQUIP, it is not zeroed locally
		// under the grid.
		item.transform.position = unit.transform.position;
		// If the unit has no item grid, or no slot is free, the item stays in the scene at the
		// unit's position without being equipped.
		if (state.itemOnGrid) {		//有物品栏
			for (int i = 0; i < state.itemOnGrid.skillInfos.Length; i++) {
				if (!state.itemOnGrid.skillInfos [i]) {		//找到第一个空位装上技能
					skill = item.GetComponent <SkillInfo> ();
					state.itemOnGrid.skillInfos [i] = skill;
					skill.gridId = i;
					if (skill.isFinish && skill.modelFit) {
						skill.modelFit.SendMessage ("PickAction");		//触发外观脚本的拾取效果
					}
					item.transform.parent = state.itemOnGrid.transform;
					SKILL_ADD (unit, skill);		//触电技能的拥有效果
					// Unlike ITEM_PICK_UP, this path skips the level check and the pickup trigger,
					// and it saves only for player-controlled units.
					if (state.ctrlType == CtrlType.player) {	//如果是玩家
						SaveHero.SaveUnitItems (state, state.saveListId + "");	//保存拾取的装备
					}
					// The loop stops at the first free slot, so each call fills one slot.
					break;
				}
			}
		}
	}

	public static void ITEM_ADD_ToGrid (ItemOnGrid itemOnGrid, GameObject item, int gridId) {		//将物品加入到某个物品格
		// The item goes into the given slot whether or not that slot is occupied.
		SkillInfo skill = item.GetComponent <SkillInfo> ();
		item.transform.position = itemOnGrid.transform.position;
		itemOnGrid.skillInfos [gridId] = skill;
		skill.gridId = gridId;
		if (skill.isFinish && skill.modelFit) {
			skill.modelFit.SendMessage ("PickAction");		//触发外观脚本的拾取效果
		}
		skill.transform.parent = itemOnGrid.transform;
		// The owner is taken from the grid's parent transform, so the ItemOnGrid object must be a
		// direct child of the unit's State object.
		State state = itemOnGrid.transform.parent.GetComponent <State> ();
		SKILL_ADD (state.gameObject, skill);		//触电技能的拥有效果
	}

	//删除物品
	public static void ITEM_DELETE (GameObject unit, GameObject item) {		//删除某个单位身上的物品
		// A unit without an item grid is left untouched, and the item is not destroyed.
		State state = unit.GetComponent <State> ();		//读取单位
		if (!state.itemOnGrid) {
			return;
		}
		SkillInfo skill = item.GetComponent <SkillInfo> ();		//读取技能
		// Effects are undone before the slot is cleared. The slot is then located by the gridId
		// recorded when the item was equipped.
		SKILL_REMOVE (unit,skill);
		state.itemOnGrid.skillInfos[skill.gridId] = null;		//从物品格的列表中移除
		if (state.ctrlType == CtrlType.player) {		//如果是玩家
			SaveHero.SaveUnitItems (state, state.saveListId + "");	//保存物品数据
		}
		// The item object is destroyed after it has been removed from the grid and, for players,
		// after the save.
		Destroy (item);
	}
	//_______________________________________________________________________________________
	//Skill_WEAPON__//武器区//_______________________________________________________________//
	//_______________________________________________________________________________________
	//武器名字
	public static string WEAPON_NAME (WeaponType type, int level) {		//武器名字
		// The weapon type comes first and the level second, each padded to two digits. For
		// example, an enum value of 2 and level 15 give "0215".
		string name = string.Empty;
		int index = (int)type;
		if (index < 10) {
			name += "0" + index;
		} else {
			name += index;
		}
		if (level < 10) {
			name += "0" + level;
		} else {
			name += level;
		}
		return name;
	}
	//装备武器
	public static void WEAPON_EQUIP (State state,SkillInfo skillInfo, int gridId) {		//装备技能
		// This mirrors ITEM_EQUIP on the weapon grid. WEAPON_ONGRID then swaps the model and
		// queues the skill through SKILL_ADD.
		skillInfo.gridId = gridId;
		state.weaponOnGrid.skillInfos [gridId] = skillInfo;		//将装备放到武器的列表中
		if (skillInfo.isFinish && skillInfo.modelFit) {
			skillInfo.modelFit.SendMessage ("PickAction");		//触发外观脚本的拾取效果
		}
		skillInfo.transform.parent = state.weaponOnGrid.transform;
		skillInfo.transform.localPosition = Vector3.zero;		//放到装备上
		WEAPON_ONGRID (state, skillInfo);		//装备在角色身上
		if (state.triggerCtrl && state.triggerCtrl.pickUpWeapon.Length > 0) {
			// Unlike the item path, weaponManager is set to the shared Data.ctrlTarget rather than
			// to this unit.
			state.triggerCtrl.weaponManager = Data.ctrlTarget;
			state.triggerCtrl.weaponManaged = skillInfo.gameObject;
			state.triggerCtrl.TriggerMethod (state.triggerCtrl.pickUpWeapon);		//触发拾取奇遇
		}
		TriggerCtrl CTriger = skillInfo.GetComponent <TriggerCtrl> ();
		// On the WEAPON_PICK_UP path, WEAPON_PICK_UP_EVENT has already set weaponManaged to this
		// weapon, so this check stops the weapon's trigger from running a second time. Callers of
		// WEAPON_EQUIP that skipped that step get it run here.
		if (CTriger && CTriger.pickUpWeapon.Length > 0 && CTriger.weaponManaged != skillInfo.gameObject) {
			CTriger.TriggerMethod (CTriger.pickUpWeapon);
		}
		WEAPON_SAVE_DATA (state);
	}

	public static void WEAPON_SAVE_DATA (State state) {		//拾取武器保存数据
		SaveHero.SaveUnitWeapon (state, state.saveListId + "");		//保存拾取的装备
		// Unlike the item save, the weapon UI is refreshed without checking whether the unit has a
		// slot.
		Data.meshManage.weaponSlot.WeaponUIUpdate ();		//装备UI更新
	}
	//判断武器类型
	private static bool WEAPON_PICK_UP_EVENT (State state, GameObject weapon) {		//武器的拾取效果
		// The weapon's own trigger runs first. If it clears weaponManager, the equip is cancelled.
		TriggerCtrl CTriger = weapon.GetComponent <TriggerCtrl> ();		//该武器是否有奇遇
		if (CTriger && CTriger.pickUpWeapon.Length > 0) {
			CTriger.weaponManager = state.gameObject;
			CTriger.weaponManaged = weapon;
			CTriger.TriggerMethod (CTriger.pickUpWeapon);		//触发拾取时奇遇中的方法 可能会出现删除物体的情况
			if (!CTriger.weaponManager) {		//如果拾取者对象不存在则判断为物体销毁 返回拾取判断 假
				return false;
			}
		}
		return true;
	}

	public static string WEAPON_EQUIP_CONDITION (State state,SkillInfo skillInfo) {
		if (!state.weaponOnGrid) {
			return "gridError";			//无武器栏
		}
		if (state.level < skillInfo.useLevel) {
			return "levelError";		//等级低于装备等级
		}
		// An empty weaponUse list accepts any weapon. Otherwise the weapon type's enum name must
		// appear in the list exactly.
		if (state.weaponUse.Length != 0) {
			if (System.Array.IndexOf (state.weaponUse, skillInfo.weaponType + "") == -1) {
				return "useError";		//使用武器种类与技能所需种类不相符
			}
		}
		for (int i = 0; i < state.weaponOnGrid.skillInfos.Length; i++) {		//找到第一个空位装上技能
			if (state.weaponOnGrid.skillInfos[i] == null) {
				return "equiDone" + "|" + i;
			}
		}
		return "weaponfull";		//武器栏已满
	}

	public static string WEAPON_PICK_UP (GameObject unit, GameObject weapon) {		//拾取武器	 人物 武器
		State state = unit.GetComponent <State> ();
		SkillInfo CWeaponInfo = weapon.GetComponent <SkillInfo> ();
		string result = WEAPON_EQUIP_CONDITION (state, CWeaponInfo);
		// The status string is parsed in the same way as for items. Only "equiDone|i" leads on to
		// the trigger and the equip.
		string[] way = result.Split ('|');
		if (way.Length != 1) {
			result = way [0];
			if (WEAPON_PICK_UP_EVENT (state, weapon)) {
				WEAPON_EQUIP (state, CWeaponInfo, int.Parse (way [1]));		//拾取武器的方法 + 直接装备
			}
		}
		return result;
	}

	/// <summary>
	/// <para>生成武器</para> : 功能：根据武器种类的模型名字.<para>weaponName</para>生成武器。<para>读取路径</para>Resources/weaponType文件夹中的武器模型
	/// </summary>
	/// <returns>生成的武器对象</returns>
	/// <param name="weaponName">Weapon name.</param>
	public static GameObject WEAPON_CREATE (string weaponName) {		//生成武器
		// The weapon prefab comes from Resources/weaponType. A missing prefab returns null.
		Object weapon_prefab = Resources.Load ("weaponType/" + weaponName);
		if (!weapon_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject MWeapon = (GameObject)Instantiate (weapon_prefab);
		MWeapon.name = weaponName;
		return MWeapon;
	}

	/// <summary>
	/// <para>生成武器</para> : 功能：根据武器种类的模型名字. <para>weaponName</para>生成武器放在坐标. <para>point</para> <para>读取路径</para>Resources/weaponType
	/// 文件夹中的武器模型
	/// </summary>
	/// <returns>生成的武器对象</returns>
	/// <param name="weaponName">Weapon name.</param>
	/// <param name="point">Point.</param>
	public static GameObject WEAPON_CREATE (string weaponName, Vector3 point) {		//生成武器
		Object weapon_prefab = Resources.Load ("weaponType/" + weaponName);
		if (!weapon_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject MWeapon = (GameObject)Instantiate (weapon_prefab, point, Quaternion.identity);		//生成一个武器
		MWeapon.name = weaponName;
		return MWeapon;
	}

	/// <summary>
	/// <para>生成武器</para> : 功能：根据武器的类型.<para>type</para> 武器的等级.<para>index</para>生成武器。 <para>读取路径</para>Resources/weaponType
	/// 文件夹中的武器模型
	/// </summary>
	/// <returns>生成的武器对象</returns>
	/// <param name="type">Type.</param>
	/// <param name="index">Index.</param>
	public static GameObject WEAPON_CREATE (WeaponType type, int index) {		//生成武器
		// The prefab name is derived from WEAPON_NAME. For example, enum value 1 and index 3 load
		// weaponType/0103, and the object takes that name.
		string name = WEAPON_NAME (type,index);			//获得要创建的武器名
		Object weapon_prefab = Resources.Load ("weaponType/" + name);
		if (!weapon_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject MWeapon = (GameObject)Instantiate (weapon_prefab);		//生成一个武器
		MWeapon.name = name;
		return MWeapon;
	}

	/// <summary>
	/// <para>生成武器</para> : 功能：根据武器的类型. <para>type</para> 武器的等级. <para>index</para> 在. <para>point</para>生成武器。 <para>
	/// 读取路径</para>Resources/weaponType
	/// 文件夹中的武器模型
	/// </summary>
	/// <returns>生成的武器对象.</returns>
	/// <param name="point">Point.</param>
	/// <param name="type">Type.</param>
	/// <param name="index">Index.</param>
	public static GameObject WEAPON_CREATE (Vector3 point, WeaponType type, int index) {		//生成武器
		string name = WEAPON_NAME (type,index);			//获得要创建的武器名
		Object weapon_prefab = Resources.Load ("weaponType/" + name);
		if (!weapon_prefab) {		//无预制体 返回空
			return null;
		}
		GameObject MWeapon = (GameObject)Instantiate (weapon_prefab, point, Quaternion.identity);		//生成一个武器
		MWeapon.name = name;
		return MWeapon;
	}

	public static void WEAPON_ADD_ToGrid (WeaponOnGrid weaponOnGrid, GameObject weapon, int gridId) {		//将武器加入到某个物品格
		SkillInfo skill = weapon.GetComponent <SkillInfo> ();
		// The weapon goes into the given slot without checks. Its owner is the State on the weapon
		// grid's parent transform.
		weapon.transform.position = weaponOnGrid.transform.position;
		weaponOnGrid.skillInfos [gridId] = skill;
		skill.gridId = gridId;
		if (skill.isFinish && skill.modelFit) {
			skill.modelFit.SendMessage ("PickAction");		//触发外观脚本的拾取效果
		}
		skill.transform.parent = weaponOnGrid.transform;
		State state = weaponOnGrid.transform.parent.GetComponent <State> ();
		WEAPON_ONGRID (state, skill);		//将武器放到人物身上进行装备
	}

	public static void WEAPON_ONGRID (State state, SkillInfo skillInfo) {		//从装备格放到人物身上开始进行装备
		// The unit's action is set to the weapon type's enum name, and the weapon's bones are
		// copied. The model rebuild below reads both values.
		state.action = skillInfo.weaponType + "";		//改变其动画
		state.weaponBone = skillInfo.weaponBone;
		// Humanoid and generic models are rebuilt around the new weapon. An unaction model skips
		// the rebuild, but SKILL_ADD still runs.
		switch (state.modelType) {
			case ModelType.humanoid:
				Unit.ResetHumanoidModel (state, state.action, state.weaponBone);
				break;
			case ModelType.generic:
				Unit.GenericArmature (state);
				Unit.GenericWeapon (state, state.weaponBone);
				break;
			case ModelType.unaction:
				break;
		}
		SKILL_ADD (state.gameObject, skillInfo);		//触发技能的拥有效果
		// If the unit is mid-action, monoCtrl.Stop interrupts it when the equipment changes.
		if (state.IsAidoing) {		//正在战斗中
			state.monoCtrl.Stop ();		//装备时取消战斗
		}
	}
	//_______________________________________________________________________________________
	//Skill_SKILL__//技能区//________________________________________________________________//
	//_______________________________________________________________________________________
	public static void SKILL_SELL (GameObject unit, SkillInfo skillInfo) {		//出售技能
		State state = unit.GetComponent <State> ();
		// The price is truncated to an int. For example, price 100 with useTime 3 gives 150 gold,
		// and price 75 with useTime 0 gives 37, since 37.5 is truncated.
		int price = 0;		//持续的技能算持续价格的一半，单体使用的技能算一次技能的一半
		if (skillInfo.useTime > 0) {
			price += (int)(skillInfo.price * skillInfo.useTime * 0.5f);			//持续次数 * 单次价格 * 0.5
		} else {
			price += (int)(skillInfo.price * 0.5f);
		}
		// The gold goes to the seller's playerId through Unit.playerTeam.
		Unit.playerTeam.PlayerGoldData (state.playerId, price);
		// Effects are undone only when owner is set, which SKILL_Done does. A skill that was
		// queued but never activated is simply destroyed.
		if (skillInfo.owner) {
			SKILL_REMOVE (unit, skillInfo);
		}
		Destroy (skillInfo.gameObject);
	}

	public static void SKILL_ADD (GameObject unit, SkillInfo skillInfo) {		//添加技能
		// Nothing is applied here. The SkillDoneFrame component receives the unit as Target, while
		// owner and effects are set by SKILL_Done.
		skillInfo.gameObject.AddComponent <SkillDoneFrame>().Target = unit;
	}
	
	//技能已经装备上 开始运作
	public static void SKILL_Done (GameObject unit, SkillInfo skillInfo) {
		// owner is set first, since SKILL_SELL checks it to decide whether the effects need
		// undoing.
		skillInfo.owner = unit;		//技能释放者
		// These four Add calls are matched one for one by the Remove calls in SKILL_REMOVE.
		skillInfo.AddCoolDelay ();						//释放可持续时的CD减免
		skillInfo.AddPropertyEffect (unit);				//释放固有基本属性增加
		skillInfo.AddSpeSkillPasEffect (unit);			//释放额外被动技能效果
		skillInfo.AddSpeSkillIniEffect (unit);			//释放额外可持续技能初始效果
	}

	public static void SKILL_REMOVE (GameObject unit, SkillInfo skillInfo) {		//移除技能	 技能的拥有者 技能
		// Only weapons need model changes. The unit falls back to the "boxing" action with no
		// weapon bones, and an unaction model is left as it is.
		switch (skillInfo.skillType) {
		case SkillType.weapon:
			State state = unit.GetComponent <State> ();
			state.action = "boxing";		//改变其动画
			state.weaponBone = new WeaponBone[0];
			switch (state.modelType) {
				case ModelType.humanoid:
					Unit.ResetHumanoidModel (state, state.action, state.weaponBone);
					break;
				case ModelType.generic:
					Unit.GenericArmature (state);
					Unit.GenericWeapon (state, state.weaponBone);
					break;
			}
			break;
		}
		// Effects are removed in the same order they were added by SKILL_Done.
		skillInfo.RemoveCoolDelay ();						//释放可持续时的CD减免
		skillInfo.RemovePropertyEffect (unit);				//释放固有基本属性增加
		skillInfo.RemoveSpeSkillPasEffect (unit);			//释放额外被动技能效果
		skillInfo.RemoveSpeSkillIniEffect (unit);			//释放额外可持续技能初始效果
		// Clearing owner marks the skill as inactive, which is the state that SKILL_SELL tests.
		skillInfo.owner = null;
	}
	//________________________________________________________________________________________
	//Skill_CreateFunction__//制造方法区//_____________________________________________________//
	//________________________________________________________________________________________
	public static System.Object SKILL_PREFAB (int infoId) {		//根据ID 创建一个物品技能或武器技能的预制体
		// The prefab files are read from the Resources folder on disk under Application.dataPath,
		// so that source folder must exist as real files.
		DirectoryInfo folder = new DirectoryInfo (Application.dataPath + "/Resources/skillType");		//路径
		FileInfo[] dir = folder.GetFiles ("*.prefab", SearchOption.AllDirectories);		//搜索路径下的所有预制体
		foreach (FileInfo info in dir) {
			// File names must have the form "<id>_<rest>.prefab". The text before the first
			// underscore is compared with infoId as a decimal, so "12_a.prefab" matches 12.
			int startIndex = info.Name.IndexOf ("_");
			int lastIndex = info.Name.IndexOf (".");
			if (info.Name.Substring (0, startIndex) == infoId + "") {
				// The subfolder path is taken relative to skillType and uses forward slashes. For
				// example, a file in skillType/x gives "/x".
				string subFolder = info.DirectoryName.Substring (folder.FullName.Length).Replace ('\\', '/');
				// The name is cut at the first '.' because Resources.Load takes paths without an
				// extension. The first match in file enumeration order wins.
				return Resources.Load ("skillType" + subFolder + "/" + info.Name.Substring (0, lastIndex));
			}
		}
		// If no file matches the id, null is returned.
		return null;
	}

	public static void SkillPrice (SkillInfo skillInfo) {		//读取技能的价格
		// The price comes from the first GoodInfo whose type equals the skill object's name, which
		// is why the create methods name objects by their Resources key.
		switch (skillInfo.skillType) {
		case SkillType.item:
			foreach (GoodInfo goodInfo in Data.goods.items) {	//遍历装备数据
				if (goodInfo.type == skillInfo.name) {		//类型与技能名相同
					skillInfo.price = goodInfo.price;		//读取该类型的价格
					return;
				}
			}
			break;
		case SkillType.weapon:
			foreach (GoodInfo goodInfo in Data.goods.weapons) {	//遍历武器数据
				if (goodInfo.type == skillInfo.name) {		//类型与技能名相同
					skillInfo.price = goodInfo.price;		//读取该类型的价格
					return;
				}
			}
			break;
		}
		// If nothing matched, the price is left as it was, and an error is logged only when that
		// price is zero.
		if (skillInfo.price == 0) {
			Debug.LogError ("the price of" + skillInfo.name + "is zero");
		}
	}

	/// <summary>
	/// 判断技能A和技能B是否都拥有主动技能
	/// </summary>
	/// <returns><c>true</c>/如果都有主动技能， <c>false</c>.</returns>
	/// <param name="skillA">Skill a.</param>
	/// <param name="skillB">Skill b.</param>
	private static bool SkillMoreActive (SkillInfo skillA, SkillInfo skillB) {				//相同类型技能不能超过1个主动技能
		// The merge is blocked only when both skills have an active part. One active part, or
		// none, is allowed.
		if (skillA.skillActive && skillB.skillActive) {
			return true;
		}
		return false;
	}

	private static bool SkillHaveSamePart (SkillInfo normal, SkillInfo oracle) {		//原装技能与神谕技能是否拥有相同部件
		// Only parts of the normal skill that carry SkillOracle are compared by name against the
		// oracle skill's parts. propertyPas and skillPassive are compared each within their own
		// list.
		foreach (GameObject gPro in normal.propertyPas) {
			if (gPro.GetComponent<SkillOracle> ()) {
				foreach (GameObject skOpro in oracle.propertyPas) {
					if (gPro.name == skOpro.name) {
						return true;
					}
				}
			}
		}
		foreach (GameObject gPro in normal.skillPassive) {
			if (gPro.GetComponent<SkillOracle> ()) {
				foreach (GameObject skOpro in oracle.skillPassive) {
					if (gPro.name == skOpro.name) {
						return true;
					}
				}
			}
		}
		return false;
	}

	private static bool SkillMoreSixPart (SkillInfo skillA, SkillInfo skillB) {		//相同类型技能不能超过6个部分
		// The limit is strict. A combined total of 6 parts is allowed, and 7 is rejected.
		if (MergePartCount (skillA, skillB) > 6) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 该技能拥有的部件数
	/// </summary>
	/// <returns>The part count.</returns>
	/// <param name="mergeSkill">Merge skill.</param>
	public static int MergePartCount (SkillInfo mergeSkill) {
		// A skill's parts are its passive properties plus its passive skills, plus one if it has
		// an active skill. For example, 2 properties, 1 passive and an active skill count as 4.
		int count = mergeSkill.propertyPas.Length + mergeSkill.skillPassive.Length;
		if (mergeSkill.skillActive) {
			count ++;
		}
		return count;
	}

	public static int MergePartCount (SkillInfo skillA, SkillInfo skillB) {		//两个技能的部件总数
		// This is the sum of both single counts. For example, 4 parts plus 3 parts gives 7, which
		// MergeCondition reports as "sixPart".
		int count = skillA.propertyPas.Length + skillA.skillPassive.Length;
		if (skillA.skillActive) {		//判断 技能（存在的部件数）
			count++;
		}
		int countb = skillB.propertyPas.Length + skillB.skillPassive.Length;
		if (skillB.skillActive) {
			countb++;
		}
		return count + countb;
	}

	public static string MergeCondition (SkillInfo normal, SkillInfo oracle) {	//神谕物品拖动到技能目标位置时进行合成的分析 原装 神谕
		// With no explicit limit, the combined use level may reach 99.
		return MergeCondition (normal, oracle, 99);
	}

	public static string MergeCondition (SkillInfo normal, SkillInfo oracle, int maxLevel) {	//神谕物品拖动到技能目标位置时进行合成的分析 原装 神谕
		// The checks run in a fixed order, and the first rule that fails decides which reason
		// string is returned.
		if (!normal || !oracle) {		//是否都有技能
			return "error";		//技能不存在 错误
		}
		if (SkillMoreActive (normal, oracle)) {
			return "oneActive";		//相同类型的技能不能超过1个激活技能
		}
		if (SkillHaveSamePart (normal, oracle)) {
			return "samePart";		//相同类型的技能合成时不能拥有同类神谕
		}
		if (SkillMoreSixPart (normal, oracle)) {
			return "sixPart";		//相同类型技能不能超过6个部分
		}
		// The use levels add together. For example, 40 + 60 = 100 exceeds 99 and gives
		// "levelTips", while a total of exactly 99 passes.
		if (normal.useLevel + oracle.useLevel > maxLevel) {
			return "levelTips";		//合成后的等级不能超过最大等级
		}
		return "success";
	}

	public static EquipDesign[] SkillAddsToEquip (string adds) {		//将装备的附加条件转换成数组
		// Entries are separated by '|', and each entry is "type/index/level". For example,
		// "1/5/2|0/3/1" gives two EquipDesign entries. An empty string still splits into one empty
		// entry, which int.Parse cannot read.
		string[] add = adds.Split ('|');
		EquipDesign[] index = new EquipDesign[add.Length];
		for (int i = 0; i < index.Length; i ++) {
			index [i] = new EquipDesign ();
			string[] ad = add[i].Split ('/');
			// The first field is cast to EquipType as an integer. The other two fields are stored
			// as plain integers.
			index [i].type = (EquipType)int.Parse (ad[0]);
			index [i].index = int.Parse (ad[1]);
			index [i].level = int.Parse (ad[2]);
		}
		return index;
	}

	//技能合成
	//用原始技能制造一个合成技能。制造完成以后 将神谕信息添加到adds内写入加载程序中
	public static GameObject SkillMerge (SkillInfo main, SkillInfo oracle) {
		GameObject newSkill = null;
		switch (main.skillType) {
		case SkillType.item:
			// A fresh copy is loaded by the main skill's object name, so that name must match a
			// prefab in itemType or weaponType.
			newSkill = (GameObject)Instantiate (Resources.Load("itemType/" + main.name));	//创建一个物品
			break;
		case SkillType.weapon:
			newSkill = (GameObject)Instantiate (Resources.Load("weaponType/" + main.name));	//创建一个武器
			break;
		}
		newSkill.name = main.name;
		SkillInfo skill = newSkill.GetComponent <SkillInfo> ();
		// The main skill's adds are copied only if longer than 4 characters. Otherwise the new
		// prefab keeps its own adds.
		if (main.adds.Length > 4) {
			skill.adds = main.adds;
		}
		// Adds longer than 4 characters get the oracle's adds appended after '|'. Otherwise they
		// are replaced by the oracle's adds. For example, "1/5/2" merged with "0/3/1" becomes
		// "1/5/2|0/3/1".
		if (skill.adds.Length > 4) {
			skill.adds = skill.adds + "|" + oracle.adds;
		} else {
			skill.adds = oracle.adds;
		}
		// Neither source skill is changed or destroyed here. Only the new object carries the
		// merged adds.
		return newSkill;
	}
}
