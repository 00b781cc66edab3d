using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FalconPowerMeter.Tests
{
    /// <summary>
    /// A stand-in sensor plugged in with stubs/sensor.sh for one test, and pulled out after it.
    /// The test process needs the pty library in LD_PRELOAD to open its port.
    /// </summary>
    sealed class StandInSensor : IDisposable
    {
        static readonly string Root = FindRoot();
        public static readonly string PortList = Path.Combine(Path.GetTempPath(), "falcon-tests-" + Process.GetCurrentProcess().Id, "ports");
        public readonly string Port;

        public StandInSensor(double level = -20)
        {
            Port = Script("plug " + level).Trim();
        }

        public void Dispose()
        {
            Script("pull " + Port);
        }

        /// <summary>
        /// Stops the sensor answering, with its port still open, or lets it go on.
        /// </summary>
        public void Pause(bool pause)
        {
            Process.Start("kill", (pause ? "-STOP " : "-CONT ") + File.ReadAllText(Port + ".pid").Trim()).WaitForExit();
        }

        static string Script(string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(Root, "stubs", "sensor.sh") + " " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["WIN32_SERIALPORTS"] = PortList;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        /// <summary>
        /// Runs an action that shows a message box, closing each one that opens.
        /// </summary>
        public static void ClosingMessageBoxes(Action action)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToArray())
                    f.Close();
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); }
        }
    }
}
