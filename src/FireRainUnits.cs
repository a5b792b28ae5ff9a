/*
 * Lifetime controller for one fire rain area. Once per second, Update starts a volley and damages
 * every unit the ColliderSphereFrame reports. ShootPoint then spawns one missile per frame until
 * the volley ends, and the object destroys itself once the tick count passes time.
 */
using UnityEngine;

public class FireRainUnits : MonoBehaviour {

	private float range;
	private float data;
	private float runTime = 0;
	private int time;
	private int shootNum;
	private int flameNum = 8;
	private int flameRun;
	private bool toShoot;
	private Vector3 spanwPoint;
	private GameObject speller;
	private ColliderSphereFrame mono;
	private UnitSpace.SkillType skillType;
	private UnitSpace.DamageType damageType;

	void Start () {
		runTime = Time.time;
		mono = GetComponent<ColliderSphereFrame>();
	}

	/// <summary>
	/// Called right after AddComponent, before Start runs. The spawn point is the owner's position
	/// at that moment.
	/// </summary>
	public void BaseData(GameObject source, int timeData, float rangeData, float dataData)
	{
		SkillInfo skillInfo = source.transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = source.GetComponent<SpellTarget>();
		skillType = skillInfo.skillType;
		damageType = spellTarget.damageType;

		time = timeData;
		range = Data.YardToRange(rangeData);
		data = dataData;
		speller = skillInfo.owner;
		spanwPoint = speller.transform.position;
	}

	void Update () {
		// With time 10, volleys start on ticks 0 to 9 and damage lands on ticks 1 to 11. Tick 11
		// destroys the object after dealing its damage.
		if(Time.time > runTime + 1.0f)
		{
			runTime = Time.time;
			if(shootNum < time)
				toShoot = true;
			DamageUnits(shootNum);
			shootNum ++;
		}

		if(toShoot)
		{
			ShootPoint();
		}
	}

	/// <summary>
	/// 生成导弹射出
	/// </summary>
	private void ShootPoint()
	{
		flameRun ++;
		// Seven missiles per volley: flameRun values 1 to 7 spawn one each, and the eighth call
		// resets the counter and ends the volley.
		if(flameRun < flameNum)
		{
			// Targets fall in a square of plus or minus two thirds of the converted range around
			// the area centre, slightly above it. Missiles start 12 units above the spawn point.
			float tempRange = range * 2/3;
			Vector3 point= new Vector3(transform.position.x + Random.Range(-tempRange, tempRange),
			                               transform.position.y + 0.2f,
			                               transform.position.z + Random.Range(-tempRange, tempRange));
			Vector3 spanwPointHigh = spanwPoint + new Vector3(0, 12, 0);
			GameObject missile;
			if(flameRun == 1)
				missile = Unit.CreateMissile("rockFire", 9, 0);
			else
				missile = Unit.CreateMissile("rockFire", 9, 0, true);
			Unit.MissileFlyToPoint(speller, point, missile, missile, spanwPointHigh, "null");
		}else
		{
			flameRun = 0;
			toShoot = false;
		}

	}

	/// <summary>
	/// 直径内持续造成伤害
	/// </summary>
	private void DamageUnits(int index)
	{
		if(index > 0)
		{
			foreach(GameObject go in mono.FitUnits)
			{
				// Skips units destroyed since the frame recorded them.
				if(go)
				{
					State state = go.GetComponent<State>();
					state.SkillDamage(speller, data, damageType, skillType);
				}
			}
			if(index > time)
			{
				Destroy(gameObject);
			}
		}
	}

}
