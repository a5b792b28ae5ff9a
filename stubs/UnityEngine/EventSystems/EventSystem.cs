// The stand-in for the Unity engine: EventSystem. Unity finds the UI object under the pointer; here
// the host names it, and the pointer events go to that object's handlers the way Unity sends them.
// A UI object's screen point is its position (the canvas is a screen-space one).
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static void Click(GameObject target)
        {
            Click(target, target.transform.position);
        }

        // Press and release over target at position: pointer down, pointer up, then the click when
        // the object that took the press also takes the click. A UI object that takes the press or the
        // click keeps the pointer; over one that takes neither (the full-screen background), a world
        // object under the point that takes a click is hit first, as the main camera's
        // PhysicsRaycaster finds it.
        public static void Click(GameObject target, Vector2 position)
        {
            if (Handler<IPointerClickHandler>(target) == null && Handler<IPointerDownHandler>(target) == null)
            {
                target = WorldClick(position) ?? target;
            }
            PointerEventData data = Data(target, position);
            GameObject press = Press(target, data);
            Send<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d));
            if (press != null && press == Handler<IPointerClickHandler>(target))
            {
                Send<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(d));
            }
        }

        // A press on target that is held: pointer down, the drag and release come later by Drag.
        public static void Press(GameObject target)
        {
            Press(target, Data(target, target.transform.position));
        }

        // Press on from (unless it is held from Press), drag to position over to and let go there:
        // pointer down, drag, pointer up (to the pressed object), then drop on to. A drag makes no
        // click.
        public static void Drag(GameObject from, GameObject to, Vector2 position, bool held = false)
        {
            PointerEventData data = Data(from, from.transform.position);
            GameObject press = held ? Pressed(from) : Press(from, data);
            data.position = position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = to, screenPosition = position };
            Send<IDragHandler>(Handler<IDragHandler>(from), data, (h, d) => h.OnDrag(d));
            Send<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d));
            Send<IDropHandler>(Handler<IDropHandler>(to), data, (h, d) => h.OnDrop(d));
        }

        // The pointer comes over target: every object from target up to the root hears it.
        public static void Enter(GameObject target)
        {
            Hover<IPointerEnterHandler>(target, (h, d) => h.OnPointerEnter(d));
        }

        public static void Exit(GameObject target)
        {
            Hover<IPointerExitHandler>(target, (h, d) => h.OnPointerExit(d));
        }

        static PointerEventData Data(GameObject target, Vector2 position)
        {
            PointerEventData data = new PointerEventData();
            data.position = position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target, screenPosition = position };
            return data;
        }

        // The press goes to the nearest object upward that takes it, or else to the one that takes
        // the click; the release is sent back there. The stand-in also lets an object that only
        // takes the release (a full-screen background) be the pressed one.
        static GameObject Press(GameObject target, PointerEventData data)
        {
            Send<IPointerDownHandler>(Handler<IPointerDownHandler>(target), data, (h, d) => h.OnPointerDown(d));
            return Pressed(target);
        }

        static GameObject Pressed(GameObject target)
        {
            GameObject press = Handler<IPointerDownHandler>(target);
            if (press == null)
            {
                press = Handler<IPointerClickHandler>(target);
            }
            if (press == null)
            {
                press = Handler<IPointerUpHandler>(target);
            }
            return press;
        }

        // The nearest collider under the screen point whose object, or a parent, takes the click.
        static GameObject WorldClick(Vector2 position)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Ray ray = cam.ScreenPointToRay(position);
            GameObject found = null;
            float nearest = float.MaxValue;
            foreach (Collider c in Physics.Colliders())
            {
                float distance;
                Vector3 normal;
                if (c.RayEnter(ray, out distance, out normal) && distance < nearest && Handler<IPointerClickHandler>(c.gameObject) != null)
                {
                    nearest = distance;
                    found = c.gameObject;
                }
            }
            return found;
        }

        static void Hover<T>(GameObject target, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            PointerEventData data = Data(target, target.transform.position);
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                Send(t.gameObject, data, call);
            }
        }

        // The nearest object from target upward with an active, enabled component of kind T.
        static GameObject Handler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is T && Listens(c))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            if (go == null)
            {
                return;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T && Listens(c))
                {
                    try
                    {
                        call(c as T, data);
                    }
                    catch (Exception e)
                    {
                        Host.Report(e);
                    }
                }
            }
        }

        static bool Listens(Component c)
        {
            Behaviour b = c as Behaviour;
            return c.gameObject.activeInHierarchy && (b == null || b.enabled);
        }
    }
}
