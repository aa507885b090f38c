// Stand-in for Unity's UI, events, event systems and scene management, without drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction l in listeners.ToList()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToList()) l(arg0); }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { listeners.Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> l in listeners.ToList()) l(arg0, arg1, arg2); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Player.requestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Player.sceneName }; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        public readonly List<Color> colors = new List<Color>();
        public readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return positions.Count; } }

        public void Clear()
        {
            positions.Clear();
            colors.Clear();
            indices.Clear();
        }

        public void AddVert(Vector3 position, Color color, Vector2 uv0)
        {
            // The uv0 argument is dropped, while Unity's VertexHelper stores it with the vertex.
            positions.Add(position);
            colors.Add(color);
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { indices.AddRange(new[] { idx0, idx1, idx2 }); }
    }

    public class Graphic : UIBehaviour
    {
        internal bool dirty;
        public Color color = Color.white;
        public VertexHelper vertices { get; } = new VertexHelper();
        float fadeFrom = 1, fadeTo = 1, fadeStart, fadeDuration;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void SetVerticesDirty() { dirty = true; }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        internal void rebuild()
        {
            dirty = false;
            OnPopulateMesh(vertices);
        }

        public float alpha
        {
            get
            {
                if (fadeDuration <= 0) return fadeTo;
                return Mathf.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeDuration);
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeStart = Time.time;
            // The ignoreTimeScale argument is ignored, and the fade follows Time.time, which has
            // no time scale here.
            fadeDuration = duration;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public Graphic placeholder;
    }

    public class LayoutGroup : UIBehaviour { }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    /// <summary>Drags move the content; it can travel its size less the view's size from where it started.</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        Vector2? start;

        Vector2 origin { get { if (start == null) start = content.anchoredPosition; return start.Value; } }
        Vector2 range
        {
            get
            {
                var view = ((RectTransform)transform).sizeDelta;
                return new Vector2(Math.Max(0, content.sizeDelta.x - view.x), Math.Max(0, content.sizeDelta.y - view.y));
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return range.x <= 0 ? 0 : (origin.x - content.anchoredPosition.x) / range.x; }
            set { content.anchoredPosition = new Vector2(origin.x - value * range.x, content.anchoredPosition.y); }
        }

        public void OnBeginDrag(PointerEventData eventData) { var o = origin; }

        public void OnDrag(PointerEventData eventData)
        {
            var p = content.anchoredPosition;
            // Content stops hard at either end, while Unity's ScrollRect by default lets it
            // overshoot elastically and keeps it moving with inertia.
            if (horizontal) p.x = Mathf.Clamp(p.x + eventData.delta.x, origin.x - range.x, origin.x);
            if (vertical) p.y = Mathf.Clamp(p.y + eventData.delta.y, origin.y, origin.y + range.y);
            content.anchoredPosition = p;
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }
}
