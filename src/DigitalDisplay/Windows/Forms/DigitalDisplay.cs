/*
 * Lays out the power readout as a fill-docked table of three equal columns and four rows: a detail
 * row, a stretching middle row that holds the large value across all columns, and two fixed
 * 22-pixel rows, with a 40-pixel warning strip docked above.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter.DigitalDisplay.Windows.Forms
{
    /// <summary>
    /// The power readout: the large power value in the middle, the sensor's details above and
    /// below it. The sensor thread writes each label through MainForm.UpdateDigitalDisplay.
    /// </summary>
    public class DigitalDisplay : UserControl
    {
        public Label lblMain;
        public Label lblComPort;
        public Label lblLogging;
        public Label lblZero;
        public Label lblAverages;
        public Label lblFrequency;
        public Label lblOffset;
        public Label lblSensorModel;
        public Label lblSerialNumber;
        public Label lblMsgLowRight;
        public Label lblWarnTopCenter;
        private TableLayoutPanel tblDetails;

        public DigitalDisplay()
        {
            InitializeComponent();
        }

        private static Label NewLabel(string name, string text, ContentAlignment align)
        {
            Label lbl = new Label();
            lbl.Name = name;
            lbl.Text = text;
            lbl.TextAlign = align;
            lbl.Dock = DockStyle.Fill;
            lbl.AutoSize = false;
            return lbl;
        }

        /// <summary>
        /// The table is added before the strip, so the strip comes later in the collection, docks
        /// first, and the table fills the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSensorModel = NewLabel("lblSensorModel", "Model", ContentAlignment.MiddleLeft);
            this.lblSerialNumber = NewLabel("lblSerialNumber", "SerialNo", ContentAlignment.MiddleCenter);
            this.lblComPort = NewLabel("lblComPort", "Port Num", ContentAlignment.MiddleRight);
            this.lblWarnTopCenter = NewLabel("lblWarnTopCenter", "", ContentAlignment.TopCenter);
            this.lblMain = NewLabel("lblMain", "No Sensor", ContentAlignment.MiddleCenter);
            this.lblFrequency = NewLabel("lblFrequency", "Cal Freq", ContentAlignment.MiddleLeft);
            this.lblOffset = NewLabel("lblOffset", "Offset", ContentAlignment.MiddleCenter);
            this.lblAverages = NewLabel("lblAverages", "Avgs", ContentAlignment.MiddleRight);
            this.lblZero = NewLabel("lblZero", "Not Zeroed", ContentAlignment.MiddleLeft);
            this.lblLogging = NewLabel("lblLogging", "Log Data: OFF", ContentAlignment.MiddleCenter);
            this.lblMsgLowRight = NewLabel("lblMsgLowRight", "", ContentAlignment.MiddleRight);
            this.tblDetails = new TableLayoutPanel();
            this.tblDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMain
            // 
            this.lblMain.Font = new Font("Microsoft Sans Serif", 36F, FontStyle.Bold);
            this.lblWarnTopCenter.ForeColor = Color.DarkRed;
            this.lblMsgLowRight.ForeColor = Color.DarkBlue;
            // 
            // tblDetails
            // 
            this.tblDetails.Dock = DockStyle.Fill;
            this.tblDetails.ColumnCount = 3;
            this.tblDetails.RowCount = 4;
            for (int i = 0; i < 3; i++)
                this.tblDetails.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            this.tblDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tblDetails.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tblDetails.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tblDetails.Controls.Add(this.lblSensorModel, 0, 0);
            this.tblDetails.Controls.Add(this.lblSerialNumber, 1, 0);
            this.tblDetails.Controls.Add(this.lblComPort, 2, 0);
            this.tblDetails.Controls.Add(this.lblMain, 0, 1);
            this.tblDetails.SetColumnSpan(this.lblMain, 3);
            this.tblDetails.Controls.Add(this.lblFrequency, 0, 2);
            this.tblDetails.Controls.Add(this.lblOffset, 1, 2);
            this.tblDetails.Controls.Add(this.lblAverages, 2, 2);
            this.tblDetails.Controls.Add(this.lblZero, 0, 3);
            this.tblDetails.Controls.Add(this.lblLogging, 1, 3);
            this.tblDetails.Controls.Add(this.lblMsgLowRight, 2, 3);
            // 
            // lblWarnTopCenter, over the readout's top
            // 
            this.lblWarnTopCenter.Dock = DockStyle.Top;
            this.lblWarnTopCenter.Height = 40;
            // 
            // DigitalDisplay
            // 
            this.Controls.Add(this.tblDetails);
            this.Controls.Add(this.lblWarnTopCenter);
            this.Name = "DigitalDisplay";
            this.Size = new Size(400, 180);
            this.tblDetails.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
