/*
 * Provides the trigger settings panel: it collects trigger source, arm type, edge, level, delay
 * and noise from the user and sends them to the selected sensor as queued commands.
 * UpdateSensorID, UpdateTimeout and UpdateSensorName should be called first, because they set the
 * sensor ID, the timeout, the sensor's code values and the limits that btnTrigger_Click checks
 * against. That click handler compares the user's entries with the last applied values in
 * MainForm.ActiveSensorSettings. It rejects out-of-range input and then enqueues only the
 * parameters that differ, using a standby arm before the changes and the chosen arm after them.
 * The change handlers re-enable the button whenever an entry is edited.
 */
namespace FalconPowerMeter
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Text;
    using System.ComponentModel;

    public class TriggerMenuControl : UserControl
    {
        /// <summary>
        /// Holds the name passed to UpdateSensorName. The code values and limits below are filled
        /// only when this name matches one of the cases in that switch.
        /// </summary>
        public string sensorType;

        //trigger source vars
        public int CONTINUOUS_TRG;
        /// <summary>
        /// These source codes are compared with cmbSource's selected index, so they must match the
        /// order of the items in that combo box.
        /// </summary>
        public int INTERNAL_TRG;
        public int EXTERNAL_TRG;

        //trigger arm vars
        public int ARM_AUTO;
        /// <summary>
        /// Arm codes are compared with cmbArmType's selected index. The value 3 that is sent
        /// directly as the standby arm equals ARM_STANDBY for the sensors handled in
        /// UpdateSensorName.
        /// </summary>
        public int ARM_SINGLE;
        public int ARM_MULTI;
        public int ARM_STANDBY;

        //trigger limit vars
        double dTrgLvlMax;
        /// <summary>
        /// The level limits are stored without the offset. btnTrigger_Click adds
        /// ActiveSensorSettings.offset to both of them before comparing.
        /// </summary>
        double dTrgLvlMin;
        double dTrgDlyMax;
        double dTrgDlyMin;
        /// <summary>
        /// Divisor used when checking samples per bucket for an external trigger, with the period
        /// first scaled by 1000.
        /// </summary>
        double dSampleTimeExternal;
        /// <summary>
        /// Held in seconds and multiplied by 1000 before it is compared with the trigger delay.
        /// </summary>
        int TimeOut = 10; //Default timeout of 10s

        /// <summary>
        /// A single command object whose code and all three parameters are overwritten before each
        /// enqueue.
        /// </summary>
        private MainForm.cmdParam issueCmd = new MainForm.cmdParam();

        /// <summary>
        /// Target ID passed to every Qcontroller.EnqueueToSensor call in this control.
        /// </summary>
        int currentSensorID;

        public TriggerMenuControl()
        {
            InitializeComponent();
        }

        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        public void UpdateTimeout(int to)
        {
            this.TimeOut = to;
        }

        /// <summary>
        /// For a name outside the switch, the codes and limits keep their previous values, which
        /// start as zero.
        /// </summary>
        public void UpdateSensorName(string sensor)
        {
            sensorType = sensor;
            switch (sensorType)
            {
                case "MA24108A":
                case "MA24118A":
                    CONTINUOUS_TRG = 0;
                    INTERNAL_TRG = 1;
                    EXTERNAL_TRG = 2;
                    ARM_AUTO = 0;
                    ARM_SINGLE = 1;
                    ARM_MULTI = 2;
                    ARM_STANDBY = 3;
                    dTrgLvlMax = 20.0;
                    dTrgLvlMin = -20.0;
                    dTrgDlyMax = 10000;
                    dTrgDlyMin = -5;
                    dSampleTimeExternal = 7.3347;
                    break;
            }
        }

        /// <summary>
        /// Gets or sets the edge combo box's selected index; that index is sent directly as the
        /// edge command parameter.
        /// </summary>
        public int TrigEdge
        {
            get { return cmbEdge.SelectedIndex; }
            set { cmbEdge.SelectedIndex = value; }
        }

        /// <summary>
        /// Write-only property: enabling the button also marks the shared settings as standby. As a
        /// result, the standby check in btnTrigger_Click treats the sensor as disarmed.
        /// </summary>
        public bool Arm
        {
            set
            {
                btnTrigger.Enabled = value;
                MainForm.ActiveSensorSettings.armtyp = ARM_STANDBY;
            }
        }
        public int TrigArmType
        {
            get { return cmbArmType.SelectedIndex; }
            set { cmbArmType.SelectedIndex = value; }
        }

        /// <summary>
        /// Parses the text box on each read, so it throws if the text is not a number. The Leave
        /// handler tries to keep the text parseable.
        /// </summary>
        public double TrigLevel
        {
            get { return double.Parse(this.tbxTrigLevel.Text); }
            set { this.tbxTrigLevel.Text = value.ToString(); }
        }

        /// <summary>
        /// Converts between the noise combo box's zero-based index and a one-based value. With the
        /// ten designer items, values run from 1 to 10, so index 0 reads as 1.
        /// </summary>
        public int TrigNoise
        {
            get { return CBoxTriggerNoise.SelectedIndex + 1; }
            set { CBoxTriggerNoise.SelectedIndex = value - 1; }
        }

        public double TrigDelay
        {
            get { return double.Parse(this.tbxTrigDelay.Text); }
            set { this.tbxTrigDelay.Text = value.ToString(); }
        }

        public int TrigSource
        {
            get { return cmbSource.SelectedIndex; }
            set { cmbSource.SelectedIndex = value; }
        }

        /// <summary>
        /// Runs the same parse that TrigLevel uses. On failure it logs the error, shows a message,
        /// refocuses the box and restores the last applied level from ActiveSensorSettings.
        /// </summary>
        private void tbxTrigLevel_Leave(object sender, EventArgs e)
        {
            try
            {
                double.Parse(tbxTrigLevel.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger Level: invalid entry or format");
                tbxTrigLevel.Focus();
                if (!string.IsNullOrEmpty(tbxTrigLevel.Text))
                {
                    tbxTrigLevel.SelectionStart = 0;
                    tbxTrigLevel.SelectionLength = tbxTrigLevel.Text.Length;
                }
                MessageBox.Show("Invalid parameter passed!", "Field error");
                tbxTrigLevel.Text = MainForm.ActiveSensorSettings.trglvl.ToString();
            }
        }

        /// <summary>
        /// Does the same as the level check, but restores the last applied delay.
        /// </summary>
        private void tbxTrigDelay_Leave(object sender, EventArgs e)
        {
            try
            {
                double.Parse(tbxTrigDelay.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger Delay: invalid entry or format");
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                MessageBox.Show("Invalid parameter passed!", "Field error");
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
            }
        }

        //cmbArmType.SelectedIndexChanged
        public void cmbArmType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
        }
        //tbxTrigLevel.TextChanged
        public void tbxTrigLevel_TextChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
        }
        //cmbEdge.SelectedIndexChanged
        public void cmbEdge_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
        }
        //tbxTrigDelay.TextChanged
        public void tbxTrigDelay_TextChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
        }
        //CBoxTriggerNoise.SelectedIndexChanged
        public void CBoxTriggerNoise_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
        }

        /// <summary>
        /// The validation steps run in order, and any failure returns before a command is queued.
        /// The value-rejecting steps restore the last applied value and refocus the field. Because
        /// the button is disabled first, it stays disabled until a later edit changes the text or
        /// selection and raises the handler that re-enables it.
        /// </summary>
        private void btnTrigger_Click(object sender, EventArgs e)
        {
            int arm = MainForm.ActiveSensorSettings.armtyp;
            // Blocks a click that would change nothing: standby is chosen, the source is
            // non-continuous and unchanged, and the sensor is already on standby.
            if ((TrigArmType == ARM_STANDBY) && (TrigSource != CONTINUOUS_TRG) && (TrigSource == MainForm.ActiveSensorSettings.trgsrc) && (arm == ARM_STANDBY))
            {
                MessageBox.Show("Sensor on standby, please select an arm type.");
                return;
            }
            btnTrigger.Enabled = false;

            // The range moves with the offset. With offset 3, entries from -17 to 23 pass, and
            // 23.5 is rejected.
            if (double.Parse(tbxTrigLevel.Text) > (dTrgLvlMax + MainForm.ActiveSensorSettings.offset) || double.Parse(tbxTrigLevel.Text) < (dTrgLvlMin + MainForm.ActiveSensorSettings.offset))
            {
                MessageBox.Show("Trigger level beyond acceptable limits!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.tbxTrigLevel.Text = MainForm.ActiveSensorSettings.trglvl.ToString();
                tbxTrigLevel.Focus();
                if (!string.IsNullOrEmpty(tbxTrigLevel.Text))
                {
                    tbxTrigLevel.SelectionStart = 0;
                    tbxTrigLevel.SelectionLength = tbxTrigLevel.Text.Length;
                }
                return;
            }

            // Checks the delay against the limits set in UpdateSensorName. The message text states
            // them as -5 and 10000.
            if (double.Parse(tbxTrigDelay.Text) > dTrgDlyMax || double.Parse(tbxTrigDelay.Text) < dTrgDlyMin)
            {
                MessageBox.Show("Trigger delay should be between -5 ms to 10000 ms!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }

            // In mode 1, a negative delay must be shorter than the slot count times the slot
            // width. With 4 slots of width 2, a delay of -7 passes and -8 is rejected.
            if (TrigSource != CONTINUOUS_TRG && double.Parse(tbxTrigDelay.Text) < 0 && MainForm.ActiveSensorSettings.mode == 1)
            {
                if ((double.Parse(tbxTrigDelay.Text) * -1) >= (MainForm.ActiveSensorSettings.tsltnum * MainForm.ActiveSensorSettings.tsltwdth))
                {
                    MessageBox.Show("Negative trigger delay greater than slot mode collection time!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                    tbxTrigDelay.Focus();
                    if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                    {
                        tbxTrigDelay.SelectionStart = 0;
                        tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                    }
                    return;
                }
            }

            // In mode 2, a negative delay must be shorter than the period.
            if (TrigSource != CONTINUOUS_TRG && double.Parse(tbxTrigDelay.Text) < 0 && MainForm.ActiveSensorSettings.mode == 2)
            {
                if ((double.Parse(tbxTrigDelay.Text) * -1) >= MainForm.ActiveSensorSettings.period)
                {
                    MessageBox.Show("Negative trigger delay greater than scope mode collection period!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                    tbxTrigDelay.Focus();
                    if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                    {
                        tbxTrigDelay.SelectionStart = 0;
                        tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                    }
                    return;
                }
            }

            // With the default timeout of 10, the limit is 10000. A delay of exactly 10000 passes
            // the range check but is rejected here.
            if ((TimeOut * 1000) <= double.Parse(tbxTrigDelay.Text))
            {
                MessageBox.Show("Trigger timeout less than/equal to trigger delay. Trigger will time out. Please increase the trigger timeout.", "Error");
                this.tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }

            // Requires at least one sample per scope point. With period 1, 1000 / 7.3347 gives
            // about 136.3, so a scope of 200 points is rejected. On failure the source selection
            // reverts to the applied one.
            if ((TrigSource == EXTERNAL_TRG) && (MainForm.ActiveSensorSettings.period * 1000 / dSampleTimeExternal < MainForm.ActiveSensorSettings.numScopePoints))
            {
                MessageBox.Show("Less than one sample per bucket", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cmbSource.SelectedIndex = MainForm.ActiveSensorSettings.trgsrc;
                cmbSource.Focus();
                return;
            }

            // The sensor is first set to standby (arm 3). Next, only the edge, level, source,
            // delay and noise values that differ from ActiveSensorSettings are sent. The chosen
            // arm type goes last, so the sensor rearms with the new settings.
            if (TrigSource != CONTINUOUS_TRG)
            {
                issueCmd.cmdCode = MainForm.cmdTriggerArmType;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0.0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                
                if (MainForm.ActiveSensorSettings.trgedg != TrigEdge)
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerEdge;
                    issueCmd.integerParam = TrigEdge;
                    issueCmd.doubleParam = 0.0;
                    issueCmd.stringParam = "";

                    // Only the edge enqueue checks for failure. A result of -1 stops the remaining
                    // commands, and the sensor stays on the standby sent above.
                    if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                        return;
                }
                // The level is compared and sent without the offset, which keeps it in the same
                // form as trglvl and the stored limits.
                if (MainForm.ActiveSensorSettings.trglvl != (TrigLevel - MainForm.ActiveSensorSettings.offset))
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerLevel;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = TrigLevel - MainForm.ActiveSensorSettings.offset;
                    issueCmd.stringParam = "";

                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerSource;
                    issueCmd.integerParam = TrigSource;
                    issueCmd.doubleParam = 0.0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                if (MainForm.ActiveSensorSettings.trgdly != TrigDelay)
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerDelay;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = TrigDelay;
                    issueCmd.stringParam = "";

                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                if (MainForm.ActiveSensorSettings.trgnoise != TrigNoise)
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerNoise;
                    issueCmd.integerParam = TrigNoise;
                    issueCmd.doubleParam = 0.0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                issueCmd.cmdCode = MainForm.cmdTriggerArmType;
                issueCmd.integerParam = TrigArmType;
                issueCmd.doubleParam = 0.0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                
            }
            else
            {
                // For a continuous source, only standby and a changed source are sent. Edge,
                // level, delay and noise are left as they are.
                issueCmd.cmdCode = MainForm.cmdTriggerArmType;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0.0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                {
                    issueCmd.cmdCode = MainForm.cmdTriggerSource;
                    issueCmd.integerParam = TrigSource;
                    issueCmd.doubleParam = 0.0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }
        }

        /// <summary>
        /// Sends standby (arm 3) and re-enables the trigger button so the settings can be applied
        /// again.
        /// </summary>
        private void btnAbortTrigger_Click(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
            issueCmd.cmdCode = MainForm.cmdTriggerArmType;
            issueCmd.integerParam = 3;
            issueCmd.doubleParam = 0.0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }

        private void TriggerMenuControl_Load(object sender, EventArgs e)
        {
            // Selects the first item in each of the arm, edge and source combo boxes.
            cmbArmType.SelectedIndex = 0;
            cmbEdge.SelectedIndex = 0;
            cmbSource.SelectedIndex = 0;
        }

        private void rbtnTrigSrcCont_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Index 0 is the continuous position: it forces arm index 3 and disables every other
        /// trigger input. Any other source re-enables them and resets the arm to index 0. Index 2,
        /// external, turns off the level and noise fields. Setting cmbArmType.SelectedIndex raises
        /// its own change handler as well.
        /// </summary>
        private void cmbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnTrigger.Enabled = true;
            if (cmbSource.SelectedIndex != 0)
            {
                cmbEdge.Enabled = true;
                cmbArmType.Enabled = true;
                tbxTrigDelay.Enabled = true;
                cmbArmType.SelectedIndex = 0;
                if (cmbSource.SelectedIndex == 2)
                {
                    tbxTrigLevel.Enabled = false;
                    CBoxTriggerNoise.Enabled = false;
                }
                else
                {
                    tbxTrigLevel.Enabled = true;
                    CBoxTriggerNoise.Enabled = true;
                }
            }
            else
            {
                cmbArmType.SelectedIndex = 3;
                cmbEdge.Enabled = false;
                cmbArmType.Enabled = false;
                tbxTrigDelay.Enabled = false;
                tbxTrigLevel.Enabled = false;
                CBoxTriggerNoise.Enabled = false;
            }
        }

        private void lblSource_Click(object sender, EventArgs e)
        {
        }

        private void TriggerMenuControl_Load_1(object sender, EventArgs e)
        {
        }


        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxTrigger;
        private System.Windows.Forms.ComboBox CBoxTriggerNoise;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbxTrigDelay;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.ComboBox cmbEdge;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox tbxTrigLevel;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.ComboBox cmbArmType;
        private System.Windows.Forms.Label lblArmType;
        private System.Windows.Forms.ComboBox cmbSource;
        private System.Windows.Forms.Label lblSource;
        private Infragistics.Win.Misc.UltraButton btnTrigger;

        /// <summary>
        /// Disposes the designer component container when it exists, then lets the base class
        /// dispose.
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
        /// Builds the group box and its controls, loading text and layout from resources. It wires
        /// each change and Leave handler shown above. The item counts set the valid indexes: ten
        /// noise levels, two edges, four arm types and three sources. The control's Load event is
        /// attached to TriggerMenuControl_Load_1.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerMenuControl));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.gbxTrigger = new System.Windows.Forms.GroupBox();
            this.btnTrigger = new Infragistics.Win.Misc.UltraButton();
            this.CBoxTriggerNoise = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbxTrigDelay = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.cmbEdge = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tbxTrigLevel = new System.Windows.Forms.TextBox();
            this.lblLevel = new System.Windows.Forms.Label();
            this.cmbArmType = new System.Windows.Forms.ComboBox();
            this.lblArmType = new System.Windows.Forms.Label();
            this.cmbSource = new System.Windows.Forms.ComboBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.gbxTrigger.SuspendLayout();
            this.SuspendLayout();
            this.gbxTrigger.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gbxTrigger.Controls.Add(this.btnTrigger);
            this.gbxTrigger.Controls.Add(this.CBoxTriggerNoise);
            this.gbxTrigger.Controls.Add(this.label25);
            this.gbxTrigger.Controls.Add(this.tbxTrigDelay);
            this.gbxTrigger.Controls.Add(this.label26);
            this.gbxTrigger.Controls.Add(this.cmbEdge);
            this.gbxTrigger.Controls.Add(this.label27);
            this.gbxTrigger.Controls.Add(this.tbxTrigLevel);
            this.gbxTrigger.Controls.Add(this.lblLevel);
            this.gbxTrigger.Controls.Add(this.cmbArmType);
            this.gbxTrigger.Controls.Add(this.lblArmType);
            this.gbxTrigger.Controls.Add(this.cmbSource);
            this.gbxTrigger.Controls.Add(this.lblSource);
            resources.ApplyResources(this.gbxTrigger, "gbxTrigger");
            this.gbxTrigger.Name = "gbxTrigger";
            this.gbxTrigger.TabStop = false;
            appearance1.BackColor = System.Drawing.Color.SeaGreen;
            appearance1.BackColor2 = System.Drawing.Color.MediumSeaGreen;
            appearance1.BackColorDisabled = System.Drawing.Color.DarkSeaGreen;
            appearance1.BackColorDisabled2 = System.Drawing.Color.DarkSeaGreen;
            appearance1.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.BorderColor = System.Drawing.Color.LightGreen;
            appearance1.BorderColor2 = System.Drawing.Color.LightGreen;
            appearance1.BorderColor3DBase = System.Drawing.Color.ForestGreen;
            this.btnTrigger.Appearance = appearance1;
            this.btnTrigger.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            resources.ApplyResources(this.btnTrigger, "btnTrigger");
            this.btnTrigger.Name = "btnTrigger";
            appearance3.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance3.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance3.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance3.BorderColor2 = System.Drawing.Color.Green;
            appearance3.BorderColor3DBase = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTrigger.PressedAppearance = appearance3;
            this.btnTrigger.ShowFocusRect = false;
            this.btnTrigger.ShowOutline = false;
            this.btnTrigger.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnTrigger.Click += new System.EventHandler(this.btnTrigger_Click);
            this.CBoxTriggerNoise.BackColor = System.Drawing.Color.White;
            this.CBoxTriggerNoise.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.CBoxTriggerNoise, "CBoxTriggerNoise");
            this.CBoxTriggerNoise.FormattingEnabled = true;
            this.CBoxTriggerNoise.Items.AddRange(new object[] {
            resources.GetString("CBoxTriggerNoise.Items"),
            resources.GetString("CBoxTriggerNoise.Items1"),
            resources.GetString("CBoxTriggerNoise.Items2"),
            resources.GetString("CBoxTriggerNoise.Items3"),
            resources.GetString("CBoxTriggerNoise.Items4"),
            resources.GetString("CBoxTriggerNoise.Items5"),
            resources.GetString("CBoxTriggerNoise.Items6"),
            resources.GetString("CBoxTriggerNoise.Items7"),
            resources.GetString("CBoxTriggerNoise.Items8"),
            resources.GetString("CBoxTriggerNoise.Items9")});
            this.CBoxTriggerNoise.Name = "CBoxTriggerNoise";
            this.CBoxTriggerNoise.SelectedIndexChanged += new System.EventHandler(this.CBoxTriggerNoise_SelectedIndexChanged);
            resources.ApplyResources(this.label25, "label25");
            this.label25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label25.Name = "label25";
            resources.ApplyResources(this.tbxTrigDelay, "tbxTrigDelay");
            this.tbxTrigDelay.Name = "tbxTrigDelay";
            this.tbxTrigDelay.TextChanged += new System.EventHandler(this.tbxTrigDelay_TextChanged);
            this.tbxTrigDelay.Leave += new System.EventHandler(this.tbxTrigDelay_Leave);
            resources.ApplyResources(this.label26, "label26");
            this.label26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label26.Name = "label26";
            this.cmbEdge.BackColor = System.Drawing.Color.White;
            this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbEdge, "cmbEdge");
            this.cmbEdge.FormattingEnabled = true;
            this.cmbEdge.Items.AddRange(new object[] {
            resources.GetString("cmbEdge.Items"),
            resources.GetString("cmbEdge.Items1")});
            this.cmbEdge.Name = "cmbEdge";
            this.cmbEdge.SelectedIndexChanged += new System.EventHandler(this.cmbEdge_SelectedIndexChanged);
            resources.ApplyResources(this.label27, "label27");
            this.label27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label27.Name = "label27";
            resources.ApplyResources(this.tbxTrigLevel, "tbxTrigLevel");
            this.tbxTrigLevel.Name = "tbxTrigLevel";
            this.tbxTrigLevel.TextChanged += new System.EventHandler(this.tbxTrigLevel_TextChanged);
            this.tbxTrigLevel.Leave += new System.EventHandler(this.tbxTrigLevel_Leave);
            resources.ApplyResources(this.lblLevel, "lblLevel");
            this.lblLevel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLevel.Name = "lblLevel";
            this.cmbArmType.BackColor = System.Drawing.Color.White;
            this.cmbArmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbArmType, "cmbArmType");
            this.cmbArmType.FormattingEnabled = true;
            this.cmbArmType.Items.AddRange(new object[] {
            resources.GetString("cmbArmType.Items"),
            resources.GetString("cmbArmType.Items1"),
            resources.GetString("cmbArmType.Items2"),
            resources.GetString("cmbArmType.Items3")});
            this.cmbArmType.Name = "cmbArmType";
            this.cmbArmType.SelectedIndexChanged += new System.EventHandler(this.cmbArmType_SelectedIndexChanged);
            resources.ApplyResources(this.lblArmType, "lblArmType");
            this.lblArmType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblArmType.Name = "lblArmType";
            this.cmbSource.BackColor = System.Drawing.Color.White;
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSource, "cmbSource");
            this.cmbSource.FormattingEnabled = true;
            this.cmbSource.Items.AddRange(new object[] {
            resources.GetString("cmbSource.Items"),
            resources.GetString("cmbSource.Items1"),
            resources.GetString("cmbSource.Items2")});
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.SelectedIndexChanged += new System.EventHandler(this.cmbSource_SelectedIndexChanged);
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSource.Name = "lblSource";
            this.lblSource.Click += new System.EventHandler(this.lblSource_Click);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.gbxTrigger);
            this.Name = "TriggerMenuControl";
            this.Load += new System.EventHandler(this.TriggerMenuControl_Load_1);
            this.gbxTrigger.ResumeLayout(false);
            this.gbxTrigger.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
