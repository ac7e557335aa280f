// Stand-in for the legacy Animation component, AnimationClip and AnimationState (Unity): a clip "plays" for its length as frames run; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    [Serializable]
    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> states;
        [NonSerialized] AnimationState current;
        [NonSerialized] float time;

        public AnimationState this[string name]
        {
            get { return states?.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return current != null; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            states ??= new List<AnimationState>();
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                return false;
            }
            current = s;
            time = 0f;
            return true;
        }

        public void Stop() { current = null; }

        void Update()
        {
            // The clip always ends at its length, while in Unity a clip set to loop keeps playing.
            if (current != null && (time += Time.deltaTime) >= current.clip.length)
            {
                current = null;
            }
        }
    }
}
