// Stand-in for RenderTexture, MovieTexture, Graphics and the texture enums (Unity): values are kept, nothing is drawn or decoded.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public enum SpriteMeshType
    {
        FullRect = 0
    }

    public class RenderTexture : Texture
    {
    }

    public sealed class MovieTexture : Texture
    {
        public AudioClip audioClip { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
