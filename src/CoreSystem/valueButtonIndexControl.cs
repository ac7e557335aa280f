/*
 * Holds two Inspector-set references, a coreExpanderEventBase target and a Text, and defines no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace CoreSystem
{
    [AddComponentMenu("Core/Value/valueButtonIndexControl")]
    [DisallowMultipleComponent]
    public class valueButtonIndexControl : MonoBehaviour
    {
        [SerializeField]
        private coreExpanderEventBase _Tartget;
        [SerializeField]
        private Text _Number;
    }
}
