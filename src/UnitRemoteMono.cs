/*
 * Switches a unit between melee and ranged when a weapon calls for it, and can restore its own
 * setting later. Awake captures the base isRemote and damRangeBase before any weapon edits them.
 * RemoteByWeapon writes the weapon's values and shows an icon buff only while they differ from the
 * base. RemoteToBase puts the captured values back and removes the buff.
 */
using UnityEngine;
public class UnitRemoteMono : MonoBehaviour {
	private GameObject weaponBuff = null;
	private string fileType = "BuffType";
	private string buffType = "unitRemote";

	private float damRangeBase;
	private bool remoteBase;
	private bool weaponRemote;

	private void Awake(){
		State owner = transform.parent.GetComponent<State>();
		remoteBase = owner.isRemote;
		damRangeBase = owner.damRangeBase;
	}

	public void RemoteToBase(){
		State owner = transform.parent.GetComponent<State>();
		owner.isRemote = remoteBase;

		UnitBase.DamageRangeBase(owner, damRangeBase);

		if(!weaponBuff) return;
		owner.DeleteSelectBuff(weaponBuff);
		weaponBuff = null;
	}

	public void RemoteByWeapon(bool isRemote, float damRange){
		weaponRemote = isRemote;

		State owner = transform.parent.GetComponent<State>();
		owner.isRemote = weaponRemote;
		/***远程武器***/
		owner.damRangeBase = damRange;

		UnitBase.DamageRangeBase(owner, damRange);

		// A weapon that matches the base needs no icon, so any existing one is deleted.
		if(remoteBase == weaponRemote){
			if(weaponBuff)
				owner.DeleteSelectBuff(weaponBuff);
			return;
		}

		if(!weaponBuff){
			weaponBuff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;

			owner = transform.parent.GetComponent<State>();
			weaponBuff.transform.parent = owner.triggerCtrl.transform;
			SkillMagic magic = weaponBuff.GetComponent<SkillMagic>();
			if(magic){
				if(weaponRemote){
					magic.sprite = Resources.Load
						("effectIcon/remote", typeof(Sprite)) as Sprite;
				}
				else{
					magic.sprite = Resources.Load
						("effectIcon/melee", typeof(Sprite)) as Sprite;
				}
			}
			owner.AddUnitBuff(weaponBuff);
		}
	}
}
