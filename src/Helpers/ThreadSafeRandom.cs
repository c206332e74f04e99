/*
 * A Random whose two-bound Next draws from a per-thread instance; seeds come from one shared
 * counter incremented atomically, so each thread gets its own seed.
 */
using System;
using System.Threading;

namespace Helpers
{
    public class ThreadSafeRandom : Random
    {
        private static int seed = Environment.TickCount;
        private readonly ThreadLocal<Random> random = new ThreadLocal<Random>(() => new Random(Interlocked.Increment(ref seed)));

        public override int Next(int minValue, int maxValue) => random.Value.Next(minValue, maxValue);
    }
}
