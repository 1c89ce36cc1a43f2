// Stand-in for the Unity engine's input, event system and UI button, and TextMeshPro's texts. The host
// sets the pointer and calls Click, Release and Type; a press or release holds for one frame. Not Unity's code.
using TMPro;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum KeyCode { None, Return = 13, Space = 32, BackQuote = 96, L = 108 }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool clicked;
        static KeyCode released;

        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
        public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && key == released;

        /// <summary>A press of the left button, which also takes the focus off the input field.</summary>
        public static void Click()
        {
            clicked = true;
            TMP_InputField.focused = null;
        }

        /// <summary>A key let go; Return on a focused input field submits it instead, and takes the focus off.</summary>
        public static void Release(KeyCode key)
        {
            var field = TMP_InputField.focused;
            if (key == KeyCode.Return && field != null)
            {
                TMP_InputField.focused = null;
                field.onSubmit.Invoke(field.text);
                return;
            }
            released = key;
        }

        /// <summary>Keystrokes into the focused input field.</summary>
        public static void Type(string text)
        {
            foreach (var c in text)
            {
                TMP_InputField.focused?.Append(c);
            }
        }

        internal static void Clear()
        {
            clicked = false;
            released = KeyCode.None;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>True while an object on the UI layer (5) is active.</summary>
        public bool IsPointerOverGameObject() => Engine.Active().Any(o => o.layer == 5);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }

    public class TMP_InputField : UnityEngine.Component
    {
        internal static TMP_InputField focused;
        string value = "";
        public UnityEvent<string> onSubmit, onValueChanged;

        /// <summary>A new text raises onValueChanged.</summary>
        public string text
        {
            get => value;
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public bool isFocused => focused == this;
        public void Select() => focused = this;
        internal void Append(char c) => text += c;
    }
}
