/*
 * Lets the user edit one sensor's measurement settings and sends only the values that changed. The
 * typed properties read and write the controls directly and parse text with the current culture.
 * ShowMode, or the set*Mode methods that call it, chooses which group of fields is visible and
 * which mode Apply targets. On Apply, the handler first checks that the visible text fields parse.
 * It then compares each value with MainForm.ActiveSensorSettings, enqueues a command through
 * Qcontroller for each difference, and raises UpgradeMainFormEvent for changes that also affect
 * the graph or trigger. Every command goes to currentSensorID, so UpdateSensorID must be called
 * first.
 */
namespace FalconPowerMeter
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// The setup panel: shows the fields of one measurement mode and, on Apply, queues to the
    /// sensor chosen by UpdateSensorID each field that differs from MainForm.ActiveSensorSettings.
    /// </summary>
    public class SetupMenuControl : UserControl
    {
        // The sensor's modes (CHMOD)
        public int CONTINUOUS_AVG_MODE = 0;
        public int TIME_SLOT_MODE = 1;
        public int SCOPE_MODE = 2;

        /// <summary>
        /// The sensor that every queued command addresses; it stays 0 until UpdateSensorID is
        /// called, and nothing else in this class writes it.
        /// </summary>
        public int currentSensorID;

        /// <summary>
        /// Raised with sender = a boxed MainForm.cmdParam: PORT_MODE, PORT_TRIGGER_SOURCE or
        /// PORT_TRIGGER_LEVEL.
        /// </summary>
        public event EventHandler UpgradeMainFormEvent;

        /// <summary>
        /// The mode that Apply compares with active.mode and sends with CHMOD; ShowMode writes it
        /// without raising anything, while the Mode setter also raises PORT_MODE.
        /// </summary>
        private int mode;

        public SetupMenuControl()
        {
            InitializeComponent();
            // The control starts with the continuous-average fields shown, so mode is
            // CONTINUOUS_AVG_MODE until something changes it.
            ShowMode(CONTINUOUS_AVG_MODE);
        }

        public void UpdateSensorName(string sensor)
        {
            // Only the group box caption changes; this does not change which sensor Apply
            // addresses.
            gbxSetup.Text = sensor;
        }

        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        /// <summary>
        /// The combo-box properties are SelectedIndex, so the integer is the item's position in the
        /// list loaded from resources: -1 when nothing is selected, and setting an index outside
        /// the list throws ArgumentOutOfRangeException.
        /// </summary>
        public int Unit
        {
            get { return cmbUnits.SelectedIndex; }
            set { cmbUnits.SelectedIndex = value; }
        }

        public int Relative
        {
            get { return chkRelative.Checked ? 1 : 0; }
            // Any non-zero value checks the box, and reading gives only 0 or 1, so writing 5 reads
            // back as 1.
            set { chkRelative.Checked = (value != 0); }
        }

        public int TslotNumSlots
        {
            // The int getters use int.Parse with the current culture and throw FormatException on
            // text that FieldsParse would refuse; Apply reads them only after FieldsParse has
            // passed.
            get { return int.Parse(tbxNumSlots.Text); }
            // Setting a property from code fires the same change event as typing when the text
            // differs, so loading settings this way enables Apply again.
            set { tbxNumSlots.Text = value.ToString(); }
        }

        public int ScopeNumPoints
        {
            get { return int.Parse(tbxNumPoints.Text); }
            set { tbxNumPoints.Text = value.ToString(); }
        }

        public int AverageCount
        {
            get { return int.Parse(tbxAvgCount.Text); }
            set { tbxAvgCount.Text = value.ToString(); }
        }

        public int AverageType
        {
            get { return cmbAvgType.SelectedIndex; }
            set { cmbAvgType.SelectedIndex = value; }
        }

        public int AutoAverageType
        {
            get { return cmbAutoAvg.SelectedIndex; }
            set { cmbAutoAvg.SelectedIndex = value; }
        }

        public int AutoAvgResolution
        {
            get { return cmbAutoAvgRes.SelectedIndex; }
            set { cmbAutoAvgRes.SelectedIndex = value; }
        }

        public int AutoAvgSrc
        {
            get { return cmbAutoAvgSrc.SelectedIndex; }
            set { cmbAutoAvgSrc.SelectedIndex = value; }
        }

        public int Range
        {
            get { return cmbRange.SelectedIndex; }
            set { cmbRange.SelectedIndex = value; }
        }

        /// <summary>
        /// Setting the mode also sets the graph up for it (PORT_MODE), as MainForm does when it
        /// loads a sensor's settings.
        /// </summary>
        public int Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // The event is raised even when value equals the current mode, and no CHMOD is
                // queued; the sensor only receives a mode through Apply, and only when mode
                // differs from active.mode.
                RaiseToMainForm(Port.PORT_MODE, value, 0);
            }
        }

        public double Chapert
        {
            // The double properties format and parse with the current culture, so they round-trip:
            // 2.5 shows as "2,5" under a comma-decimal culture and parses back to 2.5.
            get { return double.Parse(tbxAperture.Text); }
            set { tbxAperture.Text = value.ToString(); }
        }

        public double DutyCycle
        {
            get { return double.Parse(tbxDutyCycle.Text); }
            set { tbxDutyCycle.Text = value.ToString(); }
        }

        public double FixedOffset
        {
            get { return double.Parse(tbxOffset.Text); }
            set { tbxOffset.Text = value.ToString(); }
        }

        public double TslotWidth
        {
            get { return double.Parse(tbxSlotWidth.Text); }
            set { tbxSlotWidth.Text = value.ToString(); }
        }

        public double TslotExclusionStart
        {
            get { return double.Parse(tbxExclStart.Text); }
            set { tbxExclStart.Text = value.ToString(); }
        }

        public double TslotExclusionEnd
        {
            get { return double.Parse(tbxExclEnd.Text); }
            set { tbxExclEnd.Text = value.ToString(); }
        }

        public double ScopePeriod
        {
            get { return double.Parse(tbxPeriod.Text); }
            set { tbxPeriod.Text = value.ToString(); }
        }

        public double CalFrequency
        {
            get { return double.Parse(tbxFrequency.Text); }
            set { tbxFrequency.Text = value.ToString(); }
        }

        public double GateStart
        {
            get { return double.Parse(tbxGateStart.Text); }
            set { tbxGateStart.Text = value.ToString(); }
        }

        public double GateEnd
        {
            get { return double.Parse(tbxGateEnd.Text); }
            set { tbxGateEnd.Text = value.ToString(); }
        }

        public double FenceStart
        {
            get { return double.Parse(tbxFenceStart.Text); }
            set { tbxFenceStart.Text = value.ToString(); }
        }

        public double FenceEnd
        {
            get { return double.Parse(tbxFenceEnd.Text); }
            set { tbxFenceEnd.Text = value.ToString(); }
        }

        public bool GateEnable
        {
            get { return chkGateEnable.Checked; }
            set { chkGateEnable.Checked = value; }
        }

        public void setContinuousMode()
        {
            // Unlike the Mode setter, these only switch the visible fields and set mode; MainForm
            // hears nothing until Apply finds a difference.
            ShowMode(CONTINUOUS_AVG_MODE);
        }

        public void setSlotMode()
        {
            ShowMode(TIME_SLOT_MODE);
        }

        public void setScopeMode()
        {
            ShowMode(SCOPE_MODE);
        }

        /// <summary>
        /// Shows the chosen mode's fields with those of every mode, and makes it the mode that
        /// Apply sets.
        /// </summary>
        private void ShowMode(int newMode)
        {
            mode = newMode;
            // Fields outside these three arrays (frequency, offset, averaging and range) are never
            // hidden, which is why Apply can read them in every mode.
            Control[] continuous = { lblAperture, tbxAperture, lblDutyCycle, tbxDutyCycle, lblUnits, cmbUnits, chkRelative };
            Control[] slot = { lblNumSlots, tbxNumSlots, lblSlotWidth, tbxSlotWidth, lblExclStart, tbxExclStart, lblExclEnd, tbxExclEnd };
            Control[] scope = { lblPeriod, tbxPeriod, lblNumPoints, tbxNumPoints, chkGateEnable, lblGateStart, tbxGateStart, lblGateEnd, tbxGateEnd, lblFenceStart, tbxFenceStart, lblFenceEnd, tbxFenceEnd };
            foreach (Control c in continuous) c.Visible = (newMode == CONTINUOUS_AVG_MODE);
            foreach (Control c in slot) c.Visible = (newMode == TIME_SLOT_MODE);
            foreach (Control c in scope) c.Visible = (newMode == SCOPE_MODE);
            // Switching mode counts as a change, so Apply is enabled even when no field was
            // edited.
            btnApplyChanges.Enabled = true;
        }

        private void Field_Changed(object sender, EventArgs e)
        {
            // Every text box's TextChanged, combo's SelectedIndexChanged and check box's
            // CheckedChanged leads here, so any edit, typed or set by code, makes Apply available
            // again.
            btnApplyChanges.Enabled = true;
        }

        /// <summary>
        /// Numbers inside a string parameter are written with '.', as MA24118A's setters send them.
        /// </summary>
        private static string Dot(double value)
        {
            // ToString uses the current culture; replacing its decimal separator keeps commas free
            // to separate parameters, so 1.5 printed as "1,5" becomes "1.5", and under a '.'
            // culture the replace changes nothing.
            return value.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
        }

        private void SendToSensor(uint code, int integerParam, double doubleParam, string stringParam)
        {
            // Each call builds a new cmdParam; callers pass 0 for the numeric field they don't use
            // and an empty string when there is no string parameter.
            MainForm.cmdParam issueCmd = new MainForm.cmdParam();
            issueCmd.cmdCode = code;
            issueCmd.integerParam = integerParam;
            issueCmd.doubleParam = doubleParam;
            issueCmd.stringParam = stringParam;
            // Commands are enqueued in the order Apply calls this method, so a mode change goes in
            // ahead of that mode's parameters.
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }

        private void RaiseToMainForm(uint code, int integerParam, double doubleParam)
        {
            // When there is no subscriber, nothing is built or raised, so the graph and trigger
            // updates are skipped.
            if (UpgradeMainFormEvent != null)
            {
                MainForm.cmdParam newCommand = new MainForm.cmdParam();
                newCommand.cmdCode = code;
                newCommand.integerParam = integerParam;
                newCommand.doubleParam = doubleParam;
                newCommand.stringParam = "";
                // The command itself is passed as sender, so handlers get it by casting sender,
                // not from the EventArgs.
                UpgradeMainFormEvent(newCommand, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Refuses the first visible field that does not parse, as the trigger panel refuses one.
        /// </summary>
        private bool FieldsParse()
        {
            // Only these three boxes must hold integers and every other box must parse as a
            // double, so "2.5" passes in tbxSlotWidth but fails in tbxNumSlots.
            TextBox[] wholeNumbers = { tbxNumSlots, tbxNumPoints, tbxAvgCount };
            // Only direct children of gbxSetup are checked, and hidden boxes are skipped, so a bad
            // value in another mode's field never blocks Apply.
            foreach (Control c in gbxSetup.Controls)
            {
                TextBox box = c as TextBox;
                if (box == null || !box.Visible)
                {
                    continue;
                }
                int i;
                double d;
                // Both TryParse calls use the current culture, as the property getters do, so a
                // field accepted here will not throw when Apply reads it.
                if (Array.IndexOf(wholeNumbers, box) >= 0 ? !int.TryParse(box.Text, out i) : !double.TryParse(box.Text, out d))
                {
                    LogForm.LogStatement(box.Name + ": invalid entry or format");
                    // Focus and select the whole bad entry so the user can retype it, then stop at
                    // this first failure.
                    box.Focus();
                    box.SelectionStart = 0;
                    box.SelectionLength = box.Text.Length;
                    MessageBox.Show("Invalid parameter passed!", "Field error");
                    return false;
                }
            }
            return true;
        }

        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            // The settings MainForm holds as active; every check below compares against this and
            // sends only what differs.
            ActiveSettings active = MainForm.ActiveSensorSettings;
            // Validation must come before any property read, because the getters throw on text
            // that does not parse.
            if (!FieldsParse())
            {
                return;
            }

            // The mode commands are enqueued first, so the mode change is queued ahead of that
            // mode's parameters.
            if (mode != active.mode)
            {
                SendToSensor(MA24118A.CHMOD, mode, 0, "");
                // PORT_MODE lets MainForm set the graph up for the new mode.
                RaiseToMainForm(Port.PORT_MODE, mode, 0);
                // Continuous mode reads without a trigger, so the sensor thread polls again; the
                // other modes take the trigger panel's source.
                if (mode == CONTINUOUS_AVG_MODE)
                {
                    RaiseToMainForm(Port.PORT_TRIGGER_SOURCE, 0, 0);
                    SendToSensor(MA24118A.TRGSRC, 0, 0, "");
                }
                else
                {
                    // For the triggered modes, only the main form is told, with source 1 and then
                    // source 2; no TRGSRC is queued on this path.
                    RaiseToMainForm(Port.PORT_TRIGGER_SOURCE, 1, 0);
                    RaiseToMainForm(Port.PORT_TRIGGER_SOURCE, 2, 0);
                }
            }

            // Doubles are compared exactly, so retyping 1e9 as 1000000000 parses to the same value
            // and sends nothing.
            if (CalFrequency != active.frequency)
            {
                SendToSensor(MA24118A.FREQ, 0, CalFrequency, "");
            }
            if (FixedOffset != active.offset)
            {
                SendToSensor(MA24118A.FIXOFF, 0, FixedOffset, "");
                // MainForm receives the change in offset, not the new offset: going from 10 to
                // 12.5 raises 2.5, and going back raises -2.5.
                RaiseToMainForm(Port.PORT_TRIGGER_LEVEL, 0, FixedOffset - active.offset);
            }

            // Only the branch for the mode being applied runs, so the other modes' fields are
            // neither read nor sent.
            if (mode == CONTINUOUS_AVG_MODE)
            {
                if (Chapert != active.aperture)
                {
                    SendToSensor(MA24118A.CHAPERT, 0, Chapert, "");
                }
                if (DutyCycle != active.cwduty)
                {
                    SendToSensor(MA24118A.CWDUTY, 0, DutyCycle, "");
                }
                if (Unit != active.unit)
                {
                    SendToSensor(MA24118A.UNIT, Unit, 0, "");
                }
                if (Relative != active.relative)
                {
                    SendToSensor(MA24118A.CWREL, Relative, 0, "");
                }
            }
            else if (mode == TIME_SLOT_MODE)
            {
                // All four slot values travel in one command, so a change to any one of them
                // resends the whole set.
                if (TslotNumSlots != active.tsltnum || TslotWidth != active.tsltwdth || TslotExclusionStart != active.tsltexs || TslotExclusionEnd != active.tsltexe)
                {
                    // The count is sent both as the integer and first in the string: 4 slots of
                    // width 1.5 excluding 0 to 0.2 give "4,1.5,0,0.2".
                    SendToSensor(MA24118A.TSLTPARAMS, TslotNumSlots, 0, TslotNumSlots + "," + Dot(TslotWidth) + "," + Dot(TslotExclusionStart) + "," + Dot(TslotExclusionEnd));
                    // The main form sets the graph's X axis from the slot count or the period.
                    RaiseToMainForm(Port.PORT_MODE, mode, 0);
                }
            }
            else if (mode == SCOPE_MODE)
            {
                if (ScopePeriod != active.period || ScopeNumPoints != active.numScopePoints)
                {
                    // The period is sent both as the double and in the string: 0.001 with 200
                    // points gives "0.001,200".
                    SendToSensor(MA24118A.SCOPEPARAMS, 0, ScopePeriod, Dot(ScopePeriod) + "," + ScopeNumPoints);
                    RaiseToMainForm(Port.PORT_MODE, mode, 0);
                }
                // With gating on, the thread moves the gate and fence cursors to the new values.
                if (GateStart != active.gatestart || GateEnd != active.gateend || FenceStart != active.fencestart || FenceEnd != active.fenceend)
                {
                    // The gate command carries the current enable flag as its integer, even when
                    // only the positions changed.
                    SendToSensor(MA24118A.GATEPARAMS, GateEnable ? 1 : 0, 0, Dot(GateStart) + "," + Dot(GateEnd) + "," + Dot(FenceStart) + "," + Dot(FenceEnd));
                }
                if (GateEnable != active.gateEnable)
                {
                    // The enable flag is also sent on its own when it changes, so toggling it
                    // alone still reaches the sensor.
                    SendToSensor(MA24118A.GENABLE, GateEnable ? 1 : 0, 0, "");
                }
            }

            // Averaging and range apply in every mode, so they are checked after the mode-specific
            // fields.
            if (AverageCount != active.averages)
            {
                SendToSensor(MA24118A.AVGCNT, AverageCount, 0, "");
            }
            if (AverageType != active.avgType)
            {
                SendToSensor(MA24118A.AVGTYP, AverageType, 0, "");
            }
            if (AutoAverageType != active.autoAvgType)
            {
                SendToSensor(MA24118A.AUTOAVG, AutoAverageType, 0, "");
            }
            if (AutoAvgResolution != active.autoAvgRes)
            {
                SendToSensor(MA24118A.AUTOAVGRES, AutoAvgResolution, 0, "");
            }
            if (AutoAvgSrc != active.autoAvgSrc)
            {
                SendToSensor(MA24118A.AUTOAVGSRC, AutoAvgSrc, 0, "");
            }
            if (Range != active.range)
            {
                SendToSensor(MA24118A.SETRNG, Range, 0, "");
            }
            // Apply is disabled only on this success path; an early return from FieldsParse leaves
            // it enabled for another try.
            btnApplyChanges.Enabled = false;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxSetup;
        public Infragistics.Win.Misc.UltraButton btnApplyChanges;
        private System.Windows.Forms.TextBox tbxFrequency;
        private System.Windows.Forms.Label lblFrequency;
        private System.Windows.Forms.TextBox tbxOffset;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.TextBox tbxAperture;
        private System.Windows.Forms.Label lblAperture;
        private System.Windows.Forms.TextBox tbxDutyCycle;
        private System.Windows.Forms.Label lblDutyCycle;
        private System.Windows.Forms.ComboBox cmbUnits;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.CheckBox chkRelative;
        private System.Windows.Forms.TextBox tbxNumSlots;
        private System.Windows.Forms.Label lblNumSlots;
        private System.Windows.Forms.TextBox tbxSlotWidth;
        private System.Windows.Forms.Label lblSlotWidth;
        private System.Windows.Forms.TextBox tbxExclStart;
        private System.Windows.Forms.Label lblExclStart;
        private System.Windows.Forms.TextBox tbxExclEnd;
        private System.Windows.Forms.Label lblExclEnd;
        private System.Windows.Forms.TextBox tbxPeriod;
        private System.Windows.Forms.Label lblPeriod;
        private System.Windows.Forms.TextBox tbxNumPoints;
        private System.Windows.Forms.Label lblNumPoints;
        private System.Windows.Forms.CheckBox chkGateEnable;
        private System.Windows.Forms.TextBox tbxGateStart;
        private System.Windows.Forms.Label lblGateStart;
        private System.Windows.Forms.TextBox tbxGateEnd;
        private System.Windows.Forms.Label lblGateEnd;
        private System.Windows.Forms.TextBox tbxFenceStart;
        private System.Windows.Forms.Label lblFenceStart;
        private System.Windows.Forms.TextBox tbxFenceEnd;
        private System.Windows.Forms.Label lblFenceEnd;
        private System.Windows.Forms.TextBox tbxAvgCount;
        private System.Windows.Forms.Label lblAvgCount;
        private System.Windows.Forms.ComboBox cmbAvgType;
        private System.Windows.Forms.Label lblAvgType;
        private System.Windows.Forms.ComboBox cmbAutoAvg;
        private System.Windows.Forms.Label lblAutoAvg;
        private System.Windows.Forms.ComboBox cmbAutoAvgRes;
        private System.Windows.Forms.Label lblAutoAvgRes;
        private System.Windows.Forms.ComboBox cmbAutoAvgSrc;
        private System.Windows.Forms.Label lblAutoAvgSrc;
        private System.Windows.Forms.ComboBox cmbRange;
        private System.Windows.Forms.Label lblRange;

        /// <summary>
        /// Disposes the designer's components container when called from code; the child controls
        /// are disposed through Controls by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the group box, wires every field's change event to Field_Changed and Apply's
        /// Click to its handler, and starts Apply disabled. Layout, texts and combo items come from
        /// the control's resources, so what each SelectedIndex means follows the order of that
        /// combo's items there.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupMenuControl));
            this.gbxSetup = new System.Windows.Forms.GroupBox();
            this.btnApplyChanges = new Infragistics.Win.Misc.UltraButton();
            this.tbxFrequency = new System.Windows.Forms.TextBox();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.tbxOffset = new System.Windows.Forms.TextBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.tbxAperture = new System.Windows.Forms.TextBox();
            this.lblAperture = new System.Windows.Forms.Label();
            this.tbxDutyCycle = new System.Windows.Forms.TextBox();
            this.lblDutyCycle = new System.Windows.Forms.Label();
            this.cmbUnits = new System.Windows.Forms.ComboBox();
            this.lblUnits = new System.Windows.Forms.Label();
            this.chkRelative = new System.Windows.Forms.CheckBox();
            this.tbxNumSlots = new System.Windows.Forms.TextBox();
            this.lblNumSlots = new System.Windows.Forms.Label();
            this.tbxSlotWidth = new System.Windows.Forms.TextBox();
            this.lblSlotWidth = new System.Windows.Forms.Label();
            this.tbxExclStart = new System.Windows.Forms.TextBox();
            this.lblExclStart = new System.Windows.Forms.Label();
            this.tbxExclEnd = new System.Windows.Forms.TextBox();
            this.lblExclEnd = new System.Windows.Forms.Label();
            this.tbxPeriod = new System.Windows.Forms.TextBox();
            this.lblPeriod = new System.Windows.Forms.Label();
            this.tbxNumPoints = new System.Windows.Forms.TextBox();
            this.lblNumPoints = new System.Windows.Forms.Label();
            this.chkGateEnable = new System.Windows.Forms.CheckBox();
            this.tbxGateStart = new System.Windows.Forms.TextBox();
            this.lblGateStart = new System.Windows.Forms.Label();
            this.tbxGateEnd = new System.Windows.Forms.TextBox();
            this.lblGateEnd = new System.Windows.Forms.Label();
            this.tbxFenceStart = new System.Windows.Forms.TextBox();
            this.lblFenceStart = new System.Windows.Forms.Label();
            this.tbxFenceEnd = new System.Windows.Forms.TextBox();
            this.lblFenceEnd = new System.Windows.Forms.Label();
            this.tbxAvgCount = new System.Windows.Forms.TextBox();
            this.lblAvgCount = new System.Windows.Forms.Label();
            this.cmbAvgType = new System.Windows.Forms.ComboBox();
            this.lblAvgType = new System.Windows.Forms.Label();
            this.cmbAutoAvg = new System.Windows.Forms.ComboBox();
            this.lblAutoAvg = new System.Windows.Forms.Label();
            this.cmbAutoAvgRes = new System.Windows.Forms.ComboBox();
            this.lblAutoAvgRes = new System.Windows.Forms.Label();
            this.cmbAutoAvgSrc = new System.Windows.Forms.ComboBox();
            this.lblAutoAvgSrc = new System.Windows.Forms.Label();
            this.cmbRange = new System.Windows.Forms.ComboBox();
            this.lblRange = new System.Windows.Forms.Label();
            this.gbxSetup.SuspendLayout();
            this.SuspendLayout();
            this.gbxSetup.Controls.Add(this.btnApplyChanges);
            this.gbxSetup.Controls.Add(this.lblFrequency);
            this.gbxSetup.Controls.Add(this.tbxFrequency);
            this.gbxSetup.Controls.Add(this.lblOffset);
            this.gbxSetup.Controls.Add(this.tbxOffset);
            this.gbxSetup.Controls.Add(this.lblAperture);
            this.gbxSetup.Controls.Add(this.tbxAperture);
            this.gbxSetup.Controls.Add(this.lblDutyCycle);
            this.gbxSetup.Controls.Add(this.tbxDutyCycle);
            this.gbxSetup.Controls.Add(this.lblUnits);
            this.gbxSetup.Controls.Add(this.cmbUnits);
            this.gbxSetup.Controls.Add(this.chkRelative);
            this.gbxSetup.Controls.Add(this.lblNumSlots);
            this.gbxSetup.Controls.Add(this.tbxNumSlots);
            this.gbxSetup.Controls.Add(this.lblSlotWidth);
            this.gbxSetup.Controls.Add(this.tbxSlotWidth);
            this.gbxSetup.Controls.Add(this.lblExclStart);
            this.gbxSetup.Controls.Add(this.tbxExclStart);
            this.gbxSetup.Controls.Add(this.lblExclEnd);
            this.gbxSetup.Controls.Add(this.tbxExclEnd);
            this.gbxSetup.Controls.Add(this.lblPeriod);
            this.gbxSetup.Controls.Add(this.tbxPeriod);
            this.gbxSetup.Controls.Add(this.lblNumPoints);
            this.gbxSetup.Controls.Add(this.tbxNumPoints);
            this.gbxSetup.Controls.Add(this.chkGateEnable);
            this.gbxSetup.Controls.Add(this.lblGateStart);
            this.gbxSetup.Controls.Add(this.tbxGateStart);
            this.gbxSetup.Controls.Add(this.lblGateEnd);
            this.gbxSetup.Controls.Add(this.tbxGateEnd);
            this.gbxSetup.Controls.Add(this.lblFenceStart);
            this.gbxSetup.Controls.Add(this.tbxFenceStart);
            this.gbxSetup.Controls.Add(this.lblFenceEnd);
            this.gbxSetup.Controls.Add(this.tbxFenceEnd);
            this.gbxSetup.Controls.Add(this.lblAvgCount);
            this.gbxSetup.Controls.Add(this.tbxAvgCount);
            this.gbxSetup.Controls.Add(this.lblAvgType);
            this.gbxSetup.Controls.Add(this.cmbAvgType);
            this.gbxSetup.Controls.Add(this.lblAutoAvg);
            this.gbxSetup.Controls.Add(this.cmbAutoAvg);
            this.gbxSetup.Controls.Add(this.lblAutoAvgRes);
            this.gbxSetup.Controls.Add(this.cmbAutoAvgRes);
            this.gbxSetup.Controls.Add(this.lblAutoAvgSrc);
            this.gbxSetup.Controls.Add(this.cmbAutoAvgSrc);
            this.gbxSetup.Controls.Add(this.lblRange);
            this.gbxSetup.Controls.Add(this.cmbRange);
            resources.ApplyResources(this.gbxSetup, "gbxSetup");
            this.gbxSetup.Name = "gbxSetup";
            this.gbxSetup.TabStop = false;
            appearance1.BackColor = System.Drawing.Color.SeaGreen;
            appearance1.BackColorDisabled = System.Drawing.Color.DarkSeaGreen;
            this.btnApplyChanges.Appearance = appearance1;
            this.btnApplyChanges.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            resources.ApplyResources(this.btnApplyChanges, "btnApplyChanges");
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.btnApplyChanges.Enabled = false;
            this.btnApplyChanges.Click += new System.EventHandler(this.btnApplyChanges_Click);
            resources.ApplyResources(this.lblFrequency, "lblFrequency");
            this.lblFrequency.Name = "lblFrequency";
            resources.ApplyResources(this.tbxFrequency, "tbxFrequency");
            this.tbxFrequency.Name = "tbxFrequency";
            this.tbxFrequency.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblOffset, "lblOffset");
            this.lblOffset.Name = "lblOffset";
            resources.ApplyResources(this.tbxOffset, "tbxOffset");
            this.tbxOffset.Name = "tbxOffset";
            this.tbxOffset.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAperture, "lblAperture");
            this.lblAperture.Name = "lblAperture";
            resources.ApplyResources(this.tbxAperture, "tbxAperture");
            this.tbxAperture.Name = "tbxAperture";
            this.tbxAperture.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblDutyCycle, "lblDutyCycle");
            this.lblDutyCycle.Name = "lblDutyCycle";
            resources.ApplyResources(this.tbxDutyCycle, "tbxDutyCycle");
            this.tbxDutyCycle.Name = "tbxDutyCycle";
            this.tbxDutyCycle.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblUnits, "lblUnits");
            this.lblUnits.Name = "lblUnits";
            this.cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbUnits, "cmbUnits");
            this.cmbUnits.Items.AddRange(new object[] {
            resources.GetString("cmbUnits.Items"),
            resources.GetString("cmbUnits.Items1"),
            resources.GetString("cmbUnits.Items2"),
            resources.GetString("cmbUnits.Items3")});
            this.cmbUnits.Name = "cmbUnits";
            this.cmbUnits.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.chkRelative, "chkRelative");
            this.chkRelative.Name = "chkRelative";
            this.chkRelative.CheckedChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblNumSlots, "lblNumSlots");
            this.lblNumSlots.Name = "lblNumSlots";
            resources.ApplyResources(this.tbxNumSlots, "tbxNumSlots");
            this.tbxNumSlots.Name = "tbxNumSlots";
            this.tbxNumSlots.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblSlotWidth, "lblSlotWidth");
            this.lblSlotWidth.Name = "lblSlotWidth";
            resources.ApplyResources(this.tbxSlotWidth, "tbxSlotWidth");
            this.tbxSlotWidth.Name = "tbxSlotWidth";
            this.tbxSlotWidth.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblExclStart, "lblExclStart");
            this.lblExclStart.Name = "lblExclStart";
            resources.ApplyResources(this.tbxExclStart, "tbxExclStart");
            this.tbxExclStart.Name = "tbxExclStart";
            this.tbxExclStart.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblExclEnd, "lblExclEnd");
            this.lblExclEnd.Name = "lblExclEnd";
            resources.ApplyResources(this.tbxExclEnd, "tbxExclEnd");
            this.tbxExclEnd.Name = "tbxExclEnd";
            this.tbxExclEnd.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblPeriod, "lblPeriod");
            this.lblPeriod.Name = "lblPeriod";
            resources.ApplyResources(this.tbxPeriod, "tbxPeriod");
            this.tbxPeriod.Name = "tbxPeriod";
            this.tbxPeriod.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblNumPoints, "lblNumPoints");
            this.lblNumPoints.Name = "lblNumPoints";
            resources.ApplyResources(this.tbxNumPoints, "tbxNumPoints");
            this.tbxNumPoints.Name = "tbxNumPoints";
            this.tbxNumPoints.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.chkGateEnable, "chkGateEnable");
            this.chkGateEnable.Name = "chkGateEnable";
            this.chkGateEnable.CheckedChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblGateStart, "lblGateStart");
            this.lblGateStart.Name = "lblGateStart";
            resources.ApplyResources(this.tbxGateStart, "tbxGateStart");
            this.tbxGateStart.Name = "tbxGateStart";
            this.tbxGateStart.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblGateEnd, "lblGateEnd");
            this.lblGateEnd.Name = "lblGateEnd";
            resources.ApplyResources(this.tbxGateEnd, "tbxGateEnd");
            this.tbxGateEnd.Name = "tbxGateEnd";
            this.tbxGateEnd.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblFenceStart, "lblFenceStart");
            this.lblFenceStart.Name = "lblFenceStart";
            resources.ApplyResources(this.tbxFenceStart, "tbxFenceStart");
            this.tbxFenceStart.Name = "tbxFenceStart";
            this.tbxFenceStart.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblFenceEnd, "lblFenceEnd");
            this.lblFenceEnd.Name = "lblFenceEnd";
            resources.ApplyResources(this.tbxFenceEnd, "tbxFenceEnd");
            this.tbxFenceEnd.Name = "tbxFenceEnd";
            this.tbxFenceEnd.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAvgCount, "lblAvgCount");
            this.lblAvgCount.Name = "lblAvgCount";
            resources.ApplyResources(this.tbxAvgCount, "tbxAvgCount");
            this.tbxAvgCount.Name = "tbxAvgCount";
            this.tbxAvgCount.TextChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAvgType, "lblAvgType");
            this.lblAvgType.Name = "lblAvgType";
            this.cmbAvgType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAvgType, "cmbAvgType");
            this.cmbAvgType.Items.AddRange(new object[] {
            resources.GetString("cmbAvgType.Items"),
            resources.GetString("cmbAvgType.Items1")});
            this.cmbAvgType.Name = "cmbAvgType";
            this.cmbAvgType.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAutoAvg, "lblAutoAvg");
            this.lblAutoAvg.Name = "lblAutoAvg";
            this.cmbAutoAvg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAutoAvg, "cmbAutoAvg");
            this.cmbAutoAvg.Items.AddRange(new object[] {
            resources.GetString("cmbAutoAvg.Items"),
            resources.GetString("cmbAutoAvg.Items1"),
            resources.GetString("cmbAutoAvg.Items2")});
            this.cmbAutoAvg.Name = "cmbAutoAvg";
            this.cmbAutoAvg.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAutoAvgRes, "lblAutoAvgRes");
            this.lblAutoAvgRes.Name = "lblAutoAvgRes";
            this.cmbAutoAvgRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAutoAvgRes, "cmbAutoAvgRes");
            this.cmbAutoAvgRes.Items.AddRange(new object[] {
            resources.GetString("cmbAutoAvgRes.Items"),
            resources.GetString("cmbAutoAvgRes.Items1"),
            resources.GetString("cmbAutoAvgRes.Items2"),
            resources.GetString("cmbAutoAvgRes.Items3"),
            resources.GetString("cmbAutoAvgRes.Items4")});
            this.cmbAutoAvgRes.Name = "cmbAutoAvgRes";
            this.cmbAutoAvgRes.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblAutoAvgSrc, "lblAutoAvgSrc");
            this.lblAutoAvgSrc.Name = "lblAutoAvgSrc";
            this.cmbAutoAvgSrc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAutoAvgSrc, "cmbAutoAvgSrc");
            this.cmbAutoAvgSrc.Items.AddRange(new object[] {
            resources.GetString("cmbAutoAvgSrc.Items"),
            resources.GetString("cmbAutoAvgSrc.Items1")});
            this.cmbAutoAvgSrc.Name = "cmbAutoAvgSrc";
            this.cmbAutoAvgSrc.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this.lblRange, "lblRange");
            this.lblRange.Name = "lblRange";
            this.cmbRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbRange, "cmbRange");
            this.cmbRange.Items.AddRange(new object[] {
            resources.GetString("cmbRange.Items"),
            resources.GetString("cmbRange.Items1"),
            resources.GetString("cmbRange.Items2")});
            this.cmbRange.Name = "cmbRange";
            this.cmbRange.SelectedIndexChanged += new System.EventHandler(this.Field_Changed);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.gbxSetup);
            this.Name = "SetupMenuControl";
            this.gbxSetup.ResumeLayout(false);
            this.gbxSetup.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
