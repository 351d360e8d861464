// Stand-in for Unity's packages UnityEvent, uGUI's Image, TextMeshPro's TMP_Text and Cinemachine's virtual camera: only what the scripts and the start call.
using System;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private event UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;

        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; }
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text
        {
            // Printed, not stored, and unreadable, unlike TextMeshPro, where text has a getter.
            set => Console.WriteLine($"{gameObject.name}: {value}");
        }
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}
