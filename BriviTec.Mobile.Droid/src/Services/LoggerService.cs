// Android logger of the app: writes rolling log files to a "logs" folder under the app's local
// data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BriviTec.Mobile.Services.Interfaces;

namespace BriviTec.Mobile.Droid.Services
{
    /// <summary>
    /// Log files are named "{base}.{number}.log"; the highest number is the current file. A new
    /// file is started once the current one reaches the size limit, and the oldest files beyond
    /// the count limit are deleted.
    /// </summary>
    public class LoggerService : ILoggerService
    {
        private readonly object _lock = new object();
        private readonly string _folder;
        private string _fileNameBase = "pnf";
        private int _maxLogFilesCount = 5;
        private int _maxLogFileSizeKb = 100;
        private LogLevel _level = LogLevel.Warning;

        public LoggerService()
        {
            // DoNotVerify: the folder may not exist yet; it is created on the first write.
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            _folder = Path.Combine(string.IsNullOrEmpty(root) ? Path.GetTempPath() : root, "logs");
        }

        public void Debug(string message) => Write(LogLevel.Debug, message, null);

        public void Info(string message) => Write(LogLevel.Info, message, null);

        public void Warning(string message) => Write(LogLevel.Warning, message, null);

        public void Error(string message, Exception ex) => Write(LogLevel.Error, message, ex);

        public void Configure(string logFileNameBase, int maxLogFilesCount = 5, int maxLogFileSizeKb = 100, LogLevel level = LogLevel.Warning)
        {
            lock (_lock)
            {
                _fileNameBase = string.IsNullOrWhiteSpace(logFileNameBase) ? "pnf" : logFileNameBase;
                _maxLogFilesCount = Math.Max(1, maxLogFilesCount);
                _maxLogFileSizeKb = Math.Max(1, maxLogFileSizeKb);
                _level = level;
            }
        }

        public void SetLogLevel(LogLevel level)
        {
            lock (_lock)
            {
                _level = level;
            }
        }

        public string GetCurrentLogContent()
        {
            lock (_lock)
            {
                var files = GetLogPaths();
                return files.Count == 0 ? string.Empty : File.ReadAllText(files[files.Count - 1]);
            }
        }

        public string GetAllLogContent()
        {
            lock (_lock)
            {
                return string.Concat(GetLogPaths().Select(File.ReadAllText));
            }
        }

        public string GetLogContent(string logFileName)
        {
            lock (_lock)
            {
                var path = Path.Combine(_folder, Path.GetFileName(logFileName ?? string.Empty));
                return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            }
        }

        public List<string> GetLogFiles()
        {
            lock (_lock)
            {
                return GetLogPaths().Select(Path.GetFileName).ToList();
            }
        }

        public void PurgeLog()
        {
            lock (_lock)
            {
                GetLogPaths().ForEach(File.Delete);
            }
        }

        private void Write(LogLevel level, string message, Exception ex)
        {
            lock (_lock)
            {
                if (level < _level)
                {
                    return;
                }

                var line = new StringBuilder()
                    .Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                    .Append(" [").Append(level).Append("] ").Append(message);
                if (ex != null)
                {
                    line.AppendLine().Append(ex);
                }
                line.AppendLine();

                try
                {
                    Directory.CreateDirectory(_folder);
                    File.AppendAllText(GetWritePath(), line.ToString());
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // Logging must never bring the app down.
                }
            }
        }

        /// <summary>
        /// The file to append to: the current one, or a new one when it is full (dropping the
        /// oldest files beyond the count limit).
        /// </summary>
        private string GetWritePath()
        {
            var files = GetLogPaths();
            if (files.Count > 0 && new FileInfo(files[files.Count - 1]).Length < _maxLogFileSizeKb * 1024L)
            {
                return files[files.Count - 1];
            }

            foreach (var old in files.Take(files.Count + 1 - _maxLogFilesCount))
            {
                File.Delete(old);
            }
            var number = files.Count == 0 ? 1 : GetNumber(files[files.Count - 1]) + 1;
            return Path.Combine(_folder, $"{_fileNameBase}.{number}.log");
        }

        /// <summary>
        /// This logger's files, oldest first.
        /// </summary>
        private List<string> GetLogPaths()
        {
            if (!Directory.Exists(_folder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(_folder, _fileNameBase + ".*.log")
                .Where(path => GetNumber(path) > 0)
                .OrderBy(GetNumber)
                .ToList();
        }

        private int GetNumber(string path)
        {
            var name = Path.GetFileNameWithoutExtension(path);
            return int.TryParse(name.Substring(_fileNameBase.Length + 1), out var number) ? number : 0;
        }
    }
}
