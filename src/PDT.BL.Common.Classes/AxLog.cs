/*
 * Logger makes a new instance on each call and may empty the file; every level method formats its
 * text and passes it to Write. The lock belongs to the instance, so two loggers for the same name
 * do not keep their appends apart from each other.
 */
using System;
using System.IO;

namespace PDT.BL.Common.Classes
{
    /// <summary>
    /// Writes "time LEVEL message" lines to NAME.log in the application's base folder.
    /// </summary>
    public class AxLog
    {
        private readonly string path;
        private readonly object fileLock = new object();

        private AxLog(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Without append the file is started afresh.
        /// </summary>
        public static AxLog Logger(string name, bool append)
        {
            var log = new AxLog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".log"));
            // Writing empty text truncates an existing file or creates a missing one.
            if (!append)
                File.WriteAllText(log.path, string.Empty);
            return log;
        }

        public void Info(string message)
        {
            Write("INFO", message);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Write("INFO", string.Format(format, args));
        }

        public void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Write("ERROR", string.Format(format, args));
        }

        public void Exception(Exception ex)
        {
            Write("ERROR", ex.ToString());
        }

        private void Write(string level, string message)
        {
            lock (fileLock)
            {
                // Each call opens, appends to and closes the file, so nothing stays buffered
                // between lines; times are local and go to the millisecond.
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
        }
    }
}
