// Stand-in for Unity's UI and events (UnityEngine.UI.Image, Text, Button; UnityEngine.Events) and
// for TextMesh Pro (TMPro.TextMeshProUGUI, TMP_FontAsset): they hold what is set on them; nothing
// is drawn. A click is the host invoking Button.onClick.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Material _material;
        public Sprite sprite { get; set; }
        // Without a material of its own, an Image has a default one, as in Unity.
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }
    }

    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center = 514 }

    public sealed class TMP_FontAsset : Object { }

    public class TextMeshProUGUI : Component
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public Color color { get; set; } = Color.white;
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
        public float fontSize { get; set; }
        public float fontSizeMax { get; set; }
        public float fontSizeMin { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public bool raycastTarget { get; set; } = true;
        public float outlineWidth { get; set; }
        public Color32 outlineColor { get; set; }
    }
}
