using UnityEngine;
using UnitSpace;

/// <summary>
/// The poison buff made by UnitPoisonMono: each second the unit loses the poison damage times the
/// stack count, credited to the speller, until the buff's time runs out. When the buff is removed
/// the slows of the UnitPoisonMono go with it.
/// </summary>
public class UnitPoisonBuff : MonoBehaviour
{
    private UnitPoisonMono poisonMono;
    private GameObject speller;
    private float damage;
    private float runTime;

    void Awake()
    {
        // Added while the buff is still parented to the UnitPoisonMono of the poisoned unit.
        poisonMono = transform.parent.GetComponent<UnitPoisonMono>();
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemovePoison");
    }

    /// <summary>
    /// Each new hit sets the damage for its stacks and starts the time again; 8 damage with 3 stacks
    /// is 24 a second.
    /// </summary>
    public void DelayTime(GameObject unit, float data, int count, float time)
    {
        speller = unit;
        damage = data * count;
        runTime = Time.time;
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.speller = unit;
        buffInfo.DelayBuffTiming(poisonMono.transform.parent.gameObject, time);
    }

    void Update()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        if (!buffInfo.BuffTiming || Time.time < runTime + 1)
            return;
        runTime = Time.time;

        State state = buffInfo.target.GetComponent<State>();
        if (!state.IsDead)
        {
            // Poison ticks raise no attack or damage events.
            state.DamageTargetUnEvent(speller, damage, DamageType.magic);
        }
    }

    void RemovePoisonTrigger()
    {
        if (poisonMono)
        {
            poisonMono.RemovePoisonBuff();
        }
    }
}
