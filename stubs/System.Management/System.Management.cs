// Stand-in for WMI (System.Management), whose Mono build throws NotImplementedException. The
// Win32_SerialPort instances are the lines of the text file named by the environment variable
// WIN32_SERIALPORTS, each "DeviceID<TAB>PNPDeviceID"; with the variable unset or the file
// missing there are no ports. A watcher raises EventArrived when a line is added to that file,
// checking every WITHIN seconds of its query.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class EnumerationOptions
    {
        public bool ReturnImmediately { get; set; }
        public bool Rewindable { get; set; }
        public TimeSpan Timeout { get; set; }
        public bool EnumerateDeep { get; set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string line)
        {
            string[] fields = line.Split('\t');
            properties["DeviceID"] = fields[0];
            properties["PNPDeviceID"] = fields.Length > 1 ? fields[1] : "";
        }

        public object this[string propertyName]
        {
            // A property other than DeviceID or PNPDeviceID throws KeyNotFoundException here,
            // where System.Management throws ManagementException.
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        /// <summary>
        /// The path is ignored, so every instance list comes from the serial-port file, whereas
        /// System.Management binds to the WMI class the path names.
        /// </summary>
        public ManagementClass(string path)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(SerialPortList.Read().ConvertAll(line => new ManagementObject(line)));
        }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryText)
        {
            QueryString = queryText;
        }

        public string QueryString { get; private set; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        private readonly TimeSpan within = TimeSpan.FromSeconds(1);
        private readonly Timer timer;
        private List<string> known;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            // Only WITHIN is read from the query; its event class and condition are ignored, and
            // only added lines raise EventArrived.
            Match m = Regex.Match(query.QueryString, @"WITHIN\s+([0-9.]+)", RegexOptions.IgnoreCase);
            if (m.Success)
                within = TimeSpan.FromSeconds(double.Parse(m.Groups[1].Value, Globalization.CultureInfo.InvariantCulture));
            timer = new Timer(Check);
        }

        public void Start()
        {
            if (known == null)
                known = SerialPortList.Read();
            timer.Change(within, within);
        }

        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void Check(object state)
        {
            List<string> now = SerialPortList.Read();
            bool added;
            lock (timer)
            {
                added = now.Exists(line => !known.Contains(line));
                known = now;
            }
            if (added && EventArrived != null)
                EventArrived(this, new EventArrivedEventArgs());
        }
    }

    internal static class SerialPortList
    {
        internal static List<string> Read()
        {
            string path = Environment.GetEnvironmentVariable("WIN32_SERIALPORTS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new List<string>();
            return new List<string>(Array.FindAll(File.ReadAllLines(path), line => line.Trim() != ""));
        }
    }
}
