/*
 * Edits a sensor timeout in seconds: a caller sets SensorTimeOut, shows the dialog, and reads
 * SensorTimeOut back after an OK result, which btnOK_Click gives only for a positive int. Load
 * centres the dialog over MyParentForm when that is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter
{
    /// <summary>
    /// Setup > Set Sensor Timeout: the seconds a triggered sensor may stay silent. OK with a
    /// positive whole number closes with DialogResult.OK; any other entry closes with
    /// DialogResult.Retry, which MainForm answers by showing the dialog again.
    /// </summary>
    public class TimeOut : Form
    {
        public Form MyParentForm;
        private Label lblTimeOut;
        private TextBox tbxTimeOut;
        private Button btnOK;
        private Button btnCancel;

        public TimeOut()
        {
            InitializeComponent();
        }

        public int SensorTimeOut
        {
            // int.Parse throws on text that is not a whole number in int range, so reading this
            // after Cancel or Retry may throw.
            get { return int.Parse(tbxTimeOut.Text); }
            set { tbxTimeOut.Text = value.ToString(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int seconds;
            if (int.TryParse(tbxTimeOut.Text, out seconds) && seconds > 0)
            {
                SensorTimeOut = seconds;
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("Enter a whole number of seconds greater than 0.", "Field error");
                DialogResult = DialogResult.Retry;
            }
        }

        private void TimeOut_Load(object sender, EventArgs e)
        {
            if (MyParentForm != null)
            {
                // A 600-wide parent at Left 100 and a 260-wide dialog give Left 100 + 170 = 270;
                // the Manual StartPosition keeps this location.
                Location = new Point(MyParentForm.Left + (MyParentForm.Width - Width) / 2, MyParentForm.Top + (MyParentForm.Height - Height) / 2);
            }
        }

        private void InitializeComponent()
        {
            this.lblTimeOut = new Label();
            this.tbxTimeOut = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblTimeOut
            // 
            this.lblTimeOut.Location = new Point(12, 15);
            this.lblTimeOut.Size = new Size(140, 20);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Text = "Sensor timeout (s)";
            // 
            // tbxTimeOut
            // 
            this.tbxTimeOut.Location = new Point(160, 12);
            this.tbxTimeOut.Size = new Size(80, 20);
            this.tbxTimeOut.Name = "tbxTimeOut";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(84, 45);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(165, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            // 
            // TimeOut
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.BackColor = Color.Gainsboro;
            this.ClientSize = new Size(252, 80);
            this.Controls.Add(this.lblTimeOut);
            this.Controls.Add(this.tbxTimeOut);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "TimeOut";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Sensor Timeout";
            this.Load += new EventHandler(this.TimeOut_Load);
            this.ResumeLayout(false);
        }
    }
}
