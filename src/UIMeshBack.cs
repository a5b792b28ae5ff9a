/*
 * Handles releases and drops on the background behind the UI. A release closes every open panel,
 * several at once if needed. Only when no panel was open does it count as a tap on the world,
 * placing the touch mark and hit-testing that screen point. A drop while a skill is selected
 * clears the selection and puts an item or weapon on the terrain, depending on the skill type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;

public class UIMeshBack : MonoBehaviour, IEventSystemHandler, IPointerUpHandler, IDropHandler 
{
	public void OnPointerUp (PointerEventData eventData){
		// While stopCtrl is set, releases are ignored entirely.
		if(Data.stopCtrl){return;}
		bool handled = false;
		if(Data.meshManage.meshPoint.IsOpen){
			Data.meshManage.meshPoint.MeshPointClose();
			handled = true;
		}
		if(Data.meshManage.isLevelUp){
			Data.meshManage.skillSlot.LevelupUIUpdate(0);
			handled = true;
		}
		if(Data.meshManage.meshGlobal.IsOpen){
			Data.meshManage.meshGlobal.MeshGlobalClose();
			handled = true;
		}
		if(Data.meshManage.meshHold.IsOpen){
			Data.meshManage.meshHold.MeshHoldClose();
			handled = true;
		}
		if(Data.meshManage.meshSpell.IsOpen){
			Data.meshManage.meshSpell.PointerUp(eventData.pointerCurrentRaycast);
			handled = true;
		}
		if(Data.meshManage.meshShop.IsOpne){
			Data.meshManage.meshShop.MeshShopOpen(false);
			handled = true;
		}
		if(!handled){
			Vector3 mark = (Vector3)eventData.pointerCurrentRaycast.screenPosition;
			Data.touchMark.ResetShade(mark);
			Data.playerCtrl.HitScreenObject(mark);
		}
	}

	public void OnDrop(PointerEventData eventData){
		if(Data.meshManage.skillSelect){
			Data.meshManage.select.OpenSelect(null);
			switch(Data.meshManage.skillSelect.skillType){
			case SkillType.item:{
					Data.meshManage.DorpItemToTerrain(eventData.pointerCurrentRaycast.screenPosition);
					break;
				}
			case SkillType.weapon:{
					Data.meshManage.DorpWeaponToTerrain(eventData.pointerCurrentRaycast.screenPosition);
					break;
				}
			}
			Data.touchMark.ResetShade(eventData.pointerCurrentRaycast.screenPosition);
		}
	}
}
