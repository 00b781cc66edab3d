/*
 * Fixed dialog centred on its parent that shows MainForm's caption and revision; OK or Enter
 * closes it with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter
{
    /// <summary>
    /// Help > About: the program's name and revision.
    /// </summary>
    public class AboutForm : Form
    {
        private Label lblName;
        private Button btnOK;

        public AboutForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new Point(12, 12);
            this.lblName.Size = new Size(260, 40);
            this.lblName.Name = "lblName";
            this.lblName.Text = MainForm.COMPANY_CAPTION + "\nRevision" + MainForm.CURRENT_REVISION;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(197, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.btnOK;
            this.BackColor = Color.Gainsboro;
            this.ClientSize = new Size(284, 95);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About " + MainForm.COMPANY_CAPTION;
            this.ResumeLayout(false);
        }
    }
}
