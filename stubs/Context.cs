// Platform stand-in (part 7 of shared/design.md): request and session context, settings over the
// host's App.config (which the host or a test may point elsewhere), and a log on standard error.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace VALRELIO.Runtime.Common.Context
{
    public class SessionContext
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
    }

    public class RequestContext
    {
        public string BizComponentName { get; set; }
    }

    public static class DataContextManager
    {
        /// <summary>The signed-in user; the host sets it from its settings, and it is empty until then.</summary>
        public static SessionContext SessionContext { get; set; }

        public static RequestContext RequestContext
        {
            get { return new RequestContext { BizComponentName = "VALRELIO.Report" }; }
        }
    }
}

namespace VALRELIO.Runtime.Config
{
    public static class VALRELIOConfigurationManager
    {
        private static readonly NameValueCollection settings = new NameValueCollection(ConfigurationManager.AppSettings);

        public static string Get(string key) { lock (settings) return settings[key]; }

        /// <summary>Points the settings at other values (the host's resolved paths, a test's temporary files).</summary>
        public static void Set(string key, string value) { lock (settings) settings[key] = value; }

        public static T GetSection<T>() where T : new() { return new T(); }
    }
}

namespace VALRELIO.Runtime.Config.Runtime
{
    public class SystemConfigSection
    {
        public KeyValueConfigurationCollection AppSettings
        {
            get
            {
                var collection = new KeyValueConfigurationCollection();
                foreach (var key in new[] { "ReportAppName", "ReportServerAddress" })
                    collection.Add(key, VALRELIOConfigurationManager.Get(key));
                return collection;
            }
        }
    }
}

namespace VALRELIO.Runtime.Common.Logging
{
    public enum LogLevel { Trace, Debug, Info, Warn, Error, Fatal }

    public delegate string FormatMessageHandler(string format, params object[] args);

    public interface IGTPLog
    {
        void WriteSystemLog(LogLevel level, string message);
        void WriteSystemLog(LogLevel level, Action<FormatMessageHandler> message);
        void WriteTraceLog(LogLevel level, string message);
        void WriteExceptionLog(Exception exception, string message);
        void WriteExceptionLog(Exception exception, Action<FormatMessageHandler> message);
    }

    public static class VALRELIOLogManager
    {
        public static IGTPLog GetLogger(Type type) { return new ErrorLog(type.FullName); }
        public static IGTPLog GetLogger<T>() { return GetLogger(typeof(T)); }

        private class ErrorLog : IGTPLog
        {
            private readonly string name;
            public ErrorLog(string name) { this.name = name; }

            private void Write(string level, string message)
            {
                Console.Error.WriteLine("{0:HH:mm:ss} {1} {2}: {3}", DateTime.Now, level, name, message);
            }

            private static string Format(Action<FormatMessageHandler> message)
            {
                string text = null;
                message((format, args) => text = string.Format(format, args));
                return text;
            }

            public void WriteSystemLog(LogLevel level, string message) { Write(level.ToString(), message); }
            public void WriteSystemLog(LogLevel level, Action<FormatMessageHandler> message) { Write(level.ToString(), Format(message)); }
            public void WriteTraceLog(LogLevel level, string message) { Write(level.ToString(), message); }
            public void WriteExceptionLog(Exception exception, string message) { Write("Error", message + " " + exception.Message); }
            public void WriteExceptionLog(Exception exception, Action<FormatMessageHandler> message) { Write("Error", Format(message) + " " + exception.Message); }
        }
    }
}
