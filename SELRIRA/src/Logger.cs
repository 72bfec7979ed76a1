using SELRIRA.Helpers;
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SELRIRA
{
    /// <summary>
    /// Appends entries to the log file named by ApplicationDataManager: the shared log
    /// (RootPath\LogFileDir\LogFileName) or, when an entry names a device IP, that device's log
    /// (RootPath\ip\LogFileDir\LogFileName). When a write would take the file past MaxSize
    /// kilobytes, the file is rolled: with EnableBackups it becomes backup 1 (name.1.log), older
    /// backups move up one number and only MaxBackups of them are kept; without backups it is
    /// started again empty.
    /// </summary>
    public static class Logger
    {
        private static readonly object fileLock = new object();

        public static bool EnableBackups { get; set; }

        public static int MaxBackups { get; set; }

        /// <summary>
        /// Largest size of a log file, in kilobytes. 0 or less means no limit.
        /// </summary>
        public static int MaxSize { get; set; }

        /// <summary>
        /// Logs an exception nobody handled.
        /// </summary>
        public static void Exception(Exception ex)
        {
            Exception(ex, null);
        }

        /// <summary>
        /// Logs an exception nobody handled, in the log of the device at ipAddress.
        /// </summary>
        public static void Exception(Exception ex, string ipAddress)
        {
            Write("EXCEPTION", ex, ipAddress);
        }

        /// <summary>
        /// Logs an exception that was caught and handled.
        /// </summary>
        public static void Log(Exception ex)
        {
            Log(ex, null);
        }

        /// <summary>
        /// Logs an exception that was caught and handled, in the log of the device at ipAddress.
        /// </summary>
        public static void Log(Exception ex, string ipAddress)
        {
            Write("ERROR", ex, ipAddress);
        }

        private static void Write(string level, Exception ex, string ipAddress)
        {
            StringBuilder entry = new StringBuilder();
            entry.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            entry.Append(' ').Append(level);
            if (!string.IsNullOrEmpty(ipAddress))
            {
                entry.Append(" [").Append(ipAddress).Append(']');
            }
            entry.Append(' ').AppendLine(ex == null ? "(no exception)" : ex.ToString());

            // The logger must never throw into the code that reports an error.
            try
            {
                string path;
                if (string.IsNullOrEmpty(ipAddress))
                {
                    ApplicationDataManager.EnsureRootPaths();
                    path = ApplicationDataManager.GetCrashLogFilePath();
                }
                else
                {
                    ApplicationDataManager.EnsureDirectoryStructure(ipAddress);
                    path = ApplicationDataManager.GetLogFilePath(ipAddress);
                }

                lock (fileLock)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(entry.ToString());
                    RollIfFull(path, bytes.Length);
                    using (FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private static void RollIfFull(string path, int incoming)
        {
            if (MaxSize <= 0 || !File.Exists(path))
            {
                return;
            }
            long length = new FileInfo(path).Length;
            if (length == 0 || length + incoming <= MaxSize * 1024L)
            {
                return;
            }

            if (EnableBackups && MaxBackups > 0)
            {
                string oldest = BackupPath(path, MaxBackups);
                if (File.Exists(oldest))
                {
                    File.Delete(oldest);
                }
                for (int n = MaxBackups - 1; n >= 1; n--)
                {
                    string from = BackupPath(path, n);
                    if (File.Exists(from))
                    {
                        File.Move(from, BackupPath(path, n + 1));
                    }
                }
                File.Move(path, BackupPath(path, 1));
            }
            else
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Backup n of "dir\name.log" is "dir\name.n.log".
        /// </summary>
        private static string BackupPath(string path, int n)
        {
            return Path.Combine(Path.GetDirectoryName(path),
                Path.GetFileNameWithoutExtension(path) + "." + n.ToString(CultureInfo.InvariantCulture) + Path.GetExtension(path));
        }
    }
}
