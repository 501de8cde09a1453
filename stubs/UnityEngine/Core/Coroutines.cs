// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A wait of its own: the coroutine goes on once keepWaiting is false (checked each frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits on the unscaled, real clock.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool waiting = Time.realtimeSinceStartup < m_WaitUntil;
                if (!waiting)
                {
                    m_WaitUntil = -1f;
                }
                return waiting;
            }
        }
    }

    /// <summary>A handle on an asynchronous job (a scene load); a coroutine yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This stub has no public isDone, progress, priority or completed event, all of which
        /// Unity's AsyncOperation offers.
        /// </summary>
        internal bool m_IsDone;
        bool m_AllowSceneActivation = true;

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            ScaledTime,
            EndOfFrame,
            FixedStep,
            OtherCoroutine,
            Operation,
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_YieldFrame;
        internal double m_Until;
        internal long m_TargetFixedStep;
        internal Coroutine m_WaitFor;
        internal AsyncOperation m_Operation;

        internal Coroutine()
        {
        }
    }

    /// <summary>The running coroutines of every MonoBehaviour, resumed by the player loop.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        internal static long s_FixedStepCount;
        internal static int s_EndOfFramePassFrame = -1;

        internal static void Reset()
        {
            running.Clear();
            s_FixedStepCount = 0;
            s_EndOfFramePassFrame = -1;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                // Written as a plain console line in this stub, while Unity reports the same
                // message as an error in its log.
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.m_Owner, owner) && !c.m_Done && which(c))
                {
                    Finish(c);
                }
            }
            running.RemoveAll(c => c.m_Done);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
        }

        /// <summary>Runs the coroutine up to its next wait.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                {
                    return; // stopped from inside itself
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                c.m_YieldFrame = Time.s_FrameCount;
                if (yielded is IEnumerator nested)
                {
                    // includes CustomYieldInstruction (and WWW): run it as a nested routine
                    c.m_Stack.Push(nested);
                    continue;
                }
                if (yielded is WaitForSeconds ws)
                {
                    c.m_Wait = Coroutine.Wait.ScaledTime;
                    c.m_Until = Time.s_Time + ws.m_Seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    c.m_Wait = Coroutine.Wait.EndOfFrame;
                    c.m_YieldFrame = s_EndOfFramePassFrame == Time.s_FrameCount ? Time.s_FrameCount + 1 : Time.s_FrameCount;
                }
                else if (yielded is WaitForFixedUpdate)
                {
                    c.m_Wait = Coroutine.Wait.FixedStep;
                    c.m_TargetFixedStep = s_FixedStepCount + 1;
                }
                else if (yielded is Coroutine other)
                {
                    c.m_Wait = Coroutine.Wait.OtherCoroutine;
                    c.m_WaitFor = other;
                }
                else if (yielded is AsyncOperation op)
                {
                    c.m_Wait = Coroutine.Wait.Operation;
                    c.m_Operation = op;
                }
                else
                {
                    c.m_Wait = Coroutine.Wait.NextFrame;
                }
                return;
            }
        }

        static bool OwnerAlive(Coroutine c)
        {
            return !c.m_Owner.m_Destroyed && c.m_Owner.m_GameObject.activeInHierarchy;
        }

        /// <summary>After Update: coroutines waiting on null, seconds, another coroutine or an operation.</summary>
        internal static void RunUpdatePass()
        {
            RunPass(c =>
            {
                if (Time.s_FrameCount <= c.m_YieldFrame)
                {
                    return false;
                }
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.NextFrame:
                        return true;
                    case Coroutine.Wait.ScaledTime:
                        return Time.s_Time >= c.m_Until - 1e-6;
                    case Coroutine.Wait.OtherCoroutine:
                        return c.m_WaitFor == null || c.m_WaitFor.m_Done;
                    case Coroutine.Wait.Operation:
                        return c.m_Operation == null || c.m_Operation.m_IsDone;
                    default:
                        return false;
                }
            });
        }

        internal static void RunFixedPass()
        {
            RunPass(c => c.m_Wait == Coroutine.Wait.FixedStep && s_FixedStepCount >= c.m_TargetFixedStep);
        }

        internal static void RunEndOfFramePass()
        {
            s_EndOfFramePassFrame = Time.s_FrameCount;
            RunPass(c => c.m_Wait == Coroutine.Wait.EndOfFrame && c.m_YieldFrame <= Time.s_FrameCount);
        }

        static void RunPass(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (!OwnerAlive(c))
                {
                    Finish(c);
                    continue;
                }
                if (ready(c))
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.m_Done);
        }

        /// <summary>Stops every coroutine of a behaviour whose object stopped being active or was destroyed.</summary>
        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }
    }

    /// <summary>Invoke and InvokeRepeating timers, on scaled time.</summary>
    internal static class Invokes
    {
        class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double time;
            internal float repeat;
            internal bool cancelled;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Reset()
        {
            entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, time = Time.s_Time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in entries)
            {
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
                {
                    e.cancelled = true;
                }
            }
            entries.RemoveAll(e => e.cancelled);
        }

        internal static void RunPass()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.cancelled)
                {
                    continue;
                }
                if (e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (Time.s_Time < e.time - 1e-6 || !e.owner.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    e.cancelled = true;
                }
                MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.method, 0);
                if (m == null)
                {
                    // Written to the console here, while Unity logs this message as an error.
                    Console.WriteLine("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.owner, m, null);
            }
            entries.RemoveAll(e => e.cancelled);
        }
    }
}
