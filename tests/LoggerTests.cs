/*
 * Checks where Logger writes entries and how it rolls a full log over. Each test points
 * ApplicationDataManager at its own temporary root, sets the backup settings, and deletes the root
 * afterwards.
 */
using SELRIRA;
using SELRIRA.Helpers;
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in this collection never run in parallel, because the paths and logger limits they set
    /// are static.
    /// </summary>
    [CollectionDefinition("ApplicationData", DisableParallelization = true)]
    public class ApplicationDataCollection
    {
    }

    [Collection("ApplicationData")]
    public class LoggerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "logger_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// These statics are set again before every test, so a change one test makes, such as
        /// switching backups off, does not carry over to the next.
        /// </summary>
        public LoggerTests()
        {
            ApplicationDataManager.RootPath = root;
            ApplicationDataManager.LogFileDir = "logs";
            ApplicationDataManager.LogFileName = "app.log";
            ApplicationDataManager.ClkFileDir = "clk";
            ApplicationDataManager.MaintenanceDir = "maintenance";
            Logger.EnableBackups = true;
            Logger.MaxBackups = 2;
            // With this size, the rollover test expects the shared log to stay at or under 1024
            // bytes.
            Logger.MaxSize = 1;
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        private string SharedLog => Path.Combine(root, "logs", "app.log");

        [Fact]
        public void AnExceptionIsWrittenToTheSharedLog()
        {
            Logger.Exception(new InvalidOperationException("board gone"));

            string text = File.ReadAllText(SharedLog);
            Assert.Contains("EXCEPTION", text);
            Assert.Contains("board gone", text);
        }

        [Fact]
        public void AnEntryNamingADeviceGoesToThatDevicesLog()
        {
            Logger.Log(new IOException("save failed"), "127.0.0.1");

            Assert.Contains("save failed", File.ReadAllText(Path.Combine(root, "127.0.0.1", "logs", "app.log")));
            // An entry that names a device writes only under that device's folder; the shared log
            // is not created.
            Assert.False(File.Exists(SharedLog));
        }

        [Fact]
        public void AFullLogRollsIntoNumberedBackupsKeepingAtMostMaxBackups()
        {
            // Each entry holds over 300 characters, so twenty of them fill the log several times.
            for (int i = 0; i < 20; i++)
            {
                Logger.Log(new Exception("entry " + i + new string('x', 300)));
            }

            Assert.True(new FileInfo(SharedLog).Length <= 1024);
            Assert.True(File.Exists(Path.Combine(root, "logs", "app.1.log")));
            Assert.True(File.Exists(Path.Combine(root, "logs", "app.2.log")));
            // Two backups are kept and no third, which matches MaxBackups.
            Assert.False(File.Exists(Path.Combine(root, "logs", "app.3.log")));
            Assert.Contains("entry 19", File.ReadAllText(SharedLog));
        }

        [Fact]
        public void WithoutBackupsAFullLogStartsAgain()
        {
            Logger.EnableBackups = false;
            for (int i = 0; i < 10; i++)
            {
                Logger.Log(new Exception("entry " + i + new string('x', 300)));
            }

            Assert.False(File.Exists(Path.Combine(root, "logs", "app.1.log")));
            // Without backups the log starts again and the oldest entries are lost.
            Assert.DoesNotContain("entry 0", File.ReadAllText(SharedLog));
            Assert.Contains("entry 9", File.ReadAllText(SharedLog));
        }
    }
}
