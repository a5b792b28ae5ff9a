/*
 * For lastTime seconds, spreads part of each attack's damage to other units near the one hit.
 * SplitAttackTime must be called before the first Update, because lastTime starts at 0 and the
 * component would remove itself at once. The trigger reads the hit unit and the damage from
 * TriggerCtrl after each attack ends.
 */
using UnityEngine;

public class UnitSplitAttack : MonoBehaviour
{
    public float        rate            = 0f;
    public float        range           = 0f;
    public float        lastTime        = 0f;

    bool[] unitType = {true,false};
    bool[] relaType = {false,false,true,false,false};
	
	// Use this for initialization
	void Start ()
    {
		TriggerCtrl mCtrl = GetComponent<TriggerCtrl>();
		mCtrl.AddEventString(ref mCtrl.atkEndEvent,"SplitAttack");
	}

    // Update is called once per frame
    void Update ()
    {
		lastTime-=Time.deltaTime;

		//状态失效函数体
		if(lastTime<0)
		{
			TriggerCtrl mCtrl = GetComponent<TriggerCtrl>();
			mCtrl.RemoveEventString(ref mCtrl.atkEndEvent,"SplitAttack");
            GameObject.Destroy(this);
		}
    }

	void SplitAttackTrigger()
	{
		GameObject owner = transform.parent.gameObject;
        GameObject attacked = GetComponent<TriggerCtrl>().attacked;
		float lastDam = GetComponent<TriggerCtrl>().lastFloat;

        // Units within range of the hit unit are filtered by the flag arrays; each one except the
        // hit unit takes real damage. Example: with rate 0.3 and a last hit of 200, each of them
        // takes 60.
        GameObject[] cir = Unit.GetPointRangeUnits(owner,attacked.transform.position,range,unitType,relaType);

        foreach(GameObject p in cir)
        {
            if(p != attacked)
            {
                p.GetComponent<State>().DamageTarget(owner, lastDam*rate ,UnitSpace.DamageType.real);
            }
        }
	}

    public void SplitAttackTime(float rateData, float rangeData, float lastData)
    {
        // The rate arrives as a percentage: 30 becomes 0.3.
        rate = rateData*0.01f;
        range = rangeData;
        lastTime = lastData;
    }
}
