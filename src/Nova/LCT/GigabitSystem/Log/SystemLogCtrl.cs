/*
 * Appends timestamped ERROR lines to a text file in the application base directory.
 */
using System;
using System.IO;

namespace Nova.LCT.GigabitSystem.Log
{
    /// <summary>
    /// The system log: SystemLog.txt beside the program.
    /// </summary>
    public static class SystemLogCtrl
    {
        private static readonly object LogLock = new object();
        private static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog.txt");

        public static void Error(string message)
        {
            // Lets only one append run at a time among threads of this process.
            lock (LogLock)
            {
                File.AppendAllText(LogPath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} ERROR {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
