using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ElviRex
{
    /// <summary>
    /// The log and the JSON output file.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// When set, each logged line also goes to the debug output (the trace listeners).
        /// </summary>
        public static bool bLogToOutputDebugString = false;

        private static readonly object logLock = new object();

        /// <summary>
        /// Appends one time-stamped line, with the exception when there is one, to the log file when
        /// logging is enabled. Called from the main, timer and process-exit threads. Without a log
        /// path only the debug output (if asked for) gets the line.
        /// </summary>
        public static void Logging(string level, Exception e, string message, ref bool enabled, ref string logPath)
        {
            if (!enabled) return;

            StringBuilder line = new StringBuilder();
            line.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, level, message);
            if (e != null)
            {
                line.Append(" ").Append(e.ToString());
            }

            lock (logLock)
            {
                if (bLogToOutputDebugString)
                {
                    Trace.WriteLine(line.ToString());
                }

                if (!String.IsNullOrEmpty(logPath))
                {
                    try
                    {
                        File.AppendAllText(logPath, line.ToString() + Environment.NewLine);
                    }
                    catch (Exception eLog)
                    {
                        // A log that cannot be written must not end the run.
                        Trace.WriteLine("Logging failed: " + eLog.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the JSON text to the file, replacing what it held.
        /// </summary>
        public static void recordJSONFile(string json, string path)
        {
            File.WriteAllText(path, json, new UTF8Encoding(false));
        }
    }
}
