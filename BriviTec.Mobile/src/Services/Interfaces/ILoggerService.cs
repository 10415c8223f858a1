using System;
using System.Collections.Generic;

namespace BriviTec.Mobile.Services.Interfaces
{
    /// <summary>
    /// Service for logging
    /// </summary>
    public interface ILoggerService
    {
        /// <summary>
        /// Log debug information
        /// </summary>
        /// <param name="message">text to log</param>
        void Debug(string message);

        /// <summary>
        /// Log information
        /// </summary>
        /// <param name="message">text to log</param>
        void Info(string message);

        /// <summary>
        /// Log error information
        /// </summary>
        /// <param name="message">text to log</param>
        /// <param name="ex">Exception details</param>
        void Error(string message, Exception ex);

        /// <summary>
        /// Log warning messages
        /// </summary>
        /// <param name="message">text to log</param>
        void Warning(string message);

        /// <summary>
        /// Gets the current log file content
        /// </summary>
        /// <returns>log data</returns>
        string GetCurrentLogContent();

        /// <summary>
        /// Gets all the logs contents
        /// </summary>
        /// <returns>logs data</returns>
        string GetAllLogContent();

        /// <summary>
        /// Gets the specified log file content
        /// </summary>
        /// <returns>log data</returns>
        string GetLogContent(string logFileName);

        /// <summary>
        /// Gets the list of log files available in the application
        /// </summary>
        /// <returns></returns>
        List<string> GetLogFiles();

        /// <summary>
        /// Deletes all the log files
        /// </summary>
        void PurgeLog();

        /// <summary>
        /// Configures the <see cref="ILoggerService"/>
        /// </summary>
        /// <param name="logFileNameBase">the basename for log files</param>
        /// <param name="maxLogFilesCount">max no. of required log files (default: 5)</param>
        /// <param name="maxLogFileSizeKb">maximum log file size (default: 100kb)</param>
        /// <param name="level">level of loggin to include</param>
        void Configure(
            string logFileNameBase,
            int maxLogFilesCount = 5,
            int maxLogFileSizeKb = 100,
            LogLevel level = LogLevel.Warning);

        /// <summary>
        /// Sets the log level for all future logs
        /// </summary>
        /// <param name="level">level of logging</param>
        void SetLogLevel(LogLevel level);
    }

    /// <summary>
    /// Log level
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Order runs from most to least detailed; a message is written when its level is at or
        /// above the configured one, so All logs everything.
        /// </summary>
        All,
        Debug,
        Info,
        Warning,
        Error,
    }
}
