// The stand-in for the Unity engine: UnityEvent, with the one call that the editor wires: a target
// object and the name of its method, sent to it as a message.
namespace UnityEngine.Events
{
    public class UnityEvent
    {
        public Object target;
        public string method;

        public void Invoke()
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go && !string.IsNullOrEmpty(method))
            {
                go.SendMessage(method);
            }
        }
    }
}
