/*
 * Shows a fixed-size modal dialog for choosing a trace log file and its size limit in megabytes.
 * The constructor loads both values from the IOMonitorSettings it is given. The OK handler checks
 * the directory and any existing file, and the dialog stays open whenever a check is refused. On
 * success the chosen path is exposed through LogFile, and only the size is written back to the
 * settings, as bytes. Browse only refills the path box and does not validate it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Reflection;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
	internal class LoggingDialog : System.Windows.Forms.Form
	{
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows.Forms Designer generated code
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private OptionSources optionSources;
        private System.Windows.Forms.Button btnFileBrowse;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown updownMaxFileSize;

        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingDialog));
            this.optionSources = new Agilent.TMFramework.InstrumentIO.Tracing.OptionSources();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnFileBrowse = new System.Windows.Forms.Button();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.updownMaxFileSize = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.optionSources)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownMaxFileSize)).BeginInit();
            this.SuspendLayout();
            // 
            // optionSources
            // 
            this.optionSources.DataSetName = "OptionSources";
            this.optionSources.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnFileBrowse
            // 
            resources.ApplyResources(this.btnFileBrowse, "btnFileBrowse");
            this.btnFileBrowse.Name = "btnFileBrowse";
            this.btnFileBrowse.UseVisualStyleBackColor = true;
            this.btnFileBrowse.Click += new System.EventHandler(this.btnFileBrowse_Click);
            // 
            // txtFilePath
            // 
            resources.ApplyResources(this.txtFilePath, "txtFilePath");
            this.txtFilePath.Name = "txtFilePath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // updownMaxFileSize
            // 
            resources.ApplyResources(this.updownMaxFileSize, "updownMaxFileSize");
            this.updownMaxFileSize.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.updownMaxFileSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownMaxFileSize.Name = "updownMaxFileSize";
            this.updownMaxFileSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // LoggingDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnFileBrowse);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.updownMaxFileSize);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoggingDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.optionSources)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownMaxFileSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		private IOMonitorSettings m_settings = null;
		private string m_logFile = string.Empty;

		internal LoggingDialog( IOMonitorSettings settings )
		{
			InitializeComponent();
			m_settings = settings;
			txtFilePath.Text = m_settings.LogFile;
			// Integer division by 1048576 (bytes per megabyte) truncates. For example, 5,000,000
			// bytes gives 4, and 500,000 gives 0, which is then raised to 1.
			long maxsize = m_settings.MaxLogFileSize / 1048576;
			if (maxsize <= 0)
				maxsize = 1;
			if (maxsize > 1024)
				maxsize = 1024;
			updownMaxFileSize.Value = maxsize;
		}

		/// <summary>
		/// The dialog closes with OK only when every check passes; a refused path returns early and
		/// leaves it open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string path = txtFilePath.Text;
			int x=0;
			DialogResult result;
			if ((x=path.LastIndexOf("\\")) >= 0)
			{
				path = path.Substring(0, x+1);
				if (!Directory.Exists(path))
				{
					result = MessageBox.Show("The directory '" + path + "' does not exist.\n"
						+ "Press 'OK' to create the diretory, or\n"
						+ "Press 'Cancel' to enter a new log file.", 
						"Create Directory?",
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button1);
					// Declining to create the directory returns without setting DialogResult, so
					// the user can edit the path.
					if (result == DialogResult.OK)
					{
						try
						{
							Directory.CreateDirectory(path);
						}
						catch (Exception ex)
						{
							MessageBox.Show("Directory creation failed: " + ex.Message + "\n"
								+ "Press 'OK' to continue.", 
								"Creating Log File Directory",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
							return;
						}
					}
					else
					{
						return;
					}
				}
			}
			else
			{
				MessageBox.Show("You must enter the full directory path and file name of the new log file.\n",
					"Invalid File Name",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
				return;
			}

            // The full path from the text box is checked again here, not the trimmed directory. An
            // existing file is deleted before the dialog closes, so the new log starts empty.
            if (File.Exists(txtFilePath.Text))
            {
                result = MessageBox.Show("File '" + txtFilePath.Text + "' already exists.\n"
                    + "Press 'OK' to overwrite the existing file and continue, or\n"
                    + "Press 'Cancel' to leave the existing file unchanged.",
                    "Overwrite Existing File?",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                if (result == DialogResult.OK)
                {
                    try
                    {
                        File.Delete(txtFilePath.Text);
                    }
                    catch
                    {
                        result = MessageBox.Show("File '" + txtFilePath.Text + "' could not be deleted.\n"
                            + "Press 'OK' to continue.",
                            "Overwrite Existing File?",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        // A failed delete keeps the dialog open, and neither the path nor the size
                        // is saved.
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // m_logFile is assigned only here, so LogFile stays empty unless OK completed every
            // check.
            m_logFile = txtFilePath.Text;
            // Megabytes are converted back to bytes. For example, the default of 10 becomes
            // 10485760.
            m_settings.MaxLogFileSize = Convert.ToInt64(updownMaxFileSize.Value) * 1048576;
            // Setting DialogResult closes the modal dialog and returns OK to the caller of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        internal string LogFile
        {
            get { return m_logFile; }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string moduleName = this.GetType().Module.Assembly.Location;
                // The help file is expected beside the assembly, and its path is derived by
                // replacing the DLL name in the assembly's location. Any exception from these
                // steps shows a not-found message instead.
                moduleName = moduleName.Replace("IOMonitorUtilities.dll", "IOMonitor.chm");
                Help.ShowHelp(this, moduleName, "Using IO Monitor/Log Data.htm");
            }
            catch (Exception)
            {
                MessageBox.Show("IOMonitor help file cannot be found.", IOMonitorStrings.HelpTitle, MessageBoxButtons.OK);
            }
        }

        private void btnFileBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.FileName = txtFilePath.Text;
                saveFileDialog.Filter = IOMonitorStrings.DlgMsgOpenFileFilter;
                // The overwrite prompt is turned off because btnOK_Click asks about overwriting
                // itself.
                saveFileDialog.OverwritePrompt = false;
                saveFileDialog.Title = IOMonitorStrings.DlgMsgLogToFile;
                // A saved log path with no backslash leaves InitialDirectory empty, the dialog's default.
                saveFileDialog.InitialDirectory = m_settings.LogFile.Substring(0, Math.Max(0, m_settings.LogFile.LastIndexOf("\\")));
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.ValidateNames = true;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    txtFilePath.Text = saveFileDialog.FileName;
                }
            }
        }
    }
}
