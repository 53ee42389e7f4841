// Stand-in for the maker's LansaRio logging library (LansaRio.Common.Util.Logging): ISSLog and SSLog.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LansaRio.Common.Util.Logging
{
    /// <summary>
    /// Log of one class.
    /// </summary>
    public interface ISSLog
    {
        void Debug(string format, params object[] args);
        void Info(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Warn(Exception e);
        void Error(string format, params object[] args);
        void Error(Exception e);
        void Verbose(string message);
        bool IsVerboseEnabled { get; }
    }

    /// <summary>
    /// Writes one line per call to LansaRio.log in the temp folder:
    /// time, thread, level, class and message. Verbose lines are written only while the
    /// "LansaRio.Verbose" boolean switch (system.diagnostics section of the config file) is on.
    /// </summary>
    public class SSLog : ISSLog
    {
        private static readonly object s_lock = new object();
        private static readonly BooleanSwitch s_verbose = new BooleanSwitch("LansaRio.Verbose", "Write verbose log lines");

        /// <summary>
        /// Full path of the log file.
        /// </summary>
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "LansaRio.log");

        private readonly string _name;

        public SSLog(Type type)
        {
            _name = type.FullName;
        }

        public void Debug(string format, params object[] args)
        {
            Write("DEBUG", Format(format, args));
        }

        public void Info(string format, params object[] args)
        {
            Write("INFO", Format(format, args));
        }

        public void Warn(string format, params object[] args)
        {
            Write("WARN", Format(format, args));
        }

        public void Warn(Exception e)
        {
            Write("WARN", Convert.ToString(e));
        }

        public void Error(string format, params object[] args)
        {
            Write("ERROR", Format(format, args));
        }

        public void Error(Exception e)
        {
            Write("ERROR", Convert.ToString(e));
        }

        public void Verbose(string message)
        {
            if (IsVerboseEnabled)
            {
                Write("VERBOSE", message);
            }
        }

        public bool IsVerboseEnabled
        {
            get { return s_verbose.Enabled; }
        }

        private static string Format(string format, object[] args)
        {
            // Callers often pass a finished message, which may hold braces of its own.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            return string.Format(format, args);
        }

        private void Write(string level, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3} - {4}{5}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, _name, message, Environment.NewLine);
            lock (s_lock)
            {
                try
                {
                    File.AppendAllText(LogFile, line);
                }
                catch (IOException)
                {
                    Trace.Write(line);
                }
            }
        }
    }
}
