// Stand-in for the UnityEngine.Video and UnityEngine.Profiling namespaces (Unity): nothing from them is used, they only need to exist.
namespace UnityEngine.Video
{
    internal static class VideoNamespace
    {
    }
}

namespace UnityEngine.Profiling
{
    internal static class ProfilingNamespace
    {
    }
}
