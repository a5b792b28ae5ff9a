/*
 * Holds the pending attack bonus. It hooks the owner's attack-spell event, then either fires once
 * and removes itself, or removes itself unused when delayTime runs out.
 */
using UnityEngine;

public class ShootBombMono : MonoBehaviour
{
    float atk;
    float rate;
    GameObject atkBuff;
    GameObject bloorBuff;
    float delayTime = 8;


    void Start()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        tc.AddEventString(ref tc.atkSpellEvent, "AtkSpell_ShootBomb");
    }
    void AtkSpell_ShootBombTrigger()
    {
        TriggerCtrl tc = GetComponent<TriggerCtrl>();
        AI_Attack ai = tc.backuper.GetComponent<AI_Attack>();
        // Random.Range(0, 99) on ints yields 0 to 98, so rate 25 succeeds for 25 of 99 values.
        // With atk 0.6, AtkData is then multiplied by 2.2, otherwise by 1.6.
        if (rate > Random.Range(0, 99))
        {
            ai.AtkData *= (1 + atk * 2);
        }
        else
        {
            ai.AtkData *= (1 + atk);
        }
        tc.RemoveEventString(ref tc.atkSpellEvent, "AtkSpell_ShootBomb");
        Destroy(this);
    }

    public void DelayTime(float atkData, float rateData, float time)
    {
        this.atk = atkData * 0.01f;
        this.rate = rateData;
        this.delayTime = time;
    }
    void Update()
    {
        delayTime -= Time.deltaTime;
        if (delayTime < 0.0f)
        {
            TriggerCtrl tc = GetComponent<TriggerCtrl>();
            tc.RemoveEventString(ref tc.atkSpellEvent, "AtkSpell_ShootBomb");
            Destroy(this);
        }
    }
}
