/*
 * Downloads a set of update files for a Windows Forms application from a server URL typed in a
 * text box. DownloadUpdate fetches a list file and compares its first line against IDs recorded in
 * a local log. If the ID is new, it downloads each listed file into an Updates folder under the
 * startup path, and on full success it records the ID and exits through the parent form or
 * Application.Exit. Message strings default to English and can be replaced through a parent form
 * that implements SoftwareUpdaterI, which also supplies the exit call. Debug mode, set by the
 * string "Y", shows the full panel and pops up a message box for every debug step.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELSAVEX
{
	public class UpdateForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox updateUrl;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.TextBox txtProgress;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel debugPanel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Text.Encoding ec = System.Text.Encoding.GetEncoding("utf-8");
		private System.Windows.Forms.Form parentForm = null;
		/// <summary>
		/// Debug mode is on only for the exact value "Y"; it gates ShowDebug popups, the full
		/// window size in UpdateForm_Load and reshowing the parent on close.
		/// </summary>
		private string isDebug ="N";
	    /// <summary>
	    /// Resolved against Application.StartupPath; each line holds one applied list ID wrapped in
	    /// pipes, e.g. |42|.
	    /// </summary>
	    private string logFilename="updateLog.txt";
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblStatus;
		/// <summary>
		/// Set for the whole of DownloadUpdate so a second click while it runs is refused with
		/// msgMsg0005.
		/// </summary>
		private bool isUpdating = false;
    
    
    /// <summary>
    /// English defaults; LoadFormLabel overwrites these with translated text from the parent form.
    /// </summary>
    private string msgFailedToUpdate = "Failed to update";
    private string msgMsg0001 = "Your software is up-to-date!";
    private string msgMsg0002 = "Updates has been downloaded. Please restart the application!";
    private string msgMsg0003 = "Download file failed. cannot remove file";
    private string msgMsg0004 = "[Warning] Software update failed. Please contact your service provider";
    private string msgMsg0005 =  "Update is already in progress";
    private string msgMsg0010 = "[DownloadTextFile] result";
    private string msgUpdating = "Updating";
    private string msgDownloadFilePath = "download File Path";
    private string msgFileSize = "file Size";

		public UpdateForm()
		{
			InitializeComponent();

		}



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UpdateForm));
			this.label1 = new System.Windows.Forms.Label();
			this.updateUrl = new System.Windows.Forms.TextBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.txtProgress = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.debugPanel = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.debugPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "Update Server Location:";
			// 
			// updateUrl
			// 
			this.updateUrl.Location = new System.Drawing.Point(8, 48);
			this.updateUrl.Name = "updateUrl";
			this.updateUrl.Size = new System.Drawing.Size(336, 21);
			this.updateUrl.TabIndex = 1;
			this.updateUrl.Text = "http://updates.example/weatherClockUpdate";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(368, 40);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(112, 24);
			this.btnUpdate.TabIndex = 2;
			this.btnUpdate.Text = "Update Now";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// txtProgress
			// 
			this.txtProgress.Location = new System.Drawing.Point(8, 72);
			this.txtProgress.Multiline = true;
			this.txtProgress.Name = "txtProgress";
			this.txtProgress.Size = new System.Drawing.Size(624, 280);
			this.txtProgress.TabIndex = 3;
			this.txtProgress.Text = "";
			this.txtProgress.TextChanged += new System.EventHandler(this.txtProgress_TextChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Progress :";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(488, 40);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// debugPanel
			// 
			this.debugPanel.Controls.Add(this.btnUpdate);
			this.debugPanel.Controls.Add(this.txtProgress);
			this.debugPanel.Controls.Add(this.btnClose);
			this.debugPanel.Controls.Add(this.updateUrl);
			this.debugPanel.Controls.Add(this.label1);
			this.debugPanel.Location = new System.Drawing.Point(8, 64);
			this.debugPanel.Name = "debugPanel";
			this.debugPanel.Size = new System.Drawing.Size(744, 368);
			this.debugPanel.TabIndex = 6;
			this.debugPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.debugPanel_Paint);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Trebuchet MS", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(256, 32);
			this.label3.TabIndex = 7;
			this.label3.Text = "Softwate Updater";
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStatus.ForeColor = System.Drawing.Color.Blue;
			this.lblStatus.Location = new System.Drawing.Point(80, 40);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(192, 20);
			this.lblStatus.TabIndex = 8;
			this.lblStatus.Text = "Ready";
			// 
			// UpdateForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 541);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.debugPanel);
			this.Controls.Add(this.label2);
			this.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateForm";
			this.Text = "Software Updater";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.UpdateForm_Closing);
			this.Load += new System.EventHandler(this.UpdateForm_Load);
			this.debugPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// A standalone run has no parent form, so a successful update ends through
			// Application.Exit.
			Application.Run(new UpdateForm());
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			
			DownloadUpdate();
		}


	public void DownloadUpdate() {


        if (isUpdating) {
            MessageBox.Show(msgMsg0005);
            return;
        }

        isUpdating = true;
        bool updateSuccess = false;
        bool updateFailed = false;
		string targetServer = updateUrl.Text + "/list.txt";
        string newID = "";
		string updateTextFile = DownloadTextFile(targetServer);
        // A null list means the download failed and DownloadTextFile already showed a warning, so
        // nothing more is shown; an empty list falls through to the up-to-date message.
        if (updateTextFile!=null && updateTextFile!="") {
				    string[] fileList = updateTextFile.Split('\n');

                    if (fileList.Length>0) {
                         newID = fileList[0].Trim();
                         ShowDebug(newID);

            string readLog = ReadUpdateLog();
            // The pipes make the match exact, so ID 4 is not found inside a logged |42|.
            if (readLog.IndexOf("|"+newID+"|")<0) {
                for (int i=1; i<fileList.Length; i++) {
                    string[] thisFile = fileList[i].Split('\t');
                            // Lines without a tab, including the empty one after a final newline,
                            // are skipped.
                            if (thisFile.Length < 2) {
                                continue;
                            }
                            string targetFilename = thisFile[0].Trim();
                            string sourceFilePath = thisFile[1].Trim();

                            ShowDebug(msgDownloadFilePath +" = "+ sourceFilePath);
    	                    string fileUrl = updateUrl.Text + "/" + sourceFilePath;
        	                string targetPath  = GetUpdateTargetPath(targetFilename);
                            if (targetPath == null) {
                                MessageBox.Show(msgFailedToUpdate);
                                updateFailed = true;
                                // A rejected or failed file marks the run failed, but the loop
                                // continues with the rest of the list.
                                continue;
                            }
                    
                            int downloadResult = DownloadBinaryFile(fileUrl, targetPath);
        	                // Zero bytes counts as failure, so an empty file on the server blocks
        	                // the update.
        	                if (downloadResult > 0) {
            	            updateSuccess = true;
                	        } else {
	                    		MessageBox.Show(msgFailedToUpdate);
	                    		updateFailed = true;
				            }
                }
            } else {
            
                   MessageBox.Show(msgMsg0001);
            
            }
            
           

}
		
        // The ID is logged only when at least one file arrived and none failed, so a partly failed
        // run is retried in full next time.
        if (updateSuccess && !updateFailed) {
        
        if (newID != "") {
              UpdateLog(newID);
        }
        
		MessageBox.Show(msgMsg0002);
		// The cast assumes the parent implements SoftwareUpdaterI.
		if (parentForm != null) {
			((SoftwareUpdaterI)parentForm).ApplicationExit();

		}
		else {
			Application.Exit();
		}
		
		}


 } else if (updateTextFile!=null) {
            MessageBox.Show(msgMsg0001);
            }      
       // Reached on every path that does not throw, so the re-entry guard is released and the next
       // click can start a new run.
       SetStatus("Ready");
       isUpdating = false;
		
	}


	/// <summary>
	/// Returns the full path under &lt;startup&gt;\Updates\ for a list entry, or null when it
	/// resolves to the folder itself or outside it, e.g. "..\x.dll", or when GetFullPath throws on
	/// an invalid name.
	/// </summary>
	private string GetUpdateTargetPath(string targetFilename) {
		try {
			string baseDir = System.IO.Path.GetFullPath(Application.StartupPath + "\\Updates\\");
			string fullPath = System.IO.Path.GetFullPath(baseDir + targetFilename);
			if (fullPath.Length > baseDir.Length && fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) {
				return fullPath;
			}
		} catch (Exception) {
		}
		return null;
	}

	/// <summary>
	/// Copies the response body to targetPath in 256-byte reads and returns the byte count, or -1
	/// when the old file can't be deleted or the request or write fails.
	/// </summary>
	private int DownloadBinaryFile(string filename, string targetPath) {
		int fileSize = 0;
		// The old file is removed first because FileMode.CreateNew throws when the target exists.
		if (System.IO.File.Exists(targetPath)) {
			try {
				System.IO.File.Delete(targetPath);
			} catch	 {
				MessageBox.Show(msgMsg0003+" "+targetPath); 
				return -1;
			}
		}
		System.Net.HttpWebResponse res = null;
		System.IO.FileStream fileStream = null;
		try {
    	    System.Net.WebRequest req = System.Net.WebRequest.Create(filename);
        	res = (System.Net.HttpWebResponse)req.GetResponse();
			System.IO.BufferedStream bufStream = new System.IO.BufferedStream(res.GetResponseStream(), 2048);
			fileStream = new System.IO.FileStream(targetPath, System.IO.FileMode.CreateNew);
			int bufferLength = 256;
			Byte[] buf = new Byte[bufferLength];
			int readLen = bufStream.Read(buf, 0, bufferLength);

			while (readLen > 0) {
				fileStream.Write(buf, 0, readLen);
				fileSize += readLen;
				readLen = bufStream.Read(buf, 0, bufferLength);
			}
			

			res.Close();
			bufStream.Close();
			fileStream.Close();
			} catch {
			ShowDebug(msgMsg0004 +": " + filename);
			if (res != null) { res.Close(); }
			// The partial file is deleted so a failed download leaves nothing behind in Updates.
			if (fileStream != null) { fileStream.Close(); System.IO.File.Delete(targetPath); }
			fileSize = -1;
		}
		ShowDebug(msgFileSize + " [" + filename +"] = "+ fileSize);
			return fileSize;
	}

	private string DownloadTextFile(string filename) {
		// An empty target path means the text is only returned, not saved.
		return DownloadTextFile(filename, "");
	}
	/// <summary>
	/// Returns the whole response as text, decoded by StreamReader with byte-order-mark detection;
	/// it returns null when the request or read fails, and an empty string when an existing
	/// targetPath can't be deleted. A non-empty targetPath also gets a copy of the characters
	/// written through a BinaryWriter.
	/// </summary>
	private string DownloadTextFile(string filename, string targetPath) {
		bool hasSaveFile = false;
		if (targetPath != "") {
			hasSaveFile = true;
			
			if (System.IO.File.Exists(targetPath)) {
				try {
					System.IO.File.Delete(targetPath);
				} catch	 {
					MessageBox.Show(msgMsg0003+": "+targetPath); 
					return "";
				}
			}
		}
		
		string result = "";
		System.Net.HttpWebResponse res = null;
		System.IO.FileStream fileStream = null;
		try {
    	    System.Net.WebRequest req = System.Net.WebRequest.Create(filename);
        	res = (System.Net.HttpWebResponse)req.GetResponse();
			System.IO.Stream resStream = res.GetResponseStream();
			System.IO.StreamReader sr = new System.IO.StreamReader(resStream, true);

			System.IO.BinaryWriter fileWriter = null;

			if (hasSaveFile) {
				fileStream = new System.IO.FileStream(targetPath, System.IO.FileMode.CreateNew);
				fileWriter = new System.IO.BinaryWriter(fileStream);			
			}
			int bufferLength = 256;
			char[] buf = new char[bufferLength];
			int readLen = sr.Read(buf, 0, bufferLength);

			while (readLen > 0) {
				if (fileWriter != null) {
					fileWriter.Write(buf, 0, readLen);
				}

				// The result grows by concatenation, one chunk of up to 256 chars at a time.
				result += new string(buf, 0, readLen);
				readLen = sr.Read(buf, 0, bufferLength);
			}
			

			res.Close();
			resStream.Close();
			sr.Close();

			try {
				if (fileWriter != null) { fileWriter.Close(); }
				if (fileStream != null) { fileStream.Close(); }
			} catch {
				
			}

		} catch {
			MessageBox.Show(msgMsg0004);
			if (res != null) { res.Close(); }
			if (fileStream != null) { fileStream.Close(); }
			result = null;
		}
		ShowDebug(msgMsg0010 + " = \n" + result);

		return result;
	}
	public void SetUpdateURL(string newURL) {
		updateUrl.Text = newURL;
	}

	public void SetParentForm(Form parentForm) {
		this.parentForm = parentForm;
	}

	public void SetDebug(string isDebug) {
		this.isDebug = isDebug;
	}

	/// <summary>
	/// Needs parentForm set to a SoftwareUpdaterI before the call; refreshSystemLanguage runs first
	/// so the lookups that follow use the current language.
	/// </summary>
	public void LoadFormLabel() {
        ((SoftwareUpdaterI)parentForm).refreshSystemLanguage();
        msgFailedToUpdate = ((SoftwareUpdaterI)parentForm).getTranslateLabel("FailedToUpdate")+".";
        msgMsg0001 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0001");
        msgMsg0002 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0002");
        msgMsg0003 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0003");
        msgMsg0004 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0004");
        msgMsg0005 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0005");
        msgUpdating = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Updating")+"...";
        msgDownloadFilePath = ((SoftwareUpdaterI)parentForm).getTranslateLabel("downloadFilePath");
        msgFileSize = ((SoftwareUpdaterI)parentForm).getTranslateLabel("fileSize");
        msgMsg0010 = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0010");
        label3.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("SoftwareUpdater");
        label2.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Progress")+":";
        lblStatus.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Ready");
        label1.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("UpdateServerLocation");
        btnUpdate.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("UpdateNow");
        btnClose.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Close");
        this.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("SoftwareUpdater");
	}
	private void btnClose_Click(object sender, System.EventArgs e)
	{
		// Unlike the window's close box, which only hides the form, this button also disposes it.
		this.Hide();

		if (parentForm!=null && isDebug=="Y") {
			parentForm.Show();
		}

		base.Dispose();
	}

	private void UpdateLog(string newID) {


		string logPath = Application.StartupPath + "\\" + logFilename;
		// Append mode creates the log if it is missing and adds one line per applied update.
		System.IO.FileStream logStream = new System.IO.FileStream(logPath, System.IO.FileMode.Append);
		System.IO.StreamWriter logWriter = new System.IO.StreamWriter(logStream);

		logWriter.WriteLine("|"+newID+"|");
		logWriter.Close();
		logStream.Close();

   


	}

	private string ReadUpdateLog() {
		string result = "";
	    string logPath = Application.StartupPath + "\\" + logFilename;

        // A missing log reads as empty, so every list ID counts as new.
        if (System.IO.File.Exists(logPath)) {
		      
              System.IO.StreamReader logReader = new System.IO.StreamReader(logPath);
              result = logReader.ReadToEnd();
		      logReader.Close();
        }

		return result;
	}

	private void ShowDebug(string debugMsg) {
		if (isDebug == "Y") {
			  MessageBox.Show(debugMsg);
		}
	}
	private void UpdateForm_Load(object sender, System.EventArgs e)
	{
			// Outside debug mode the window shrinks to 300 by 100, cutting off most of the panel
			// with the URL box and buttons.
			if (isDebug != "Y") {
				this.Width = 300;
				this.Height = 100;
			}
	}

	private void SetStatus(string statusText) {
			lblStatus.Text = statusText;
	}
	private void UpdateForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		this.Hide();
		// Cancelling keeps the form instance alive so the parent can show it again.
		e.Cancel = true;
	}

	private void debugPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
	
	}

	private void downloadTimer_Tick(object sender, System.EventArgs e)
	{
		// Shows the translated updating text only while an update runs.
		if (isUpdating) {
		  SetStatus(msgUpdating);
		}
	}

	private void txtProgress_TextChanged(object sender, System.EventArgs e)
	{
	
	}
    
}
    /// <summary>
    /// Contract the parent form must meet for LoadFormLabel and for the exit after a successful
    /// update; the label lookups take keys such as "msg0001".
    /// </summary>
    public interface SoftwareUpdaterI
    {
        void ApplicationExit();

        string getTranslateLabel(string pStr, string pLang);

        void refreshSystemLanguage();

        string getTranslateLabel(string pStr);

        ArrayList getLanguageList();
    
    }
}
