/*
 * Sends save or recall commands for one of ten stored slots to the sensor set through
 * UpdateSensorID. The radio buttons only change the Apply button's caption, and Apply picks the
 * command from that caption, so the two must stay in step. Each Apply enqueues a page selection
 * and then the save or load command through Qcontroller, reusing one command object for both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FalconPowerMeter
{
    public class SaveRecallDialog : ModalDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton btnRecall;
        private System.Windows.Forms.RadioButton btnSave;
        private System.Windows.Forms.ComboBox cmbSaveRecall;
        private Infragistics.Win.Misc.UltraButton btnApply;
        MainForm.cmdParam issueCmd = new MainForm.cmdParam();
        EventArgs e = new EventArgs();
        /// <summary>
        /// Holds 0 until UpdateSensorID is called.
        /// </summary>
        int currentSensorID;
        public SaveRecallDialog()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveRecallDialog));
            this.btnRecall = new System.Windows.Forms.RadioButton();
            this.btnSave = new System.Windows.Forms.RadioButton();
            this.cmbSaveRecall = new System.Windows.Forms.ComboBox();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnRecall
            // 
            resources.ApplyResources(this.btnRecall, "btnRecall");
            this.btnRecall.Name = "btnRecall";
            this.btnRecall.UseVisualStyleBackColor = true;
            this.btnRecall.CheckedChanged += new System.EventHandler(this.btnRecall_CheckedChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Checked = true;
            this.btnSave.Name = "btnSave";
            this.btnSave.TabStop = true;
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // cmbSaveRecall
            // 
            this.cmbSaveRecall.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSaveRecall, "cmbSaveRecall");
            this.cmbSaveRecall.FormattingEnabled = true;
            this.cmbSaveRecall.Items.AddRange(new object[] {
            resources.GetString("cmbSaveRecall.Items"),
            resources.GetString("cmbSaveRecall.Items1"),
            resources.GetString("cmbSaveRecall.Items2"),
            resources.GetString("cmbSaveRecall.Items3"),
            resources.GetString("cmbSaveRecall.Items4"),
            resources.GetString("cmbSaveRecall.Items5"),
            resources.GetString("cmbSaveRecall.Items6"),
            resources.GetString("cmbSaveRecall.Items7"),
            resources.GetString("cmbSaveRecall.Items8"),
            resources.GetString("cmbSaveRecall.Items9")});
            this.cmbSaveRecall.Name = "cmbSaveRecall";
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
            // SaveRecallDialog
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnRecall);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cmbSaveRecall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveRecallDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SaveRecallDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }
        
        private void btnApply_Click(object sender, EventArgs e)
        {
            
            this.Hide();
            // The branch follows the caption set in btnRecall_CheckedChanged, not the radio
            // buttons themselves; any caption other than "Save" sends a recall.
            if (btnApply.Text =="Save")
            {
                // Both branches select page 3 before sending the slot command, so the page command
                // is always enqueued first.
                issueCmd.cmdCode = (UInt32)MainForm.cmd.SelectPage;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                issueCmd.cmdCode = (UInt32)MainForm.cmd.SaveRecall;
                // Combo indexes 0..9 become slot numbers 1..10; index 0 gives slot 1.
                issueCmd.integerParam = cmbSaveRecall.SelectedIndex + 1;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
            else
            {
                issueCmd.cmdCode = (UInt32)MainForm.cmd.SelectPage;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                // Same sequence as the save branch, with only the command code changed.
                issueCmd.cmdCode = (UInt32)MainForm.cmd.LoadRecall;
                issueCmd.integerParam = cmbSaveRecall.SelectedIndex + 1;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
  
        }

        private void btnRecall_CheckedChanged(object sender, EventArgs e)
        {
            // Save starts checked, so the caption becomes "Recall" only when this radio is checked
            // and goes back to "Save" when Save is chosen again.
            if (btnRecall.Checked)
            {
                btnApply.Text = "Recall";
                   
            }
            else
            {
                btnApply.Text = "Save";
            }
        }

        private void SaveRecallDialog_Load(object sender, EventArgs e)
        {
            // Makes sure a slot is selected before the first Apply, so SelectedIndex + 1 is never
            // 0 on first use.
            cmbSaveRecall.SelectedIndex = 0;
        }
    }
}
