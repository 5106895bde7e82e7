/*
 * Writes info messages to the trace listeners under the category "Info".
 */
using System.Diagnostics;

namespace GALBERIX.Core
{
    public static class Log
    {
        public static void Info(string message)
        {
            Trace.WriteLine(message, "Info");
        }
    }
}
