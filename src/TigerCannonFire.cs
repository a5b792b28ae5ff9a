/*
 * Fires a volley of cannon shells at random points around this sphere frame and removes the frame
 * after the last shell lands. BaseData stores the values and turns the frame away from the caster.
 * Update then launches time shells spaced intervalTime apart, and each TigerCannonFly reports its
 * impact through CannonBomb.
 */
using UnityEngine;

public class TigerCannonFire : MonoBehaviour
{
	bool begin;
	float rect;
	float intervalTime = 0.2f;
	float range;
	float data;
	float def;
	float delayTime;
	float faceTime;
	float runTime;
	int time;
	int shootNum;
	int bombNum;
	ColliderSphereFrame mono;
	GameObject speller;
	UnitSpace.SkillType skillType;
	UnitSpace.DamageType damageType;

	void Start()
	{
		runTime = Time.time;
		delayTime = runTime + delayTime;
		// Update waits for begin, and with runTime set to now, the first shell fires on the first
		// Update.
		begin = true;
	}

	public void BaseData(GameObject unit, float rectData, int timeData, float rangeData, float damData, float defData, float delay, UnitSpace.SkillType sType, UnitSpace.DamageType dType)
	{
		speller = unit;
		rect = rectData;
		time = timeData;
		range = rangeData;
		data = damData;
		def = defData;
		skillType = sType;
		damageType = dType;
		mono = GetComponent<ColliderSphereFrame>();
		delayTime = delay;
		faceTime = delay;

		// With 10 shots the gap is 0.3 s, so the shells fire over 2.7 s.
		intervalTime = 3.0f / time;

		Vector3 vector3sf = transform.position - speller.transform.position;
		Vector2 vector2sf = new Vector2(vector3sf.x, vector3sf.z);
		vector2sf.Normalize();
		transform.LookAt(transform.position + new Vector3(vector2sf.x, transform.position.y, vector2sf.y));
	}

	public void CannonBomb()
	{
		bombNum++;
		// Destroying the frame only when the count reaches time means it ends after every launched
		// shell has reported.
		if (bombNum == time)
		{
			Destroy(this.gameObject);
		}
	}

	void Update()
	{
		if (!begin)
		{
			return;
		}
		if (shootNum == time)
		{
			return;
		}
		if (Time.time >= runTime)
		{
			runTime += intervalTime;
			ShootPoint();
			++shootNum;
		}
	}

	void ShootPoint()
	{
		float offset = Data.YardToRange(rect) / 2.0f;
		// The offset is half the converted area size, so targets fall in a square around the frame
		// centre, 0.2 above it.
		Vector3 point = new Vector3(transform.position.x + Random.Range(-offset, offset), transform.position.y + 0.2f, transform.position.z + Random.Range(-offset, offset));
		// Shells start 600 units behind the frame along its facing and 10 units up.
		Vector3 from = Unit.TransformForwardDistance(this.gameObject, -600.0f) + new Vector3(0, 10, 0);
		GameObject channon = Unit.CreateMissile("cannon", 10.0f, 0.5f);
		TigerCannonFly cannonFly = channon.AddComponent<TigerCannonFly>();
		cannonFly.Mono = mono;
		cannonFly.BaseData(speller, data, Data.YardToRange(range), def, faceTime, skillType, damageType);
		Unit.MissileFlyToPoint(speller, point, channon, channon, from, "TigerCannonBomb");
	}

}
