// Stand-in for the Unity engine: the event system, its raycast over UI graphics, and an input
// module that turns the mouse into pointer, click, drag and drop events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { current = this; }

        /// <summary>
        /// Unity also sends deselect and select events to the old and new objects; this stub only
        /// records the choice.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        /// <summary>Active raycast-target graphics whose rectangle holds the point, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.AddRange(PointerModule.Raycast(eventData.position).Select(g => new RaycastResult { gameObject = g }));
        }
    }

    internal static class PointerModule
    {
        static GameObject hovered, press, click, drag;
        static bool dragging;

        internal static void Reset()
        {
            hovered = press = click = drag = null;
            dragging = false;
            EventSystem.current = null;
        }

        /// <summary>Later siblings are drawn over earlier ones, so the list is reversed draw order.</summary>
        internal static List<GameObject> Raycast(Vector2 point)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject root in Engine.Roots.ToList()) Collect(root, point, false, hits);
            hits.Reverse();
            return hits;
        }

        static void Collect(GameObject go, Vector2 point, bool blocked, List<GameObject> hits)
        {
            if (!go.activeSelf || go.destroyed) return;
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            blocked = blocked || (group != null && !group.blocksRaycasts);
            Graphic graphic = go.GetComponent<Graphic>();
            if (!blocked && graphic != null && graphic.enabled && graphic.raycastTarget && go.transform is RectTransform rect)
            {
                Vector3 centre = rect.position;
                // The rectangle is sizeDelta centred on the world position, with no scale,
                // rotation, pivot or anchors, unlike Unity's hit test on the transformed rect.
                if (Math.Abs(point.x - centre.x) <= rect.sizeDelta.x / 2 && Math.Abs(point.y - centre.y) <= rect.sizeDelta.y / 2) hits.Add(go);
            }
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, point, blocked, hits);
        }

        static List<T> Handlers<T>(GameObject go) =>
            go.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();

        /// <summary>The object itself or the nearest parent that handles T.</summary>
        static GameObject HandlerObject<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            if (go == null || go.destroyed) return;
            foreach (T handler in Handlers<T>(go)) call(handler);
        }

        static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = go == null || go.destroyed ? null : go.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        internal static void Process()
        {
            if (EventSystem.current == null) return;
            PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            List<GameObject> hits = Raycast(data.position);
            GameObject top = hits.Count > 0 ? hits[0] : null;

            if (top != hovered)
            {
                List<GameObject> oldChain = Chain(hovered), newChain = Chain(top);
                foreach (GameObject go in oldChain.Where(g => !newChain.Contains(g))) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
                hovered = top;
                foreach (GameObject go in newChain.Where(g => !oldChain.Contains(g))) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }

            if (Input.GetMouseButtonDown(0))
            {
                press = HandlerObject<IPointerDownHandler>(top);
                Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
                click = HandlerObject<IPointerClickHandler>(top);
                drag = HandlerObject<IDragHandler>(top);
                dragging = false;
            }
            else if (Input.held && drag != null && (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
            {
                if (!dragging)
                {
                    dragging = true;
                    Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
                }
                Execute<IDragHandler>(drag, h => h.OnDrag(data));
            }

            if (Input.GetMouseButtonUp(0))
            {
                Execute<IPointerUpHandler>(press ?? click, h => h.OnPointerUp(data));
                if (!dragging && click != null && HandlerObject<IPointerClickHandler>(top) == click)
                    Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
                if (dragging)
                {
                    Execute<IDropHandler>(HandlerObject<IDropHandler>(top), h => h.OnDrop(data));
                    Execute<IEndDragHandler>(drag, h => h.OnEndDrag(data));
                }
                press = click = drag = null;
                dragging = false;
            }
        }
    }
}
