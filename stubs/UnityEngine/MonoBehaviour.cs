// Stand-in for the Unity engine: MonoBehaviour, coroutines and the frames that run them, with the
// main thread's SynchronizationContext whose posted work runs in the frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;

        internal void Step()
        {
            EngineLoop.coroutines.Remove(this);
            if (!routine.MoveNext()) return;
            wakeAt = EngineLoop.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            EngineLoop.coroutines.Add(this);
        }
    }

    /// <summary>
    /// Not a Unity type: the frames that the host runs. Each frame runs the work posted to the
    /// main thread, Start on behaviours that have not started, then the coroutines that are due.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly MainThreadContext context = new MainThreadContext();
        internal static float time => (float)clock.Elapsed.TotalSeconds;

        /// <summary>Nothing posted, no async void call and no coroutine left to wait for.</summary>
        public static bool Idle => context.Idle && coroutines.Count == 0;

        /// <summary>Runs the action on the main thread, then frames until nothing is left to wait for.</summary>
        public static void Run(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            action();
            do
            {
                RunFrame();
                if (!Idle) Thread.Sleep(5);
            } while (!Idle);
        }

        private static void RunFrame()
        {
            context.RunPosted();
            foreach (GameObject go in GameObject.live.ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.started || mb.destroyed || !go.activeInHierarchy) continue;
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (time >= c.wakeAt) c.Step();
            }
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            private int operations;

            public bool Idle => posted.IsEmpty && Volatile.Read(ref operations) == 0;
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
            public override void OperationStarted() => Interlocked.Increment(ref operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref operations);
            public override SynchronizationContext CreateCopy() => this;

            public void RunPosted()
            {
                while (posted.TryDequeue(out var work)) work.Item1(work.Item2);
            }
        }
    }
}
