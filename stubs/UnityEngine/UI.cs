// Stand-in for Unity's UI (UnityEngine.UI: Image, Text, Button, Toggle, InputField, ScrollRect,
// Scrollbar, layout groups, LayoutElement, Outline) so the game's scripts run without Unity. Not
// the real UnityEngine.UI: nothing is drawn; the components keep the state the scripts set, which
// the host can print (EngineHost / the example's `show`).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public float alphaHitTestMinimumThreshold;

        /// <summary>
        /// The body is empty here, so the size is left as it is; Unity instead resizes the
        /// RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    /// <summary>Interactable when its own flag is set and no parent CanvasGroup turns
    /// interaction off, as in Unity.</summary>
    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;

        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var cg = FindCanvasGroup(t.gameObject);
                if (cg != null && !cg.interactable) return false;
            }
            return true;
        }

        static CanvasGroup FindCanvasGroup(GameObject g)
        {
            foreach (var c in g.components)
                if (c is CanvasGroup cg && !cg.destroyed && cg.enabled) return cg;
            return null;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The event data is ignored here, so a click with any button counts; Unity's Button reacts
        /// only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn = true;

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// The pointer button is ignored here as well, unlike Unity, whose Toggle flips only on a
        /// left click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string _text = "";

        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool isFocused { get; internal set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public class LayoutElement : MonoBehaviour { }

    public abstract class BaseMeshEffect : MonoBehaviour { }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }
}
