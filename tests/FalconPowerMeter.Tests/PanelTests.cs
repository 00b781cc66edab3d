/*
 * Drives the main window's setup panel, Zero menu, toolbar boxes and timeout dialog through their
 * click and key handlers, and checks what lands in sensor 0's queue. The constructor adds queue 0
 * before it builds the form, so the form has a queue to post to. It then loads the active settings
 * into the panels and empties the queue, so each test sees only its own commands. Each test also
 * calls Sent after any step it does not check. MainForm's private fields are reached by reflection
 * through Member, so renaming one of them breaks these tests when they run, not when they compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FalconPowerMeter.Tests
{
    /// <summary>
    /// The setup panel, the Zero menu and the timeout dialog, in the main window as the program
    /// joins them, with sensor 0's queue standing for its thread.
    /// </summary>
    public class PanelTests : IDisposable
    {
        readonly MainForm form;
        readonly SetupMenuControl setup;

        public PanelTests()
        {
            // No serial ports: no sensor thread starts.
            Environment.SetEnvironmentVariable("WIN32_SERIALPORTS", null);
            // ActiveSensorSettings is static, so each test replaces it and starts from default
            // settings rather than whatever an earlier test left there.
            MainForm.ActiveSensorSettings = new ActiveSettings();
            // Queue 0 has to exist before MainForm is constructed and shown, because commands the
            // form queues while starting up are sent to it.
            Qcontroller.Add(0);
            form = new MainForm();
            form.Show();
            setup = Member<SetupMenuControl>("ctrlSetupMenu");
            // As when a sensor's settings have been read
            typeof(MainForm).GetMethod("UpdateActiveSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            // Throws away whatever the start-up steps queued, so the first Sent call in a test
            // returns only what that test caused.
            Sent();
        }

        /// <summary>
        /// Closes the form and removes queue 0, so the queue does not outlive the test.
        /// </summary>
        public void Dispose()
        {
            form.Close();
            Qcontroller.Remove(0);
        }

        /// <summary>
        /// Reads a private instance field of the form by name. If no field has that name, GetField
        /// returns null and the GetValue call throws NullReferenceException.
        /// </summary>
        T Member<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Dequeues until DequeueFromMain returns null, which marks an empty queue, and keeps the
        /// commands in the order they were sent. Each item is cast to cmdParam, so anything else in
        /// the queue throws InvalidCastException.
        /// </summary>
        static List<MainForm.cmdParam> Sent()
        {
            List<MainForm.cmdParam> sent = new List<MainForm.cmdParam>();
            object cmd;
            while ((cmd = Qcontroller.DequeueFromMain(0)) != null)
                sent.Add((MainForm.cmdParam)cmd);
            return sent;
        }

        [Fact]
        public void ApplyInContinuousModeSendsOnlyTheChangedFields()
        {
            // Under the default settings the panel is in continuous mode, so only these two edited
            // fields should be sent, frequency first and then fixed offset.
            setup.CalFrequency = 2.4;
            setup.FixedOffset = 3;
            setup.btnApplyChanges.PerformClick();

            List<MainForm.cmdParam> sent = Sent();
            Assert.Equal(new uint[] { MA24118A.FREQ, MA24118A.FIXOFF }, sent.Select(c => c.cmdCode));
            Assert.Equal(2.4, sent[0].doubleParam);
            Assert.Equal(3, sent[1].doubleParam);
            // After an offset of 3 is applied, the trigger menu's level also reads 3, so applying
            // the offset updates the trigger panel as well.
            Assert.Equal(3, Member<TriggerMenuControl>("ctrlTriggerMenu").TrigLevel);
        }

        [Fact]
        public void ApplyInANewModeSendsTheModeTheTriggerSourceAndTheModesChangedFields()
        {
            // Choosing the time slot menu item switches the panel's mode. The Sent call right
            // after it discards whatever the menu click itself queued.
            Member<ToolStripMenuItem>("timeSlotToolStripMenuItem").PerformClick();
            Sent();
            setup.TslotNumSlots = 4;
            setup.btnApplyChanges.PerformClick();
            List<MainForm.cmdParam> sent = Sent();
            // A change of mode sends CHMOD first (1 for time slot), then TRGSRC, then that mode's
            // parameters. TSLTPARAMS joins the new slot count with the panel's other slot fields
            // into one string.
            Assert.Equal(new uint[] { MA24118A.CHMOD, MA24118A.TRGSRC, MA24118A.TSLTPARAMS }, sent.Select(c => c.cmdCode));
            Assert.Equal(1, sent[0].integerParam);
            Assert.Equal("4,10,0,0", sent[2].stringParam);

            // A new slot count in slot mode: the graph's X axis and the time span box follow.
            MainForm.ActiveSensorSettings.mode = 1;
            // The active settings already show mode 1 with 4 slots, so raising the count to 6
            // counts as a change within the mode. Only TSLTPARAMS is sent.
            MainForm.ActiveSensorSettings.tsltnum = 4;
            setup.TslotNumSlots = 6;
            setup.btnApplyChanges.PerformClick();
            Assert.Equal(new uint[] { MA24118A.TSLTPARAMS }, Sent().Select(c => c.cmdCode));
            Assert.Equal(6, Member<NationalInstruments.UI.XAxis>("internalXAxis").Range.Maximum);
            Assert.Equal("6", Member<ToolStripTextBox>("txtXAxis").Text);

            Member<ToolStripMenuItem>("scopeToolStripMenuItem").PerformClick();
            Sent();
            setup.ScopePeriod = 10;
            setup.ScopeNumPoints = 100;
            setup.GateEnable = true;
            setup.btnApplyChanges.PerformClick();
            sent = Sent();
            // Turning on the gate adds GENABLE after the scope parameters. SCOPEPARAMS carries the
            // period twice: in its string next to the point count, and again as its double.
            Assert.Equal(new uint[] { MA24118A.CHMOD, MA24118A.TRGSRC, MA24118A.SCOPEPARAMS, MA24118A.GENABLE }, sent.Select(c => c.cmdCode));
            Assert.Equal("10,100", sent[2].stringParam);
            Assert.Equal(10, sent[2].doubleParam);

            // The settings now show scope mode (2), so going back to continuous sends CHMOD and
            // TRGSRC, both with 0. The trigger menu is disabled in continuous mode.
            MainForm.ActiveSensorSettings.mode = 2;
            Member<ToolStripMenuItem>("continuousToolStripMenuItem").PerformClick();
            setup.btnApplyChanges.PerformClick();
            sent = Sent();
            Assert.Equal(new uint[] { MA24118A.CHMOD, MA24118A.TRGSRC }, sent.Select(c => c.cmdCode));
            Assert.Equal(new[] { 0, 0 }, sent.Select(c => c.integerParam));
            Assert.False(Member<TriggerMenuControl>("ctrlTriggerMenu").Enabled);
        }

        [Fact]
        public void ApplyWithAFieldThatDoesNotParseSendsNothing()
        {
            // Writes straight into the frequency box, bypassing the property, so that the panel's
            // own parsing of "2,4x" fails.
            setup.Controls.Find("tbxFrequency", true)[0].Text = "2,4x";
            setup.FixedOffset = 3;
            StandInSensor.ClosingMessageBoxes(() => setup.btnApplyChanges.PerformClick());
            // The valid fixed offset is not sent either: one field that does not parse holds back
            // the whole apply.
            Assert.Empty(Sent());
        }

        [Fact]
        public void ZeroQueuesTheZeroCommandToTheSelectedSensor()
        {
            Member<ToolStripMenuItem>("zeroToolStripMenuItem").PerformClick();
            Assert.Equal(new uint[] { Port.ZERO }, Sent().Select(c => c.cmdCode));
        }

        [Fact]
        public void TriggerQueuesStandbyTheChangedSettingsAndTheArmAndRefusesALevelOutOfRange()
        {
            Member<ToolStripMenuItem>("scopeToolStripMenuItem").PerformClick();
            Sent();
            TriggerMenuControl trigger = Member<TriggerMenuControl>("ctrlTriggerMenu");
            // As when the program finds an MA24118A
            trigger.UpdateSensorName("MA24118A");
            // Controls.Find searches nested controls. Indexing [0] throws if no control has that
            // name.
            Button button = (Button)trigger.Controls.Find("btnTrigger", true)[0];
            trigger.TrigSource = trigger.INTERNAL_TRG;
            trigger.TrigArmType = trigger.ARM_AUTO;
            trigger.TrigLevel = -20;
            button.PerformClick();

            List<MainForm.cmdParam> sent = Sent();
            // Four commands in order, with the same code at the start and at the end. Only the
            // second one carries the level, as its double.
            Assert.Equal(new uint[] { 20, 21, 19, 20 }, sent.Select(c => c.cmdCode));
            Assert.Equal(new[] { 3, 0, 1, 0 }, sent.Select(c => c.integerParam));
            Assert.Equal(-20, sent[1].doubleParam);

            // The level -20 was accepted, but 25 is refused: nothing is queued and the box returns
            // to the stored trglvl.
            trigger.TrigLevel = 25;
            StandInSensor.ClosingMessageBoxes(() => button.PerformClick());
            Assert.Empty(Sent());
            Assert.Equal(MainForm.ActiveSensorSettings.trglvl, trigger.TrigLevel);
        }

        [Fact]
        public void ManualYLimitsKeepTheMinimumBelowTheMaximumAndTheTimeSpanStopsAtADayAndRefillsARefusedEntry()
        {
            // Enter pressed in a toolbar box
            MethodInfo keyPress = typeof(ToolStripControlHost).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            // A carriage return is what Enter produces in a KeyPress event. It is passed to the
            // protected OnKeyPress of each toolbar box.
            object[] enter = { new KeyPressEventArgs('\r') };
            ToolStripTextBox min = Member<ToolStripTextBox>("txtMinYAxis");
            ToolStripTextBox max = Member<ToolStripTextBox>("txtMaxYaxis");
            ToolStripTextBox span = Member<ToolStripTextBox>("txtXAxis");
            NationalInstruments.UI.YAxis yAxis = Member<NationalInstruments.UI.YAxis>("internalYAxis");
            NationalInstruments.UI.XAxis xAxis = Member<NationalInstruments.UI.XAxis>("internalXAxis");

            // The scale is set to Manual, so the min and max boxes drive the Y axis.
            Member<ToolStripComboBox>("cmbScale").SelectedItem = "Manual";
            min.Text = "-25";
            keyPress.Invoke(min, enter);
            max.Text = "-10";
            keyPress.Invoke(max, enter);
            Assert.Equal(new[] { -25.0, -10.0 }, new[] { yAxis.Range.Minimum, yAxis.Range.Maximum });

            // -5 lies above the maximum of -10, so it is refused. The axis keeps -25 to -10, and
            // the min box is refilled with -25.
            min.Text = "-5";
            keyPress.Invoke(min, enter);
            Assert.Equal(new[] { -25.0, -10.0 }, new[] { yAxis.Range.Minimum, yAxis.Range.Maximum });
            Assert.Equal(-25, double.Parse(min.Text));

            // 2000 is capped at 1440, the number of minutes in a day, both in the box and in the
            // width of the X axis.
            span.Text = "2000";
            keyPress.Invoke(span, enter);
            Assert.Equal("1440", span.Text);
            Assert.Equal(1440, xAxis.Range.Maximum - xAxis.Range.Minimum);

            // A refused span after the chart has rolled over is refilled with the span.
            xAxis.Range = new NationalInstruments.UI.Range(1440, 2880);
            span.Text = "3a";
            keyPress.Invoke(span, enter);
            // The box is refilled with the span's width (2880 - 1440 = 1440), not with the axis
            // maximum of 2880.
            Assert.Equal("1440", span.Text);
        }

        [Fact]
        public void TimeOutTakesAPositiveWholeNumberAndAsksAgainForAnythingElse()
        {
            // Show is used rather than ShowDialog, so the test keeps running while the dialog is
            // open. That is also why the dialog is disposed at the end.
            TimeOut dialog = new TimeOut { MyParentForm = form, SensorTimeOut = 10 };
            dialog.Show();
            Control box = dialog.Controls.Find("tbxTimeOut", true)[0];
            Button ok = (Button)dialog.Controls.Find("btnOK", true)[0];

            box.Text = "5";
            ok.PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(5, dialog.SensorTimeOut);

            box.Text = "abc";
            StandInSensor.ClosingMessageBoxes(() => ok.PerformClick());
            // Text that does not parse leaves DialogResult as Retry, which tells the caller to
            // show the dialog again.
            Assert.Equal(DialogResult.Retry, dialog.DialogResult);
            dialog.Dispose();
        }
    }
}
