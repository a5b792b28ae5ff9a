// The stand-in for the Unity engine: Toggle, a switch that a click turns over.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }
}
