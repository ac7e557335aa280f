/*
 * Camera image effect, also run in edit mode, that copies each rendered frame to the target
 * through the inherited material.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Color Adjustments/Nega Image")]
    public class NegaImage : ImageEffectBase
    {
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, material);
        }
    }
}
