/*
 * Routes settings controls to the set panel by object name: a click saves a toggle, a slider
 * change saves the slider, and SliderValueReture calls LoadSlider for it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;


public class UIMeshSetOrder : MonoBehaviour,IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Data.meshManage.meshSeco.meshSet.SaveToggle(gameObject.name);
	}

	public void SliderValueChange()
	{
		Data.meshManage.meshSeco.meshSet.SaveSlider(gameObject.name);
	}

	public void SliderValueReture()
	{
		Data.meshManage.meshSeco.meshSet.LoadSlider(gameObject.name);
	}
}
