/*
 * One clickable list option: OrderInfo sets its text and color, and a click hands the option, with
 * its index and order, to ChooseClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHeroCreateOrder : MonoBehaviour, IPointerClickHandler {

	public Text text;
	public int index;
	public string order;
	
	public void OrderInfo(string info, Color color){
		text.text = info;
		text.color = color;
	}
	
	public void OnPointerClick(PointerEventData eventData){
		Data.meshManage.heroCreate.ChooseClick(this);
	}
}
