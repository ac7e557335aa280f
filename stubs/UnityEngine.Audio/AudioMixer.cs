// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (Unity): named group paths and exposed parameters; mixes nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        // Made by the host or a test, e.g. new AudioMixer("Master", "Master/Bgm", "Master/Voice/v01").
        public AudioMixer(params string[] groupPaths)
        {
            foreach (string p in groupPaths)
            {
                groups.Add(new AudioMixerGroup { name = p.Substring(p.LastIndexOf('/') + 1), path = p });
            }
        }

        // Groups (in the order made) with subPath as a run of whole segments of their path, case ignored.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.FindAll(g => ("/" + g.path + "/").IndexOf("/" + subPath + "/", StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        internal string path;
    }
}
