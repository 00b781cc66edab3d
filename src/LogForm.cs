/*
 * Collects log lines from anywhere in the program through the static LogStatement, which appends
 * timestamped text to a shared buffer under a lock. A UI timer drains that buffer into Log.txt
 * beside the executable and into the on-screen text box. Dispose writes whatever remains before
 * closing the file. At startup the file is deleted once its creation time is seven or more days
 * old.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FalconPowerMeter
{
	public class LogForm : System.Windows.Forms.Form
	{
		 
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnHide;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TextBox txtBoxLog;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Lock object guarding inputString. Both are static, so LogStatement works without a form
        /// instance.
        /// </summary>
        private static object inputQueue = new object();
        /// <summary>
        /// Starts as null. Concatenation treats null as empty, and the tick handler checks for null
        /// or empty.
        /// </summary>
        private static string inputString;
        public StreamWriter logWriter ;

		public LogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            string path = Path.Combine(Application.StartupPath, "Log.txt");

            DateTime fileDate = File.GetCreationTime(path);
            // Age is measured from creation time, so a file that is still being appended to is
            // removed after seven days all the same.
            if ((DateTime.Now - fileDate).TotalDays >= 7)
            {
                File.Delete(path);
            }

            // AppendText recreates the file if it was just deleted. Each session then starts with
            // a date and time line.
            logWriter = File.AppendText(path);

            logWriter.WriteLine(DateTime.Now.ToShortDateString() + " ," + DateTime.Now.ToShortTimeString());

            

		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Entries the timer has not written yet go to the file before it is closed.
				lock (inputQueue)
				{
					logWriter.Write(inputString);
					inputString = "";
				}
				logWriter.Close();
			}
			base.Dispose( disposing );
		}

		
		
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtBoxLog = new System.Windows.Forms.TextBox();
            this.btnHide = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txtBoxLog);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnHide);
            this.splitContainer1.Panel2.Controls.Add(this.btnClear);
            // 
            // txtBoxLog
            // 
            resources.ApplyResources(this.txtBoxLog, "txtBoxLog");
            this.txtBoxLog.Name = "txtBoxLog";
            // 
            // btnHide
            // 
            this.btnHide.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnHide, "btnHide");
            this.btnHide.Name = "btnHide";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnClear
            // 
            this.btnClear.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnHide;
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "LogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
		}

        
        public static void LogStatement(string incoming)
        {
            lock (inputQueue)
            {

                // Each entry gets the current time as a prefix and ends with CRLF. It stays in
                // memory until the next timer tick.
                inputString = inputString + DateTime.Now.ToString() + ":  " + incoming + "\r\n";

            }
            
        }

        
        
        //**********************************************/ FORM CONTROLS
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
           
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clears only the on-screen text; Log.txt keeps every entry.
            txtBoxLog.Clear();

        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the write so that ticks cannot pile up while the file
            // and text box are updated.
            timer1.Enabled = false;
            lock (inputQueue)
            {

                if (!string.IsNullOrEmpty(inputString))
                {
                    // WriteLine adds one more line break after the buffered entries, which already
                    // end in CRLF.
                    logWriter.WriteLine(inputString);
                    txtBoxLog.AppendText(inputString);
                    inputString = "";
                }

            }
            timer1.Enabled = true;
            
        }
	
	}
}
