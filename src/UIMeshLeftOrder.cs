/*
 * Acts on the order string of an icon button from UIMeshLeft. levelCount opens the point panel and
 * skillCount updates the skill slots, both only when soulCore exists; shopping opens the shop if
 * one is set. Hovering shows the optional enter image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMeshLeftOrder : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
		public string order;
		public Image enter;


		public void OnPointerClick (PointerEventData eventData)
		{
				switch (order) {
				case "levelCount":
						if (Data.meshManage.meshState.soulCore) {
								Data.meshManage.meshPoint.MeshPointOpen ();
						}
						break;
				case "skillCount":
						if (Data.meshManage.meshState.soulCore) {
								Data.meshManage.skillSlot.LevelupUIUpdate (Data.meshManage.meshState.soulCore.skillCount);
						}
						break;		
				case "shopping":
						if (Data.meshManage.meshShop) {
								Data.meshManage.meshShop.MeshShopOpen (true);
						}
						break;
				}
		} 

		public void OnPointerEnter (PointerEventData eventData)
		{
				if (enter) {
						enter.enabled = true;
				}
		}

		public void OnPointerExit (PointerEventData eventData)
		{
				if (enter) {
						enter.enabled = false;
				}
		}

}
