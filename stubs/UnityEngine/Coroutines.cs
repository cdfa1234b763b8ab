// Stand-in for the Unity engine: coroutines and the yield instructions (null, WaitForEndOfFrame,
// WaitForSeconds, WaitForSecondsRealtime, WaitUntil, a Coroutine, a nested IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Unity makes WaitForSecondsRealtime a CustomYieldInstruction that can also be stepped as an
    /// IEnumerator. Here it is a plain class that only the scheduler's own case recognises, timed
    /// against Time.s_Realtime.
    /// </summary>
    public sealed class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    /// <summary>
    /// Unity makes WaitUntil a CustomYieldInstruction too, but here it only holds the predicate,
    /// which the scheduler calls on each pass.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, EndOfFrame, Seconds, Realtime, Until, Other, Operation }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal double m_Until;
        internal Func<bool> m_Predicate;
        internal AsyncOperation m_Operation;
        internal int m_YieldFrame;
        internal bool m_YieldedAtEndOfFrame;
        internal Coroutine m_Nested;                       // a yielded IEnumerator, run as a sub-coroutine
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    /// <summary>The scheduler. A coroutine waiting on another resumes as soon as that one ends
    /// (or, if it was stopped, at the next coroutine pass).</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> all = new List<Coroutine>();
        private static bool atEndOfFrame;

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy || owner.gameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            all.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try { more = c.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.m_Done) return;
                if (!more) { Finish(c); return; }

                object y = c.m_Routine.Current;
                c.m_YieldFrame = Time.frameCount;
                c.m_YieldedAtEndOfFrame = atEndOfFrame;
                c.m_Nested = null;
                switch (y)
                {
                    case null:
                        c.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case WaitForSeconds w:
                        c.m_Wait = Coroutine.Wait.Seconds;
                        c.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForSecondsRealtime w:
                        c.m_Wait = Coroutine.Wait.Realtime;
                        c.m_Until = Time.s_Realtime + w.waitTime;
                        return;
                    case WaitUntil w:
                        c.m_Wait = Coroutine.Wait.Until;
                        c.m_Predicate = w.m_Predicate;
                        return;
                    case AsyncOperation op:
                        c.m_Wait = Coroutine.Wait.Operation;
                        c.m_Operation = op;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = Coroutine.Wait.Other;
                        other.m_Waiters.Add(c);
                        return;
                    case IEnumerator e:
                        var child = new Coroutine { m_Owner = c.m_Owner, m_Routine = e };
                        all.Add(child);
                        c.m_Wait = Coroutine.Wait.Other;
                        c.m_Nested = child;
                        child.m_Waiters.Add(c);
                        Step(child);   // if it ends at once, Finish resumes c
                        return;
                    default:
                        c.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            Coroutine[] waiters = c.m_Waiters.ToArray();
            c.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == Coroutine.Wait.Other) Step(w);
        }

        public static void Stop(Coroutine c)
        {
            if (c == null || c.m_Done) return;
            c.m_Done = true;
            if (c.m_Nested != null) Stop(c.m_Nested);
            foreach (Coroutine w in c.m_Waiters)
            {
                if (w.m_Done) continue;
                w.m_Wait = Coroutine.Wait.NextFrame;
                w.m_YieldFrame = -1;
            }
            c.m_Waiters.Clear();
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_Done && ReferenceEquals(c.m_Owner, owner) && ReferenceEquals(c.m_Routine, routine)) Stop(c);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_Done && ReferenceEquals(c.m_Owner, owner)) Stop(c);
        }

        /// <summary>Stops the coroutines of destroyed behaviours.</summary>
        public static void StopDestroyed()
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_Done && c.m_Owner.m_Destroyed) Stop(c);
        }

        /// <summary>Resumes what waits on null, seconds, a predicate or an operation.</summary>
        public static void RunPass()
        {
            int frame = Time.frameCount;
            foreach (Coroutine c in all.ToArray())
            {
                if (c.m_Done) continue;
                bool resume;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.NextFrame: resume = c.m_YieldFrame < frame; break;
                    case Coroutine.Wait.Seconds: resume = c.m_YieldFrame < frame && Time.s_Time >= c.m_Until; break;
                    case Coroutine.Wait.Realtime: resume = c.m_YieldFrame < frame && Time.s_Realtime >= c.m_Until; break;
                    case Coroutine.Wait.Operation: resume = c.m_Operation.isDone; break;
                    case Coroutine.Wait.Until:
                        try { resume = c.m_Predicate(); }
                        catch (Exception e) { Debug.LogException(e); Stop(c); resume = false; }
                        break;
                    default: resume = false; break;
                }
                if (resume) Step(c);
            }
        }

        public static void EndOfFramePass()
        {
            int frame = Time.frameCount;
            atEndOfFrame = true;
            try
            {
                foreach (Coroutine c in all.ToArray())
                {
                    if (c.m_Done || c.m_Wait != Coroutine.Wait.EndOfFrame) continue;
                    if (c.m_YieldFrame == frame && c.m_YieldedAtEndOfFrame) continue;
                    Step(c);
                }
            }
            finally { atEndOfFrame = false; }
        }

        public static void Prune() => all.RemoveAll(c => c.m_Done);

        public static void Clear()
        {
            foreach (Coroutine c in all) c.m_Done = true;
            all.Clear();
        }
    }
}
