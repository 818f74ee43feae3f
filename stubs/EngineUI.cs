// Stand-in for UnityEvent, Unity UI (Button, Toggle, ToggleGroup, Image, Slider) and TextMeshPro's
// TextMeshProUGUI and TMP_FontAsset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> m_Calls = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction d in m_Calls.ToArray()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in m_Calls.ToArray()) d(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        /// <summary>Switching one on in a group switches the others off first, then reports the change.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // Turning a grouped toggle off always succeeds here, whereas Unity keeps one
                // toggle on when its group does not allow switching off.
                if (value && group != null)
                    foreach (var t in Engine.All.SelectMany(g => g.GetComponents<Toggle>()).ToList())
                        if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        /// <summary>
        /// The value is always clamped to 0..1 and no event is raised. Unity clamps to
        /// minValue..maxValue, which are 0 and 1 by default, and fires onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.ScriptableObject { }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36;
        public void SetText(string sourceText) { text = sourceText; }
    }
}
