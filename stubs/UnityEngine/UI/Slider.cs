// The stand-in for the Unity engine: Slider, a value kept between its ends.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;

        float current;

        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }
}
