using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FalconPowerMeter.Tests
{
    /// <summary>
    /// The program as it runs, with one stand-in sensor plugged in: its thread finds the sensor,
    /// reads it, follows the panels and ends when the sensor is pulled out or the program exits.
    /// </summary>
    public class RunningProgramTests : IDisposable
    {
        StandInSensor standIn;
        MainForm form;

        void Start(double level)
        {
            standIn = new StandInSensor(level);
            Environment.SetEnvironmentVariable("WIN32_SERIALPORTS", StandInSensor.PortList);
            MainForm.ActiveSensorSettings = new ActiveSettings();
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            // As on Exit: the sensor threads shut down before the window goes.
            if (!form.IsDisposed)
                form.Close();
            standIn.Dispose();
            // The window's calls that the sensor thread posted as it ended run now, not in the
            // next test's message loop.
            Application.DoEvents();
        }

        T Member<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Pumps the window's events until the condition holds or the limit passes, and tells
        /// whether it held.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > limit)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        [Fact]
        public void TheSensorIsFoundReadFollowsScopeGatingAndGoesWhenPulledOut()
        {
            Start(-20);
            TreeView tree = Member<TreeView>("falconTreeView1");
            Label readout = Member<DigitalDisplay.Windows.Forms.DigitalDisplay>("digitalDisplay1").lblMain;
            string serial = File.ReadAllLines(StandInSensor.PortList).Single(line => line.StartsWith(standIn.Port + "\t")).Split('\\').Last();
            Assert.True(WaitFor(() => tree.Nodes.Count == 1 && tree.Nodes[0].Text == "MA24118A, " + serial), "sensor node");
            Assert.True(WaitFor(() => readout.Text.EndsWith(" dBm") && Math.Abs(double.Parse(readout.Text.Split(' ')[0]) + 20) <= 0.1), "readout: " + readout.Text);

            SetupMenuControl setup = Member<SetupMenuControl>("ctrlSetupMenu");
            TriggerMenuControl trigger = Member<TriggerMenuControl>("ctrlTriggerMenu");
            NationalInstruments.UI.WaveformPlot plot = Member<NationalInstruments.UI.WaveformPlot>("waveformPlot1");
            List<PointF> points = (List<PointF>)typeof(NationalInstruments.UI.WaveformPlot).GetField("Points", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plot);
            Func<PointF[]> trace = () => { lock (points) return points.ToArray(); };
            // Message boxes are closed as a user would: a trigger that times out must fail the
            // waits, not block them, and pulling the sensor out shows a connection error.
            StandInSensor.ClosingMessageBoxes(() =>
            {
                Member<ToolStripMenuItem>("scopeToolStripMenuItem").PerformClick();
                setup.ScopePeriod = 10;
                setup.ScopeNumPoints = 100;
                setup.btnApplyChanges.PerformClick();
                Assert.True(WaitFor(() => readout.Text == "Scope mode"), "scope mode: " + readout.Text);

                trigger.TrigSource = trigger.INTERNAL_TRG;
                trigger.TrigArmType = trigger.ARM_AUTO;
                trigger.TrigLevel = -20;
                ((Button)trigger.Controls.Find("btnTrigger", true)[0]).PerformClick();
                setup.GateEnable = true;
                setup.GateStart = 3;
                setup.GateEnd = 8;
                setup.FenceStart = 4;
                setup.FenceEnd = 5;
                setup.btnApplyChanges.PerformClick();
                Assert.True(WaitFor(() => form.lblAverage.Text.StartsWith("Gated Average Power = ")), "gated power");

                PointF[] last = trace();
                for (int i = 0; i < 2; i++)
                {
                    Assert.True(WaitFor(() => !trace().SequenceEqual(last)), "the trace stopped");
                    last = trace();
                    Assert.Equal(100, last.Length);
                }

                standIn.Dispose();
                Assert.True(WaitFor(() => readout.Text == "No Sensor" && tree.Nodes.Count == 0), "pulled out: " + readout.Text);
            });
        }

        [Fact]
        public void AnOverRangeWarningIsShownAndExitEndsTheSensorAndKeepsTheLastLogEntries()
        {
            // As under a debugger: a control touched from a sensor thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                Start(25);
                StandInSensor.ClosingMessageBoxes(() =>
                {
                    DigitalDisplay.Windows.Forms.DigitalDisplay display = Member<DigitalDisplay.Windows.Forms.DigitalDisplay>("digitalDisplay1");
                    Assert.True(WaitFor(() => display.lblWarnTopCenter.Text == "Range 1 over range\n" && display.lblMain.TextAlign == ContentAlignment.MiddleRight, 30), "warning: " + display.lblMain.Text);

                    string log = Path.Combine(Application.StartupPath, "Log.txt");
                    long before = new FileInfo(log).Length;
                    form.Close();
                    using (FileStream file = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        file.Seek(before, SeekOrigin.Begin);
                        Assert.Contains("Removing thread0", new StreamReader(file).ReadToEnd());
                    }
                });
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }
    }
}
