// Stand-in for the core library SelbeRio.Core, which cannot be had: only what SelbeRio.Web uses.
using System;
using System.Diagnostics;
using System.Net;

namespace SelbeRio.Core.Logging
{
    public enum LogType
    {
        Info,
        Warning,
        Error,
        UnhandledException
    }

    /// <summary>
    /// Asked for the path of the application's configuration file
    /// </summary>
    public delegate string LogCentralFindConfigurationFilePathEventHandler(object sender);

    /// <summary>
    /// Asked for more information on an entry before it is written
    /// </summary>
    public delegate void LogCentralRequestMoreInformationEventHandler(object sender, LogCentralRequestMoreInformationEventArgs e);

    public class LogCentralRequestMoreInformationEventArgs : EventArgs
    {
        private LogType type;
        private string moreInformationMessage;

        public LogCentralRequestMoreInformationEventArgs(LogType type)
        {
            this.type = type;
        }

        public LogType Type
        {
            get { return type; }
        }

        public string MoreInformationMessage
        {
            get { return moreInformationMessage; }
            set { moreInformationMessage = value; }
        }
    }

    /// <summary>
    /// Writes log entries through System.Diagnostics.Trace
    /// </summary>
    public class LogCentral
    {
        private static LogCentral current = new LogCentral();

        public static event LogCentralFindConfigurationFilePathEventHandler FindConfigurationFilePath;

        public event LogCentralRequestMoreInformationEventHandler RequestMoreInformation;

        public static LogCentral Current
        {
            get { return current; }
        }

        /// <summary>
        /// The configuration file's path as the handler finds it; empty without one
        /// </summary>
        public static string ConfigurationFilePath
        {
            get
            {
                LogCentralFindConfigurationFilePathEventHandler handler = FindConfigurationFilePath;
                return (handler == null) ? string.Empty : handler(current);
            }
        }

        public void Log(LogType type, string message)
        {
            LogCentralRequestMoreInformationEventArgs e = new LogCentralRequestMoreInformationEventArgs(type);
            if (RequestMoreInformation != null)
            {
                RequestMoreInformation(this, e);
            }
            Trace.WriteLine(message, type.ToString());
            if (!string.IsNullOrEmpty(e.MoreInformationMessage))
            {
                Trace.WriteLine(e.MoreInformationMessage, type.ToString());
            }
        }
    }

    /// <summary>
    /// Diagnostic text on the machine and process
    /// </summary>
    public class LoggingInformation
    {
        public static string All
        {
            get
            {
                return "Machine name: " + Environment.MachineName + "," + Environment.NewLine
                    + "OS version: " + Environment.OSVersion + "," + Environment.NewLine
                    + "CLR version: " + Environment.Version + "," + Environment.NewLine
                    + "Process ID: " + Process.GetCurrentProcess().Id + ".";
            }
        }

        /// <summary>
        /// The host name of an address, or the address itself when it cannot be resolved
        /// </summary>
        public static string DnsGetHostEntryName(string address)
        {
            try
            {
                return Dns.GetHostEntry(address).HostName;
            }
            catch (Exception)
            {
                return address;
            }
        }
    }
}
