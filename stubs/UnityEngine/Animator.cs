// The stand-in for the Unity engine: Animator. It keeps its controller, speed and the state it was
// last told to cross-fade to; no pose is computed. The states hold no clips, and Unity gives an
// empty state a length of one second, so a transition lasts its (normalized) duration in seconds.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        string state = "";
        float transitionEnd;

        public void CrossFade(string stateName, float transitionDuration)
        {
            state = stateName;
            transitionEnd = Time.time + transitionDuration;
        }

        public bool IsInTransition(int layerIndex)
        {
            return Time.time < transitionEnd;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public float length { get { return 1f; } }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
