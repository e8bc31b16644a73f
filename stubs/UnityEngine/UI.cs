// Engine stand-in for Unity: UnityEngine.UI. Nothing is drawn; the components hold what the
// scripts set. A click (EnginePlayer.Tap) invokes the button's listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// A click as the event system makes it; an exception in a listener is logged.
        /// </summary>
        internal void Click()
        {
            try
            {
                onClick.Invoke();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>
        /// Setting a new value tells the listeners.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public override void SetNativeSize()
        {
            ((RectTransform)transform).sizeDelta = sprite == null ? Vector2.zero : sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
