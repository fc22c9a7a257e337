// A plain stand-in for the engine's UI package: only the members that the scripts in src/ call.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        /// <summary>
        /// A Color32 field here, whereas Unity's Graphic.color is a Color property that marks the
        /// graphic for redraw.
        /// </summary>
        public Color32 color = new Color32(255, 255, 255, 255);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0, T1>
    {
        UnityAction<T0, T1> listeners;

        public void AddListener(UnityAction<T0, T1> call)
        {
            listeners += call;
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            listeners?.Invoke(arg0, arg1);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}
