/*
 * Low-HP heal for a unit, driven by the SunderArmor source with the highest curParms. Each frame,
 * while the unit is in the IsAidoing state and alive, it does one of two things. During cooldown
 * it shows the remaining time in the source's skill border. Otherwise, once per interval, it
 * compares the HP fraction to the threshold; below it, it starts the cooldown and attaches a timed
 * restore buff. The component destroys itself when the last source is removed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitSpace;

public class SunderArmorMono : MonoBehaviour
{
	private float hpRate = 0;
	private float withinTime = 0;
	private float hp = 0;
	private float cd = 0;
	private float runTime = 0;
	private float interval = 0.2f;
	private CoolDelay coolDelay = null;
	private State state = null;
	private SkillInfo skillInfo = null;
	private int border = 0;
	private int curCount = 0;
	private bool haveBorder = false;
	private bool onCD = false;
	private string borderStr = null;
	private GameObject curSource = null;
	private int curParms = 0;
	public GameObject[] skillSource = new GameObject[0];
	/// <summary>
	/// state is set by ResetCurSourceData, so AddSource must have run before Update reads it.
	/// </summary>
	void Update()
	{
		if (!state.IsAidoing || state.IsDead)
		{
			return;
		}
		if (curSource)
		{
			if (!coolDelay)
			{
				// The CoolDelay named SunderArmor is fetched from State once and then reused.
				coolDelay = state.AssignCoolDelay("SunderArmor");
			}
			if (coolDelay.OnCoolDelay)
			{
				if (!onCD)
				{
					onCD = true;
				}
				// While cooling down, the border text is refreshed every frame with the remaining
				// time.
				borderStr = coolDelay.CoolTimeUI;
				skillInfo.BorderUISet(border, borderStr);
			}
			else
			{
				// Outside cooldown, the HP check runs at most once every 0.2 seconds.
				if (Time.time > runTime + interval)
				{
					runTime = Time.time;
					// hpRate is already a fraction. With 33, the heal starts once HP falls below
					// 0.33 of HPBase plus HPMagic.
					if (state.HP / (state.HPBase + state.HPMagic) < hpRate)
					{
						coolDelay.StartCoolDelay(cd);
						SunderArmor mono = curSource.GetComponent<SunderArmor>();
						hp = mono.HP();
						// The total heal is hp percent of HPBase plus HPMagic, spread over
						// withinTime. With hp 35, a total of 1000 and withinTime 10, data is 35.
						float parms = hp * 0.01f *  (state.HPBase + state.HPMagic) / withinTime;
						GameObject restore = (GameObject)Instantiate(Resources.Load("BuffMagic/sunderArmor_hpRestore"));
						restore.name = "sunderArmor";
						restore.transform.parent = this.transform;
						restore.transform.localPosition = Vector3.zero;
						var magic = restore.GetComponent<SkillMagic>();
						if (magic)
						{
							magic.AddTargetMagic(state.gameObject);
						}
						var buff = restore.GetComponent<BuffInfo>();
						buff.data = parms;
						buff.BaseData(state.gameObject, curSource);
						state.AddUnitBuff(restore);
						// The buff's timing uses withinTime, the same span the heal amount was
						// divided by.
						buff.DelayBuffTiming(state.gameObject, withinTime);
					}
				}
				// onCD makes the border text clear only once, on the first frame after cooldown
				// ends.
				if (onCD)
				{
					onCD = false;
					borderStr = string.Empty;
					skillInfo.BorderUISet(border, borderStr);
				}
			}
		}
	}
	void ResetCurSourceData(GameObject source, SunderArmor mono)
	{
		state = transform.parent.GetComponent<State>();
		skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
		if (border != -1)
		{
			skillInfo.BorderUISet(border, borderStr);
		}
		// Converts the percentage to a fraction: 33 becomes 0.33.
		hpRate = mono.HPRate * 0.01f;
		withinTime = mono.Time;
		cd = mono.CD;
	}
	public void AddSource(GameObject source, SunderArmor mono)
	{
		// A source with a strictly higher curParms takes over. The old source's border is cleared
		// first, through that source's own SkillInfo.
		if (!curSource || mono.curParms > curParms)
		{
			if (curSource)
			{
				var tempInfo = curSource.transform.parent.GetComponent<SkillInfo>();
				tempInfo.BorderUISet(border, string.Empty);
			}
			skillInfo = source.transform.parent.GetComponent<SkillInfo>();
			border = skillInfo.BorderIndex(source);
			curSource = source;
			curParms = mono.curParms;
			ResetCurSourceData(curSource, mono);
		}
		foreach (var unit in skillSource)
		{
			if (unit)
			{
				if (unit == source)
				{
					return;
				}
			}
		}
		List<GameObject> list = new List<GameObject>();
		list = skillSource.ToList();
		list.Add(source);
		skillSource = new GameObject[list.Count];
		list.CopyTo(skillSource);
	}
	public void RemoveSource(GameObject source)
	{
		List<GameObject> list = new List<GameObject>();
		// If source was current, curParms becomes -1, so any remaining source with a level of zero
		// or more is chosen next. With no source left, the component destroys itself.
		if (source == curSource)
		{
			var tempInfo = curSource.transform.parent.GetComponent<SkillInfo>();
			tempInfo.BorderUISet(border, string.Empty);
			curSource = null;
			curParms = -1;
		}
		foreach (var unit in skillSource)
		{
			if (unit)
			{
				if (unit != source)
				{
					list.Add(unit);
					var mono = unit.GetComponent<SunderArmor>();
					if (mono.curParms > curParms)
					{
						curSource = unit;
						curParms = mono.curParms;
						skillInfo = unit.transform.parent.GetComponent<SkillInfo>();
						border = skillInfo.BorderIndex(unit);
					}
				}
			}
		}
		if (list.Count > 0)
		{
			skillSource = new GameObject[list.Count];
			list.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<SunderArmor>());
		}
		else
		{
			Destroy(this);
		}
	}
}
