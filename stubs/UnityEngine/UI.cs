// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events), written from what src/ and the
// start call. Nothing is drawn: the start prints what is shown and presses buttons by name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in listeners.ToList())
                call();
        }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>
        /// ignoreTimeScale is ignored in this stub and the fade always runs on Time.time, unlike
        /// Unity, where passing true makes the fade use unscaled time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public Image image => GetComponent<Image>();
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}
