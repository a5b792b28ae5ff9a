/*
 * Gathers every SameEnemy source on a unit and uses the one with the highest curParms. Once per
 * interval it counts the live units reported by a fitting object under the unit's halo group and
 * caps that count at the source's time value. The count scales an attack buff and a restore buff
 * and is shown in the source's skill border. A mirror-image unit removes the component at start,
 * and the last RemoveSource removes the buffs, the fitting object and the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitSpace;

public class SameEnemyMono : MonoBehaviour
{
	/// <summary>
	/// Fitting object that tracks units within range; it is created in ResetCurSourceData and
	/// destroyed together with this component.
	/// </summary>
	public GameObject fitUnits = null;
	private float range = 0;
	private float atk = 0;
	private float restore = 0;
	private int count = 0;
	private int time = 0;
	private int interval = 1;
	private float runTime = 0;
	private State state = null;
	private GameObject atkBuff = null;
	private GameObject restoreBuff = null;
	private int border = 0;
	private string borderStr = null;
	private SkillInfo skillInfo = null;
	private GameObject curSource = null;
	private int curParms = 0;
	private GameObject[] skillSource = new GameObject[0];
	void Start ()
	{
		MirrorImageManage();
	}
	void Update ()
	{
		if (!state.IsAidoing)
		{
			return;
		}
		// With interval 1, the count is checked at most once per second of game time, and only
		// while a current source exists.
		if (curSource && Time.time > runTime + interval)
		{
			runTime = Time.time;
			var fit = fitUnits.GetComponent<FittingUnits>();
			int index = 0;
			// Null entries are skipped, so only units still present are counted.
			foreach (var unit in fit.FitUnits)
			{
				if (unit)
				{
					index += 1;
				}
			}
			// The time value works as the stack cap here. With atk 9 and time 7, three fit units
			// give atk data 27, and ten units are capped to 7 and give 63.
			if (index > time)
			{
				index = time;
			}
			// Here the buffs and the border text are only rewritten when the count changes.
			if (count != index)
			{
				count = index;
				var buffInfo = atkBuff.GetComponent<BuffInfo>();
				buffInfo.data = atk * count;
				state.ResetBuffEffect(buffInfo);

				buffInfo = restoreBuff.GetComponent<BuffInfo>();
				buffInfo.data = restore * count;
				state.ResetBuffEffect(buffInfo);

				borderStr = count.ToString();
				skillInfo.BorderUISet(border, borderStr);
			}
		}
	}
	/// <summary>
	/// Mirror images do not get this effect, so the component, its fitting object and the buffs that
	/// AddSource put on the unit are removed.
	/// </summary>
	void MirrorImageManage()
	{
		var mirror = transform.parent.GetComponent<MirrorImage>();
		if (mirror)
		{
			state = transform.parent.GetComponent<State>();
			state.DeleteSelectBuff(atkBuff);
			state.DeleteSelectBuff(restoreBuff);
			Destroy(fitUnits);
			Destroy(this);
		}
	}
	/// <summary>
	/// Moves the skill info and border to the given source and creates the fitting object and both
	/// buffs on first use. The current count is reapplied with the new values at once, so a source
	/// change takes effect before the next Update. The fitting object gets the new range.
	/// </summary>
	void ResetCurSourceData(GameObject source, SameEnemy mono)
	{
		skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		border = skillInfo.BorderIndex(source);
		skillInfo.BorderUISet(border, count.ToString());
		state = transform.parent.GetComponent<State>();
		if (!fitUnits)
		{
			fitUnits = (GameObject)Instantiate(Resources.Load("BuffMagic/sameEnemy_fit"));
			fitUnits.name = "sameEnemy";
			fitUnits.transform.parent = state.haloGroup;
			fitUnits.transform.localPosition = Vector3.zero;
			atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/sameEnemy_atk"));
			atkBuff.name = "sameEnemy";
			atkBuff.transform.parent = this.transform;
			atkBuff.transform.localPosition = Vector3.zero;
			state.AddUnitBuff(atkBuff);
			restoreBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/sameEnemy_hpRestore"));
			restoreBuff.name = "sameEnemy";
			restoreBuff.transform.parent = this.transform;
			restoreBuff.transform.localPosition = Vector3.zero;
			state.AddUnitBuff(restoreBuff);
		}
		range = mono.Range;
		atk = mono.Atk;
		restore = mono.Restore();
		time = mono.Time;
		var atkInfo = atkBuff.GetComponent<BuffInfo>();
		atkInfo.data = atk * count;
		state.ResetBuffEffect(atkInfo);
		var restoreInfo = restoreBuff.GetComponent<BuffInfo>();
		restoreInfo.data = restore * count;
		state.ResetBuffEffect(restoreInfo);
		var fitMono = fitUnits.GetComponent<FittingUnits>();
		fitMono.BaseData(state, range);
	}
	/// <summary>
	/// A strictly higher curParms takes over the current source, and duplicates are not added to
	/// skillSource.
	/// </summary>
	public void AddSource(GameObject source, SameEnemy mono)
	{
		if (!curSource || mono.curParms > curParms)
		{
			if (curSource)
			{
				skillInfo.BorderUISet(border, string.Empty);
			}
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
		// Clearing the border text keeps the removed source's skill from showing a stale count.
		if (source == curSource)
		{
			skillInfo.BorderUISet(border, string.Empty);
			curSource = null;
			curParms = -1;
		}
		// After curParms is set to -1, any remaining source with a level of zero or more wins;
		// otherwise only a strictly higher one does.
		foreach (var unit in skillSource)
		{
			if (unit)
			{
				if (unit != source)
				{
					list.Add(unit);
					var mono = unit.GetComponent<SameEnemy>();
					if (mono.curParms > curParms)
					{
						curSource = unit;
						curParms = mono.curParms;
					}
				}
			}
		}
		if (list.Count > 0)
		{
			skillSource = new GameObject[list.Count];
			list.CopyTo(skillSource);
			ResetCurSourceData(curSource, curSource.GetComponent<SameEnemy>());
		}
		else
		{
			// Last source gone: the buffs come off the unit, their objects and the fitting object
			// are destroyed, and then this component is destroyed.
			state.DeleteSelectBuff(atkBuff);
			state.DeleteSelectBuff(restoreBuff);
			Destroy(atkBuff);
			Destroy(restoreBuff);
			Destroy(fitUnits);
			Destroy(this);
		}
	}
}
