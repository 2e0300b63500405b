// Stand-in for the Unity engine's UI, TextMesh Pro and DOTween: values only, nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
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
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>Keeps the size: the blank placeholder sprites have no pixel size.</summary>
        public void SetNativeSize() { }
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace DG.Tweening
{
    using UnityEngine;

    public static class DOTweenModuleUI
    {
        /// <summary>Moves anchoredPosition to endValue over duration seconds of frames.</summary>
        public static void DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) => Engine.Tween(target, endValue, duration);
    }
}
