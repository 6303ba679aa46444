// Stand-in for the Unity UI package and its events (no Unity code, nothing drawn): images, texts, buttons, fields, sliders.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public sealed class InputField : Behaviour
    {
        public string text = "";
    }

    public sealed class Slider : Behaviour
    {
        /// <summary>
        /// This is a plain field here, never clamped to the slider's range as Unity's setter does,
        /// and it raises no onValueChanged.
        /// </summary>
        public float value;
    }

    public sealed class Scrollbar : Behaviour
    {
        public float value;
        public int numberOfSteps;
    }
}
