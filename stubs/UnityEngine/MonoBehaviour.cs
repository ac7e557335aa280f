// Stand-in for UnityEngine.MonoBehaviour and its coroutines and yield instructions (Unity): coroutines resume as frames run.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine co in Engine.Coroutines) { if (co.owner == this && co.Runs(routine)) { co.Done = true; } } }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.Done = true; } }
        public void StopAllCoroutines() { foreach (Coroutine co in Engine.Coroutines) { if (co.owner == this) { co.Done = true; } } }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int resumedFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        // Whether what the coroutine waits on is over, in the frame's coroutine pass or at its end.
        internal bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame) { return endOfFrame; }
            if (endOfFrame || resumedFrame == Engine.FrameCount) { return false; }
            if (waitingOn is Coroutine co) { return co.Done; }
            if (waitingOn is AsyncOperation op) { return op.isDone; }
            if (waitingOn is CustomYieldInstruction custom) { return !custom.keepWaiting; }
            return true;
        }

        internal void Resume()
        {
            waitingOn = null;
            resumedFrame = Engine.FrameCount;
            while (!Done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogError(e); Done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Done = true; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = y;
                if (y is Coroutine co && co.Done || y is CustomYieldInstruction c && !c.keepWaiting) { continue; }
                return;
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action onActivate;
        bool allow = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Gives 0.9 for any operation that hasn't finished, even one whose load never began.
        /// Unity's progress rises from 0 and holds at 0.9 only while activation is held back.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool allowSceneActivation
        {
            get { return allow; }
            // The load queued by SceneManager.LoadSceneAsync runs only when true is assigned here.
            // If the default true is left alone, the load never starts and isDone stays false.
            // Unity loads without this assignment.
            set { allow = value; if (value && onActivate != null) { Action a = onActivate; onActivate = null; a(); } }
        }
    }
}
