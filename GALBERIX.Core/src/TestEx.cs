/*
 * Timing helpers keyed by method name. StartMethod and StopMethod receive the caller's member name
 * through CallerMemberName. GetTime reports the elapsed milliseconds of the stopwatch stored under
 * a given name.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GALBERIX.Core
{
    public static class TestEx
    {
        private static Dictionary<string, Stopwatch> _stopwatches;
        /// <summary>
        /// nameof yields the text "Startup", giving callers a fixed key for timings not tied to a
        /// member name.
        /// </summary>
        public const string Startup = nameof(Startup);

        static Dictionary<string, Stopwatch> Stopwatches
        {
            get
            {
                // Lazily creates the dictionary on first access, so later reads return the same
                // instance.
                if (_stopwatches == null)
                {
                    _stopwatches = new Dictionary<string, Stopwatch>();
                }
                return _stopwatches;
            }
        }

        public static void StartMethod(
               [CallerMemberName] string methodName = null)
        {
        }

        public static void StopMethod(
                      [CallerMemberName] string methodName = null)
        {
        }

        public static void Dump()
        {
        }

        public static string GetTime(string methodName)
        {
            // A name with no stopwatch entry gets a "not started" text rather than an exception.
            // Otherwise the result reads like "Load: 120 ms".
            if (!Stopwatches.ContainsKey(methodName))
            {
                return $"Method '{methodName}' not started";
            }
            return $"{methodName}: {Stopwatches[methodName].ElapsedMilliseconds} ms";
        }
    }
}
