// The stand-in for the Unity engine: Input. The host feeds it (a key, a mouse click, touches) before
// a frame; the frame loop clears it with EndFrame after the frame, as a press lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> keysDown = new List<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static bool mouseUp;

        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Only the left button (0) is fed.
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        // Host side: the key goes down in the coming frame.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // Host side: the left mouse button is let go at a screen point in the coming frame.
        public static void Click(Vector2 position)
        {
            mousePosition = position;
            mouseUp = true;
        }

        // Host side: a finger at a screen point in the coming frame.
        public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            touchList.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touchList.Clear();
            mouseUp = false;
        }
    }
}
