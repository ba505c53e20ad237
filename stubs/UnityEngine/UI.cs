// Stand-in for Unity's UI controls (UnityEngine.UI), their events (UnityEngine.Events) and the
// event triggers (UnityEngine.EventSystems): controls hold their values and fire their events as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(Engine.Safe);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => Engine.Safe(() => call(arg0)));
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { EndDrag }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // ドラッグの終わり：EndDrag の登録をすべて呼ぶ
        public void OnEndDrag(BaseEventData eventData)
        {
            foreach (Entry entry in triggers.Where(e => e.eventID == EventTriggerType.EndDrag)) entry.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Text() => color = new Color(0.196f, 0.196f, 0.196f, 1);
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // 値が変わったときだけ onValueChanged を呼ぶコントロール
    public class ValueControl<T> : MonoBehaviour
    {
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();
        protected T current;

        protected void Change(T value)
        {
            if (Equals(current, value)) return;
            current = value;
            onValueChanged.Invoke(value);
        }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => current; set => Change(value); }
    }

    public class Slider : ValueControl<float>
    {
        /// <summary>
        /// The value is not clamped here, unlike Unity's Slider, which keeps it between minValue
        /// and maxValue.
        /// </summary>
        public float value { get => current; set => Change(value); }
    }

    public class InputField : ValueControl<string>
    {
        public string text { get => current; set => Change(value); }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
        }

        /// <summary>
        /// Setting value here fires no event, unlike Unity's Dropdown, whose value setter raises
        /// onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData { text = o }));
    }
}
