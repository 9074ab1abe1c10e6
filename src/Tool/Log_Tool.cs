using System;
using System.IO;
using System.Linq;

namespace PrinterUtility.Tool
{
    /// <summary>
    /// Writes what came over a link to a daily log file in the Log folder beside the program.
    /// </summary>
    class Log_Tool
    {
        public static string LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        public static void WriteLog(byte[] data, string channel)
        {
            Directory.CreateDirectory(LogFolder);
            string hex = data == null ? "" : string.Join(" ", data.Select(b => b.ToString("X2")));
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + channel + "] " + hex + Environment.NewLine;
            File.AppendAllText(Path.Combine(LogFolder, DateTime.Now.ToString("yyyyMMdd") + ".log"), line);
        }
    }
}
