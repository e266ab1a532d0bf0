// Stand-in for Unity's UI (UnityEngine.UI: Image, Text, InputField, Slider) and its event system
// (UnityEngine.EventSystems: IPointerClickHandler, PointerEventData). Nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool preserveAspect;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>The field that takes typed text.</summary>
        public static InputField focused;
        public string text = "";
        public void Select() => focused = this;
        public void OnPointerClick(PointerEventData eventData) => Select();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public event Action<float> onValueChanged;

        // Kept within 0..1; a change, from code too, is passed on.
        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, 0, 1);
                if (value == current)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }
}
