// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions and the frame loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine yields to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; a coroutine that yields it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal MonoBehaviour Owner { get; }

        internal IEnumerator Routine { get; }

        internal object Waiting { get; set; }

        internal double WakeTime { get; set; }

        internal bool IsDone { get; set; }
    }

    /// <summary>Waits for the given seconds of frame-loop time (<see cref="Coroutines.Time"/>).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    /// <summary>Waits until the next frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>An operation running in the background; a coroutine that yields it waits until it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>The frame loop of the stand-in. The host calls <see cref="RunFrame"/> once a frame, or
    /// <see cref="RunUntilIdle"/> to run frames until no coroutine is left. Time is simulated: each frame
    /// adds <see cref="FrameSeconds"/> to <see cref="Time"/>.</summary>
    public static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        /// <summary>Seconds of frame-loop time since the start.</summary>
        public static double Time { get; private set; }

        /// <summary>Time that one frame lasts, 1/60 s by default.</summary>
        public static double FrameSeconds { get; set; } = 1.0 / 60;

        /// <summary>Runs one frame: advances the time and resumes every coroutine whose wait is over.</summary>
        public static void RunFrame()
        {
            Time += FrameSeconds;
            foreach (var coroutine in Running.ToList())
            {
                if (!coroutine.IsDone && IsReady(coroutine)) Step(coroutine);
            }

            Running.RemoveAll(item => item.IsDone);
        }

        /// <summary>Runs frames until no coroutine is left, at most <paramref name="maxFrames"/> frames.
        /// Returns false (and logs a warning) when coroutines are still running after them.</summary>
        public static bool RunUntilIdle(int maxFrames = 1000000)
        {
            for (int frame = 0; Running.Count > 0 && frame < maxFrames; frame++)
            {
                RunFrame();
            }

            if (Running.Count == 0) return true;
            Debug.LogWarning($"Coroutines: {Running.Count} coroutine(s) still running after {maxFrames} frames.");
            return false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Step(coroutine);
            if (!coroutine.IsDone) Running.Add(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine == null) return;
            coroutine.IsDone = true;
            Running.Remove(coroutine);
        }

        /// <summary>Stops the coroutines whose behaviour was destroyed or whose game object is inactive.</summary>
        internal static void Prune()
        {
            foreach (var coroutine in Running.Where(item => !IsOwnerAlive(item.Owner)).ToList())
            {
                Stop(coroutine);
            }
        }

        private static bool IsOwnerAlive(MonoBehaviour owner) =>
            owner != null && (owner.gameObject is null || owner.gameObject.activeInHierarchy);

        private static bool IsReady(Coroutine coroutine)
        {
            switch (coroutine.Waiting)
            {
                case WaitForSeconds _:
                    return Time >= coroutine.WakeTime;
                case Coroutine other:
                    return other.IsDone;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
                more = false;
            }

            if (!more)
            {
                coroutine.IsDone = true;
                return;
            }

            coroutine.Waiting = coroutine.Routine.Current;
            if (coroutine.Waiting is WaitForSeconds wait) coroutine.WakeTime = Time + wait.Seconds;
        }
    }
}
