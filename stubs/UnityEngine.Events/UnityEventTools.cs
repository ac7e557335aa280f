// Stand-in for UnityEditor.Events.UnityEventTools (Unity editor): adds a persistent listener, as wiring one in the inspector does.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistent(call); }
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistent(call); }
    }
}
