/*
 * At startup, builds the per-user data root from the roaming application-data folder and the
 * assembly name, names the clock, log and maintenance subfolders, and creates the root and its log
 * folder before setting log rotation. Exceptions that reach the dispatcher unhandled are passed to
 * the logger.
 */
using SELRIRA.Helpers;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace SELRIRA
{
    public partial class App : System.Windows.Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AssemblyName appName = Assembly.GetExecutingAssembly().GetName();

            // Every ApplicationDataManager path helper combines with RootPath, so it must be set
            // before any of them runs; an assembly named SELRIRA gives <AppData>\SELRIRA.
            ApplicationDataManager.RootPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appName.Name);
            ApplicationDataManager.ClkFileDir = "clk";
            ApplicationDataManager.LogFileDir = "logs";
            ApplicationDataManager.LogFileName = appName.Name + ".log";
            ApplicationDataManager.MaintenanceDir = "maintenance";

            // Must come after the folder names are assigned, because it combines RootPath with
            // LogFileDir.
            ApplicationDataManager.EnsureRootPaths();

            Logger.EnableBackups = true;
            Logger.MaxBackups = 5;
            Logger.MaxSize = 1440;
        }

        /// <summary>
        /// General error handler
        /// Logs any unhandled exception raised on the dispatcher
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // e.Handled is left unset, so after logging WPF goes on with its default handling.
            Logger.Exception(e.Exception);
        }
    }
}
