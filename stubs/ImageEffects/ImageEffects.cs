// Stand-in for the Unity Standard Assets image effects (UnityStandardAssets.ImageEffects): keep the fields the code sets; render nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }

    public class ImageEffectBase : MonoBehaviour
    {
        [System.NonSerialized]
        Material _material;

        protected Material material
        {
            // The material is made with no shader, while Standard Assets builds it from the
            // effect's shader.
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class Bloom : PostEffectsBase
    {
        public float bloomIntensity;
    }

    public class Blur : MonoBehaviour
    {
        public float blurSpread;
    }

    public class Grayscale : ImageEffectBase
    {
        public float rampOffset;
    }

    public class SepiaTone : ImageEffectBase
    {
    }

    public class SunShafts : PostEffectsBase
    {
        public float sunShaftIntensity;
    }

    public class VignetteAndChromaticAberration : PostEffectsBase
    {
    }
}
