/*
 * Lets the user start and stop data logging on the current sensor. The owner sets the sensor
 * through UpdateSensorID. Apply checks the interval, fills the shared dataLogParam and opens a
 * save dialog. The start command is enqueued through Qcontroller only when a file name is
 * accepted, in saveFileDialog1_FileOk. Stop reuses the same parameter object with its numeric
 * fields zeroed, and re-enables the setup controls that an accepted start disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter
{
    public class DatalogDialog : ModalDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxIntervalSetup;
        private System.Windows.Forms.TextBox tbxLogInterval;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkbxFullSpeedLogging;
        private Infragistics.Win.Misc.UltraButton btnApply;
        private Infragistics.Win.Misc.UltraButton btnStop;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
         /// <summary>
         /// -1 means no sensor has been assigned yet, and Apply refuses to start while it holds.
         /// </summary>
         private int currentSensorID = -1;
        /// <summary>
        /// Time at which Apply was pressed, used only to build the suggested file name.
        /// </summary>
        DateTime d1;
        /// <summary>
        /// One command object is shared by Apply, the file-accept handler and Stop, so values set
        /// in Apply are still present when FileOk enqueues it.
        /// </summary>
        MainForm.cmdParam dataLogParam = new MainForm.cmdParam();

        public DatalogDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		 private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatalogDialog));
            this.gbxIntervalSetup = new System.Windows.Forms.GroupBox();
            this.tbxLogInterval = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkbxFullSpeedLogging = new System.Windows.Forms.CheckBox();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.btnStop = new Infragistics.Win.Misc.UltraButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gbxIntervalSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxIntervalSetup
            // 
            this.gbxIntervalSetup.BackColor = System.Drawing.Color.Gainsboro;
            this.gbxIntervalSetup.Controls.Add(this.tbxLogInterval);
            this.gbxIntervalSetup.Controls.Add(this.label1);
            this.gbxIntervalSetup.Controls.Add(this.chkbxFullSpeedLogging);
            this.gbxIntervalSetup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxIntervalSetup, "gbxIntervalSetup");
            this.gbxIntervalSetup.Name = "gbxIntervalSetup";
            this.gbxIntervalSetup.TabStop = false;
            // 
            // tbxLogInterval
            // 
            resources.ApplyResources(this.tbxLogInterval, "tbxLogInterval");
            this.tbxLogInterval.Name = "tbxLogInterval";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkbxFullSpeedLogging
            // 
            resources.ApplyResources(this.chkbxFullSpeedLogging, "chkbxFullSpeedLogging");
            this.chkbxFullSpeedLogging.Checked = true;
            this.chkbxFullSpeedLogging.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxFullSpeedLogging.Name = "chkbxFullSpeedLogging";
            this.chkbxFullSpeedLogging.UseVisualStyleBackColor = true;
            this.chkbxFullSpeedLogging.CheckedChanged += new System.EventHandler(this.chkbxFullSpeedLogging_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.ShowFocusRect = false;
            this.btnApply.ShowOutline = false;
            this.btnApply.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnStop
            // 
            this.btnStop.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.ShowFocusRect = false;
            this.btnStop.ShowOutline = false;
            this.btnStop.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // DatalogDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.gbxIntervalSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogDialog";
            this.ShowIcon = false;
            this.gbxIntervalSetup.ResumeLayout(false);
            this.gbxIntervalSetup.PerformLayout();
            this.ResumeLayout(false);

		}

        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        private void chkbxFullSpeedLogging_CheckedChanged(object sender, EventArgs e)
        {
            // Full-speed logging ignores the interval, so the text box can only be edited while it
            // is off.
            if (chkbxFullSpeedLogging.Checked)
            {
                tbxLogInterval.Enabled = false;
            }
            else
            {
                tbxLogInterval.Enabled = true;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (currentSensorID == -1)
            {
                MessageBox.Show("No sensor connected! Data logging cannot start.");
                this.Hide();
                return;
            }

            d1 = DateTime.Now;

            try
            {
                try
                {
                    // Full speed is encoded as an interval of 0. Otherwise a non-number or a value
                    // outside the Int16 range throws, and the catch below reports it.
                    if (chkbxFullSpeedLogging.Checked)
                    {
                        dataLogParam.integerParam = 0; 
                    }
                    else
                    {
                        dataLogParam.integerParam = Int16.Parse(tbxLogInterval.Text);
                    }
                }
                catch
                {
                    MessageBox.Show("Enter an integer between 1 to 300 secs");
                    return;
                }
                // The 1..300 range applies only to a typed interval; the 0 used for full speed
                // passes because the box is checked.
                if ((dataLogParam.integerParam <= 0) || (dataLogParam.integerParam > 300))
                {
                    if (!chkbxFullSpeedLogging.Checked)
                    {
                        MessageBox.Show("Enter an integer between 1 to 300 secs");
                        return;
                    }
                }

                dataLogParam.cmdCode = (System.UInt32)(MainForm.cmd.StartDataLogging);
                // Stop sends the same command code with 0 here, so this value is what marks a
                // start request.
                dataLogParam.doubleParam = 1;
                if (chkbxFullSpeedLogging.Checked)
                {
                    dataLogParam.integerParam = 0;
                }
                else
                {
                    dataLogParam.integerParam = Int16.Parse(tbxLogInterval.Text);
                    
                }

                // The hour is not padded but minute and second get two digits, so a time of
                // 9:05:07 ends the name with _90507.csv.
                saveFileDialog1.FileName = "Test_" + d1.Year + "_" + d1.Month + "_" + d1.Day + "_" + d1.Hour + d1.Minute.ToString("#00") + d1.Second.ToString("#00") + ".csv";
                saveFileDialog1.InitialDirectory = "C:\\My Documents\\";
                saveFileDialog1.RestoreDirectory = true;            
                saveFileDialog1.Filter = "Comma separated values(*.csv)|*.csv";
                // The result is ignored. If the user cancels, FileOk never fires, nothing is
                // enqueued, and the dialog still hides.
                saveFileDialog1.ShowDialog();

                this.Hide();
            }
            catch (Exception)
            {
                LogForm.LogStatement("Data Logging Failed");
            }

        }

        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            // This handler runs only after the user accepts a file name, which makes it the point
            // where logging actually starts.
            dataLogParam.stringParam = saveFileDialog1.FileName;
            Qcontroller.EnqueueToSensor(currentSensorID, dataLogParam);
            LogForm.LogStatement("Data Logging started");

            // These stay locked until Stop re-enables them.
            gbxIntervalSetup.Enabled = false;
            btnApply.Enabled = false;
        }


        public void btnStop_Click(object sender, EventArgs e)
        {
           
            this.Hide(); 
            // Stop keeps the start command code and clears integerParam and doubleParam;
            // stringParam still holds the file name from the last start.
            dataLogParam.cmdCode = (System.UInt32)(MainForm.cmd.StartDataLogging);
            dataLogParam.integerParam = 0 ;
            dataLogParam.doubleParam = 0;
            Qcontroller.EnqueueToSensor(currentSensorID, dataLogParam);
            LogForm.LogStatement("Data Logging stopped");
            
            gbxIntervalSetup.Enabled = true;

            btnApply.Enabled = true;
                        
        }

    }
}
