/*
 * Strikes the units caught by its sphere frame one at a time, one per 0.33-second tick, in array
 * order, until every entry has been visited or the caster dies. Each strike deals the caster's
 * AI_Attack damage plus the bonus damage and gives the caster AP.
 */
using UnityEngine;
using System;

public class ChargeHorseUnit : MonoBehaviour
{
	private int count = 0;
	private float intervalTime = 0.33f;
	private float runTime;
	private float damage = 0;
	private float ap = 0;
	private float range;
	private State state;
	private AI_Attack aiAttack;
	private GameObject fitCollider;
	private GameObject[] fitUnits;
	private Vector3 spellPoint;
	private bool isReady;

	void Start()
	{
		// AI_Attack is found by name in monoOrder; without it the frame object is destroyed.
		int n = Array.IndexOf(state.monoCtrl.monoOrder, "AI_Attack");
		if(n != -1)
		{
			aiAttack = (AI_Attack)state.monoCtrl.mono[n];
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void BaseData(State mono, Vector3 point, float damData, float apData, float rangeData)
	{
		state = mono;
		spellPoint = point;
		damage = damData;
		ap = apData;
		range = Data.YardToRange(rangeData);
		runTime = Time.time + intervalTime;
	}

	void FitUnitsEffect()
	{
		ColliderSphereFrame mono = GetComponent<ColliderSphereFrame>();
		fitUnits = mono.FitUnits;
		if (fitUnits.Length > 0)
		{
			isReady = true;
			AttackTarget();
			runTime = Time.time + intervalTime;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (!isReady)
		{
			return;
		}

		if (state.IsDead)
		{
			Destroy(gameObject);
		}
		else
		{
			if (Time.time >= runTime)
			{
				// runTime advances by a fixed step, so after a long frame it catches up one strike
				// per frame.
				runTime += intervalTime;
				if (AttackTarget() == fitUnits.Length)
				{
					Destroy(gameObject);
				}
			}
		}
	}

	int AttackTarget()
	{
		// Resumes at count, which also grows for skipped entries; e.g. with the first of three
		// units dead, the first tick hits index 1 (count 2), the next hits index 2 (count 3), and
		// the run ends.
		for (int i = count; i < fitUnits.Length; i++)
		{
			count += 1;
			if (!fitUnits[i])
			{
				continue;
			}
			State s = fitUnits[i].GetComponent<State>(); 
			if (s.IsDead || DataCount.DistanceAxisXZ(fitUnits[i].transform.position, spellPoint) > range+0.5f)
			{
				continue;
			}

			Skill.LightiningUnits("lightThunderRed", state.gameObject, fitUnits[i], 0.5f);
			float dam = aiAttack.AttackDamage(s) + damage;
			s.AttackDamage(state.gameObject, dam, state.attackType);
			state.AddAP(ap);
			break;
		}

		return count;
	}
}
