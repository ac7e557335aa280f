// Stand-in for TextureScale (Unity wiki script): Point resizes a texture in place by point sampling.
using UnityEngine;

public class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] src = tex.GetPixels();
        Color[] dst = new Color[newWidth * newHeight];
        int w = tex.width, h = tex.height;
        for (int y = 0; y < newHeight; y++)
        {
            for (int x = 0; x < newWidth; x++)
            {
                dst[y * newWidth + x] = src[y * h / newHeight * w + x * w / newWidth];
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(dst);
        tex.Apply();
    }
}
