/*
 * Finishes setting up a spawned unit over its first two frames and then removes itself. The first
 * frame adds drop components and a kinematic Rigidbody without gravity; the second applies the
 * skill passed to SkillBaseData. DorpBaseData and SkillBaseData must be called before those frames
 * run. The drop sources are static, so every instance uses whichever pair was passed last.
 */
using UnityEngine;
using System.Collections;

public class ScreenUnitFrame : MonoBehaviour {
	
	public static ScreenDorpItem dorpItem;
	public static ScreenDorpWeapon dorpWeapon;
	private int itemIndex,weaponIndex;
	private bool haveSkill;
	private UnitSpace.FightSkill fightSkill;

	private void Start () {
		StartCoroutine(WaitFromFrame(2));
	}

	private IEnumerator WaitFromFrame (int frame) {
		for(int i=0;i<frame;i++){
			switch(i){
			case 0:
				AddUnitDorpMono();
				Rigidbody rigi = gameObject.AddComponent<Rigidbody>();
				rigi.useGravity = false;
				rigi.isKinematic = true;
				break;
			case 1:
				AssignUnitSkill();
				break;
			}
			yield return null;
		}
		Destroy(this);
	}
	
	public void DorpBaseData (ScreenDorpItem item,ScreenDorpWeapon weapon,int iIndex,int wIndex) {
		dorpItem = item;
		dorpWeapon = weapon;
		itemIndex = iIndex;
		weaponIndex = wIndex;
	}
	
	public void SkillBaseData (UnitSpace.FightSkill mono) {
		haveSkill = true;
		fightSkill = mono;
		// The skill AI is on the unit from the start, so Action_LaunchAI leaves it its mana.
		if(!GetComponent<Action_AISkill>()){
			gameObject.AddComponent<Action_AISkill>();
		}
	}
	
	private void AddUnitDorpMono () {
		// An index of 0 or below means no drop of that kind.
		if(itemIndex > 0){
			dorpItem.AssignDorpItem(gameObject,itemIndex);
		}
		if(weaponIndex > 0){
			dorpWeapon.AssignDorpWeapon(gameObject,weaponIndex);
		}
	}
	
	private void AssignUnitSkill () {
		if(!haveSkill){return;}
		Action_AISkill action = GetComponent<Action_AISkill>();
		if(!action){
			action = gameObject.AddComponent<Action_AISkill>();
		}
		action.SkillAssign(fightSkill);
	}
}
