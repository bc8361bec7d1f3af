// Part of a plain stand-in for the Unity engine: UI graphics, buttons, events and the event system.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [System.NonSerialized] List<UnityAction> calls;
        List<UnityAction> Calls => calls ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray()) call();
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        Material mat;

        public virtual Material material
        {
            get => mat ??= new Material(Shader.Find("UI/Default"));
            set => mat = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;

        /// <summary>
        /// Height is the line count times fontSize, so "a\nb" at size 14 gives 28; Unity instead
        /// measures the laid-out text with its font.
        /// </summary>
        public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [System.NonSerialized] ButtonClickedEvent click;

        public ButtonClickedEvent onClick { get => click ??= new ButtonClickedEvent(); set => click = value; }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // A screen-space canvas: a Graphic's rectangle is centred at its position read as pixels.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector2 at = eventData.position;
            // Hits keep child order with no depth sort, unlike Unity's GraphicRaycaster, which
            // puts the front-most hit first.
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
            {
                RectTransform rt = g.transform as RectTransform;
                if (rt == null || !g.isActiveAndEnabled || !g.raycastTarget) continue;
                Vector3 p = rt.position, s = rt.lossyScale;
                if (Mathf.Abs(at.x - p.x) * 2 <= rt.sizeDelta.x * Mathf.Abs(s.x) && Mathf.Abs(at.y - p.y) * 2 <= rt.sizeDelta.y * Mathf.Abs(s.y))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem last;

        public static EventSystem current
        {
            get
            {
                if (last == null || !last.isActiveAndEnabled)
                {
                    last = null;
                    foreach (EventSystem e in FindObjectsOfType<EventSystem>())
                        if (e.isActiveAndEnabled) last = e;
                }
                return last;
            }
            set => last = value;
        }

        void OnEnable() => last = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // The merged list is left unsorted, whereas Unity sorts it so that the front-most hit
            // comes first.
            raycastResults.Clear();
            foreach (BaseRaycaster r in FindObjectsOfType<BaseRaycaster>())
                if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class BaseRaycaster : MonoBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
