/*
 * When this component starts on a missile, it asks the speller's MultipleArrowMono for extra
 * target transforms. It launches one copy of the missile at each of them, passing on the original
 * damage and damage type through a MultipleArrowUnit.
 */
using UnityEngine;

public class MultipleArrowMissile : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Missile missile = GetComponent<Missile>();
		State state = missile.speller.GetComponent<State>();
		MultipleArrowMono arrowMono = state.triggerCtrl.GetComponent<MultipleArrowMono>();
		if(arrowMono){
			Transform[] list = arrowMono.ArrowAttackUnits(missile.target.transform);
			foreach(Transform unit in list){
                GameObject subMissile = Unit.CreateMissile(missile.misName, missile.misSpd,
                        missile.misRate, true);
				// Each sub-missile is placed under levelBase, takes this missile's rotation and
				// starts from this missile's position.
				subMissile.transform.parent = Data.levelBase;
				subMissile.transform.rotation = transform.rotation;
				MultipleArrowUnit unitMono = subMissile.AddComponent<MultipleArrowUnit>();
				unitMono.BaseData(missile.damValue,missile.damageType);
				Unit.MissileFlyToUnit(missile.speller, unit.gameObject, subMissile, subMissile, transform.position, "MultipleArrow");
			}
		}else{
			// Only this component is removed; the Missile component and its object are left in
			// place.
			Destroy(this);
		}
	}
}
