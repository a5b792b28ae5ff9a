// The stand-in for the Unity engine: coroutines and what they yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object waitFor;
        int waitFrame;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool AtEndOfFrame
        {
            get { return waitFor is WaitForEndOfFrame; }
        }

        // Whether what it last yielded lets it go on now.
        internal bool Ready
        {
            get
            {
                if (Time.frameCount <= waitFrame)
                    return false;
                if (waitFor is WaitForSeconds)
                    return Time.time >= waitUntil;
                if (waitFor is Coroutine)
                    return ((Coroutine)waitFor).done;
                if (waitFor is AsyncOperation)
                    return ((AsyncOperation)waitFor).isDone;
                // Any other yielded value, an IEnumerator included, just waits one frame here;
                // Unity runs a yielded IEnumerator as a nested coroutine and waits for it to
                // finish.
                return true;
            }
        }

        internal void Resume()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            waitFor = routine.Current;
            waitFrame = Time.frameCount;
            if (waitFor is WaitForSeconds)
                waitUntil = Time.time + ((WaitForSeconds)waitFor).seconds;
        }
    }
}
