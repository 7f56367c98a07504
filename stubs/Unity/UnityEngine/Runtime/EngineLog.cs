// Stand-in for Unity: the console log, which also keeps the errors and exceptions for Engine.Errors.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Prints to standard output and keeps error and exception texts in Errors for Engine.Errors,
    /// where Unity writes typed entries to its console.
    /// </summary>
    internal static class EngineLog
    {
        private static readonly object Gate = new object();
        internal static readonly List<string> Errors = new List<string>();

        internal static void Line(string text)
        {
            lock (Gate)
            {
                Console.Out.WriteLine(text);
                Console.Out.Flush();
            }
        }

        internal static void Error(string text)
        {
            lock (Gate)
            {
                Errors.Add(text);
            }

            Line("Error: " + text);
        }

        internal static void Exception(Exception exception)
        {
            if (exception == null)
            {
                Error("Null exception logged");
                return;
            }

            lock (Gate)
            {
                Errors.Add(exception.ToString());
            }

            Line("Error: " + exception.GetType().Name + ": " + exception.Message + Where(exception));
        }

        private static string Where(Exception exception)
        {
            var frames = new StackTrace(exception, false).GetFrames();
            if (frames == null || frames.Length == 0)
            {
                return "";
            }

            var method = frames[0].GetMethod();
            if (method == null)
            {
                return "";
            }

            return " (at " + (method.DeclaringType != null ? method.DeclaringType.Name + "." : "") + method.Name + ")";
        }
    }
}
