/*
 * Holds the data root and subfolder names that App startup assigns, and builds per-device paths of
 * the form root\ipAddress\subfolder, plus a root-level log folder. The getters only compose
 * strings and never touch the disk; EnsureRootPaths and EnsureDirectoryStructure create the
 * folders.
 */
using System.IO;

namespace SELRIRA.Helpers
{
    public static class ApplicationDataManager
    {
        public static string RootPath { get; set; }

        public static string ClkFileDir { get; set; }

        public static string GetClockFilesDirectoryPath(string ipAddress)
        {
            return Path.Combine(RootPath, ipAddress, ClkFileDir);
        }

        public static string GetClockFilePath(double linerate, string ipAddress, string clkExt = "clk")
        {
            // The file name is the line rate formatted with the thread's current culture plus the
            // extension; 10.3125 with "clk" gives root\ipAddress\clk\10.3125.clk.
            return Path.Combine(RootPath, ipAddress, ClkFileDir, $"{linerate}.{clkExt}");
        }

        public static string LogFileDir { get; set; }

        public static string LogFileName { get; set; }

        public static string GetLogFilePath(string ipAddress)
        {
            // A null LogFileName becomes an empty string, so Path.Combine does not throw and
            // returns the device log folder.
            return Path.Combine(Path.Combine(RootPath, ipAddress, LogFileDir), LogFileName ?? "");
        }

        public static string GetCrashLogFilePath()
        {
            // The crash log lives in root\logs outside any device folder, so building its path
            // needs no IP address.
            return Path.Combine(RootPath, LogFileDir, LogFileName ?? "");
        }

        public static string MaintenanceDir { get; set; }

        public static string GetMaintenancePath(string ipAddress)
        {
            return Path.Combine(RootPath, ipAddress, MaintenanceDir);
        }


        public static void EnsureRootPaths()
        {
            if (!Directory.Exists(RootPath))
                Directory.CreateDirectory(RootPath);
            var logDir = Path.Combine(RootPath, LogFileDir);
            if (!Directory.Exists(logDir))
                Directory.CreateDirectory(logDir);
        }
        /// <summary>
        /// Creates the root, the root log folder, the device folder and its log, clock and
        /// maintenance subfolders, skipping any that already exist, so repeated calls are harmless.
        /// </summary>
        public static void EnsureDirectoryStructure(string ipAddress)
        {
            EnsureRootPaths();
            var devicePath = Path.Combine(RootPath, ipAddress);
            if (!Directory.Exists(devicePath))
                Directory.CreateDirectory(devicePath);
            var logPath = Path.Combine(devicePath, LogFileDir);
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);
            var clkPath = Path.Combine(devicePath, ClkFileDir);
            if (!Directory.Exists(clkPath))
                Directory.CreateDirectory(clkPath);
            var maintPath = Path.Combine(devicePath, MaintenanceDir);
            if (!Directory.Exists(maintPath))
                Directory.CreateDirectory(maintPath);
        }
    }
}
