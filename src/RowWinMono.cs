/*
 * Stacking on-kill bonus. RowWinMono sits on a unit's trigger object, collects every RowWin source
 * granting it, and takes its per-stack values from the source with the highest curParms. Each
 * "RowWin" kill event restarts a timed icon buff and raises the stack count up to overlay. That
 * count scales an attack buff and an attack-speed buff and is shown in the source's skill border.
 * RowWinBuff registers a remove-target event on the icon buff whose handler drops the stacks to
 * zero. AddSource must run before the first kill, because it sets the state, skill info and buffs
 * that the trigger path uses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitSpace;

/// <summary>
/// Attached to the icon buff created in SkillBuffTiming, so that buff's removal can reach the stack
/// counter.
/// </summary>
public class RowWinBuff : MonoBehaviour
{
	private void Start()
	{
		var buffInfo = GetComponent<BuffInfo>();
		// The registered name matches the handler below once the Trigger suffix is added, the same
		// pattern as "RowWin" and RowWinTrigger.
		buffInfo.AddRemoveTargetEvent("RemoveRowWinUnit");
	}
	void RemoveRowWinUnitTrigger()
	{
		// Walks from the buff to the unit it targets and then to that unit's trigger object, where
		// RowWinMono lives; if that component is gone, nothing is reset.
		var buffInfo = GetComponent<BuffInfo>();
		var state = buffInfo.target.GetComponent<State>();
		var mono = state.triggerCtrl.GetComponent<RowWinMono>();
		if (mono)
		{
			mono.RemoveSkillBuff();
		}
	}
}

public class RowWinMono : MonoBehaviour
{
	private float atk = 0;
	private float atkSpd = 0;
	private float delayTime = 0;
	private float runTime = 0;
	private int overlay = 0;
	private int curLay = 0;
	private State state = null;
	private GameObject atkBuff = null;
	private GameObject atkSpdBuff = null;
	private GameObject skillBuff = null;
	private int border = 0;
	private int curCount = 0;
	private SkillInfo skillInfo = null;
	private bool onTiming = false;
	private GameObject curSource = null;
	private int curParms = 0;
	public GameObject[] skillSource = new GameObject[0];
	void Start ()
	{
		var triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.atkKillEvent, "RowWin");
	}
	/// <summary>
	/// Runs once per kill event. With overlay 3 and atk 10, the first three kills set the attack
	/// buff to 10, 20 and 30; a fourth kill leaves it at 30 and only restarts the icon buff's
	/// timer.
	/// </summary>
	void RowWinTrigger()
	{
		// The timer restarts on every kill, even at full stacks, so each kill keeps the icon buff
		// alive, and that buff's removal is what resets the stacks.
		SkillBuffTiming(delayTime);
		curCount++;
		if (curCount > overlay)
		{
			curCount = overlay;
		}
		// The buffs and the border text are rewritten only when the stack count changes.
		if (curLay != curCount)
		{
			curLay = curCount;
			RowWinTime(curLay);
		}
	}
	/// <summary>
	/// Sets both buffs to their per-stack value times index and reapplies them through State; index
	/// 0 removes the bonus but keeps the buff objects.
	/// </summary>
	void RowWinTime(int index)
	{
		var atkInfo = atkBuff.GetComponent<BuffInfo>();
		atkInfo.data = atk * index;
		var atkSpdInfo = atkSpdBuff.GetComponent<BuffInfo>();
		atkSpdInfo.data = atkSpd * index;
		skillInfo.BorderUISet(border, index.ToString());
		state.ResetBuffEffect(atkInfo);
		state.ResetBuffEffect(atkSpdInfo);
	}
	/// <summary>
	/// Creates the icon buff once, parented here, with RowWinBuff added and curSource as its
	/// source; later calls reuse it.
	/// </summary>
	void SkillBuffTiming(float delay)
	{
		BuffInfo buffInfo = null;
		if (!skillBuff)
		{
			skillBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/rowWin_icon"));
			skillBuff.name = "rowWin";
			skillBuff.transform.parent = this.transform;
			skillBuff.AddComponent<RowWinBuff>();
			buffInfo = skillBuff.GetComponent<BuffInfo>();
			buffInfo.BaseData(state.gameObject, curSource);
			var magic = skillBuff.GetComponent<SkillMagic>();
			if (magic)
			{
				magic.AddTargetMagic(transform.parent.gameObject);
			}
			state.AddUnitBuff(skillBuff);
		}
		else
		{
			buffInfo = skillBuff.GetComponent<BuffInfo>();
		}
		buffInfo.DelayBuffTiming(state.gameObject, delay);
	}
	/// <summary>
	/// Brings the bonus to zero and clears both counters, so the next kill starts again at one
	/// stack.
	/// </summary>
	public void RemoveSkillBuff()
	{
		RowWinTime(0);
		curLay = 0;
		curCount = 0;
	}
	/// <summary>
	/// Reads curSource rather than source, so curSource must be set first. Creates the two stat
	/// buffs once, then copies the per-stack values, the cap and the delay; the current stack level
	/// is not reapplied here.
	/// </summary>
	void ResetCurSourceData(GameObject source, RowWin mono)
	{
		skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
		skillInfo.BorderUISet(border, curCount.ToString());
		state = transform.parent.GetComponent<State>();
		if (!atkBuff)
		{
			atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/rowWin_atk"));
			atkBuff.name = "rowWin_atk";
			atkBuff.transform.parent = this.transform;
			atkBuff.transform.localPosition = Vector3.zero;
			state.AddUnitBuff(atkBuff);

			atkSpdBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/rowWin_atkSpd"));
			atkSpdBuff.name = "rowWin_atkSpd";
			atkSpdBuff.transform.parent = this.transform;
			atkSpdBuff.transform.localPosition = Vector3.zero;
			state.AddUnitBuff(atkSpdBuff);
		}
		atk = mono.Atk;
		atkSpd = mono.AtkSpd;
		overlay = mono.Overlay;
		delayTime = mono.DelayTime();
	}
	/// <summary>
	/// A source with a strictly higher curParms takes over, and the old source's border text is
	/// cleared first. The source is added to skillSource only if it is not already there.
	/// </summary>
	public void AddSource(GameObject source, RowWin mono)
	{
		if (!curSource || mono.curParms > curParms)
		{
			if (curSource)
			{
				skillInfo.BorderUISet(border, string.Empty);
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
	/// <summary>
	/// Rebuilds the list without source. If source was current, curParms becomes -1, so any
	/// remaining source with a level of zero or more takes over. With none left, both buffs come
	/// off the unit and the component destroys itself.
	/// </summary>
	public void RemoveSource(GameObject source)
	{
		List<GameObject> list = new List<GameObject>();
		if (source == curSource)
		{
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
					var mono = unit.GetComponent<RowWin>();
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
			ResetCurSourceData(curSource, curSource.GetComponent<RowWin>());
		}
		else
		{
			state.DeleteSelectBuff (atkBuff);
			state.DeleteSelectBuff (atkSpdBuff);
			Destroy(this);
		}
	}
}
