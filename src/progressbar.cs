/*
 * Shows a label over a marquee bar, which runs with no progress value; with ControlBox off, the
 * window offers no close button of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter
{
    /// <summary>
    /// The wait window that MainForm.UpdateMainForm("WAIT") shows with ShowDialog while a sensor
    /// is busy, and "DONE" hides.
    /// </summary>
    public class progressbar : ModalDialog
    {
        private Label lblWait;
        private ProgressBar progressBar1;

        public progressbar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblWait = new Label();
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblWait
            // 
            this.lblWait.Location = new Point(12, 12);
            this.lblWait.Size = new Size(260, 20);
            this.lblWait.Name = "lblWait";
            this.lblWait.Text = "Please wait...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 40);
            this.progressBar1.Size = new Size(260, 20);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // progressbar
            // 
            this.BackColor = Color.Gainsboro;
            this.ClientSize = new Size(284, 72);
            this.ControlBox = false;
            this.Controls.Add(this.lblWait);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "progressbar";
            this.ShowInTaskbar = false;
            this.Text = MainForm.COMPANY_CAPTION;
            this.ResumeLayout(false);
        }
    }
}
