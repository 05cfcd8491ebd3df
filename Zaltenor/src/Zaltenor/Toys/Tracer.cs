using System;
using log4net;

namespace Zaltenor.Toys
{
    /// <summary>
    /// How grave a traced exception is.
    /// </summary>
    public enum ErrorLevel
    {
        Warning,
        Medium
    }

    /// <summary>
    /// The library's trace, written through log4net (logger Zaltenor.Toys.Tracer); the host's
    /// log4net configuration decides where it goes.
    /// </summary>
    public static class Tracer
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(Tracer));

        /// <summary>
        /// Writes a debug line. Fits ShellDll.ShellItem.LogCallback.
        /// </summary>
        public static void TraceDebug(string message)
        {
            _log.Debug(message);
        }

        /// <summary>
        /// Writes the exception as a warning (ErrorLevel.Warning) or an error (ErrorLevel.Medium);
        /// with notifyUser the user is also shown its message.
        /// </summary>
        public static void TraceException(Exception exception, bool notifyUser, ErrorLevel level)
        {
            if (level == ErrorLevel.Warning)
            {
                _log.Warn(exception.Message, exception);
            }
            else
            {
                _log.Error(exception.Message, exception);
            }

            if (notifyUser)
            {
                NotifyBox.ShowError(exception.Message);
            }
        }
    }
}
