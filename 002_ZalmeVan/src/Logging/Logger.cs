/*
 * Appends timestamped, level-tagged lines to a UTF-8 log file, by default in a logs folder beside
 * the app. Write drops messages below the minimum level, initializes on first use and serializes
 * appends through one lock. Directory and file errors are swallowed, so a failed write just loses
 * the line.
 */
using System;
using System.IO;
using System.Text;

namespace ZalmeVan.Logging
{
    public enum LogLevel { Debug = 1, Info = 2, Warn = 3, Error = 4 }

    public static class Logger
    {
        private static readonly object _lock = new();
        private static string _logDirectory = Path.Combine(AppContext.BaseDirectory, "logs");
        /// <summary>
        /// The file name carries the UTC date taken when the type is first initialized; it only
        /// changes if Initialize is called with a directory.
        /// </summary>
        private static string _logFilePath = Path.Combine(_logDirectory, $"zalmevan-{DateTime.UtcNow:yyyyMMdd}.log");
        private static LogLevel _minLevel = LogLevel.Info;

        private static bool _initialized;

        public static void Initialize(string? directory = null, LogLevel? minLevel = null)
        {
            lock (_lock)
            {
                if (directory != null)
                {
                    _logDirectory = directory;
                    _logFilePath = Path.Combine(_logDirectory, $"zalmevan-{DateTime.UtcNow:yyyyMMdd}.log");
                }
                if (minLevel != null) _minLevel = minLevel.Value;

                // An invalid or unwritable directory is ignored here; later appends then fail silently.
                try
                {
                    Directory.CreateDirectory(_logDirectory);
                }
                catch
                {
                    // logging must never break the app
                }
                _initialized = true;
                // The header is appended even if CreateDirectory failed, and TryAppend then
                // swallows that error.
                TryAppend($"==== Logger initialized at {DateTime.UtcNow:o} UTC ===={Environment.NewLine}");
            }
        }

        /// <summary>
        /// This neither takes the lock nor marks the logger as initialized.
        /// </summary>
        public static void SetMinimumLevel(LogLevel level) => _minLevel = level;

        public static void Debug(string message) => Write(LogLevel.Debug, message);
        public static void Info(string message) => Write(LogLevel.Info, message);
        public static void Warn(string message) => Write(LogLevel.Warn, message);
        public static void Error(string message) => Write(LogLevel.Error, message);
        /// <summary>
        /// With the message "Save failed", the text becomes "Save failed | " followed by the
        /// exception's ToString output.
        /// </summary>
        public static void Error(Exception ex, string? message = null) => Write(LogLevel.Error, (message == null ? string.Empty : message + " | ") + ex.ToString());

        private static void Write(LogLevel level, string message)
        {
            // This relies on the enum order Debug=1 through Error=4. With the minimum at Info (2),
            // a Debug (1) call returns here before any file access.
            if (level < _minLevel) return;
            // Calling with no arguments keeps the current directory and minimum level.
            if (!_initialized) Initialize();

            // The line is formatted outside the lock, so under contention the timestamps in the
            // file may be slightly out of order.
            var line = FormatLine(level, message);

            lock (_lock)
            {
                TryAppend(line + Environment.NewLine);
            }
        }

        private static string FormatLine(LogLevel level, string message)
        {
            var ts = DateTime.UtcNow.ToString("o");
            // An ISO 8601 round-trip timestamp, then the level name in brackets, such as [Warn].
            return $"{ts} [{level}] {message}";
        }

        private static void TryAppend(string text)
        {
            try
            {
                File.AppendAllText(_logFilePath, text, Encoding.UTF8);
            }
            catch
            {
                // ніколи не валимо додаток через лог
            }
        }
    }
}
