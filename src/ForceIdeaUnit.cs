/*
 * Stuns the unit last recorded by the sibling ColliderSphereHit for lastTime, credited to speller,
 * then starts or refreshes a ForceIdeaMono on that unit's trigger controller with rate and
 * lastTime. BaseData must fill these fields before SphereHitEffect runs.
 */
using UnityEngine;

public class ForceIdeaUnit : MonoBehaviour {

    private GameObject speller;
    private float rate, lastTime;
    private ColliderSphereHit hitUnits;

	private void Start ()
    {
        hitUnits = GetComponent<ColliderSphereHit>();
    }
	
    private void SphereHitEffect()
    {
        UnitBuff.StuneUnit(speller, hitUnits.LastUnit, lastTime);
        State state = hitUnits.LastUnit.GetComponent<State>();
        ForceIdeaMono mono = state.triggerCtrl.GetComponent<ForceIdeaMono>();
        // An existing ForceIdeaMono is reused, so repeated hits refresh one component instead of
        // stacking them.
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<ForceIdeaMono>();
        mono.BaseData(rate, lastTime);
    }

    public void BaseData(GameObject unit, float rateData, float lastData)
    {
        speller = unit;
        rate = rateData;
        lastTime = lastData;
    }
}
