using System;

namespace RennoVex.Utils
{
    /// <summary>
    /// The SDK's logger: each line is formatted with its arguments, tagged with its level and
    /// passed to Unity's console. Lines below MinLogLevel are dropped.
    /// </summary>
    public static class DLog
    {
        /// <summary>
        /// Ordered from the most detailed to the most severe.
        /// </summary>
        public enum LogLevel
        {
            LowLevel,
            Verbose,
            Log,
            Info,
            Warn,
            Error
        }

        private static LogLevel _minLogLevel = LogLevel.Verbose;

        public static LogLevel MinLogLevel
        {
            get { return _minLogLevel; }
            set { _minLogLevel = value; }
        }

        public static void LowLevel(string format, params object[] args) { Write(LogLevel.LowLevel, format, args); }

        public static void Verbose(string format, params object[] args) { Write(LogLevel.Verbose, format, args); }

        public static void Log(string format, params object[] args) { Write(LogLevel.Log, format, args); }

        public static void Info(string format, params object[] args) { Write(LogLevel.Info, format, args); }

        public static void Warn(string format, params object[] args) { Write(LogLevel.Warn, format, args); }

        public static void Error(string format, params object[] args) { Write(LogLevel.Error, format, args); }

        private static void Write(LogLevel level, string format, object[] args)
        {
            if (level < _minLogLevel)
            {
                return;
            }

            // A plain message (no arguments) is not formatted, so braces in it are kept as they are.
            string message = (args == null || args.Length == 0) ? format : string.Format(format, args);
            string line = "[RennoVex " + level + "] " + message;

            if (level == LogLevel.Error)
            {
                UnityEngine.Debug.LogError(line);
            }
            else if (level == LogLevel.Warn)
            {
                UnityEngine.Debug.LogWarning(line);
            }
            else
            {
                UnityEngine.Debug.Log(line);
            }
        }
    }
}
