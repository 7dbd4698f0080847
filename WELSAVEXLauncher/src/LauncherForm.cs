/*
 * Runs a tray launcher that starts and tracks a set of helper programs. On load it reads
 * translated labels from the language XML file and the active language from the config XML file,
 * then reads app settings. Unless another launcher process is already running, it creates registry
 * values, applies pending files from the Updates folder, kills the configured cleanup processes,
 * starts the configured programs and opens the connection form. Started processes are kept in
 * launchedProcesses so that ApplicationExit can kill those still running and write the exit
 * registry values before the application ends.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

namespace WELSAVEX
{
	/// <summary>
	/// Launcher Form Class
	/// </summary>
	public class LauncherForm : System.Windows.Forms.Form, SoftwareUpdaterI, WELSAVEXConnectI
	{
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem RestoreMenuItem;
		private System.Windows.Forms.MenuItem ExitMenuItem;
		private System.Windows.Forms.MenuItem SoftwareUpdaterMenuItem;
		private System.Windows.Forms.Button btnSoftwareUpdate;
		private System.Windows.Forms.Button btnProcessUpdate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.MenuItem RestoreMI;
		private System.Windows.Forms.MenuItem SoftwareUpdateMI;
		private System.Windows.Forms.MenuItem ExitMI;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Both icons are loaded by LoadConfig from file paths in app settings and handed to the
		/// connection form together with the tray icon.
		/// </summary>
		private Icon connectedIcon;
		private Icon disconnectedIcon;
		private string xmlConfigLang="WELSAVEXLang.xml";
		private string xmlConfigPath = "WELSAVEXConfig.xml"; 
		/// <summary>
		/// These are English defaults that LoadFormLabel overwrites with translations, or with
		/// "???" when a label is missing; in msg0008, $1 is the updated count and $2 the failed
		/// file names.
		/// </summary>
		private string msg0006="Program already running, application will now exit";
		private string msg0007 ="Failed to move file to bakcup dir. Exception =";
		private string msg0008 = "Process update $1 file(s) updated. However system failed to update the following file $2";
		private string msg0009 = "Process update $1 file(s) updated";
		
		/// <summary>
		/// langLabel keeps label keys in file order, langText maps each key to its
		/// WELSAVEXLangLabel, and langList holds the language codes from select elements;
		/// isLabelExists consults all three.
		/// </summary>
		private ArrayList langLabel = new ArrayList();
		private Hashtable langText = new Hashtable();
		private ArrayList langList = new ArrayList();
		/// <summary>
		/// Stays empty until refreshSystemLanguage reads the language element from the config XML.
		/// </summary>
		private String systemLang="";
		String serverURL="http://updates.example/weatherClockUpdate";
		/// <summary>
		/// When this is "Y", the window opens normally and the process-update result is shown in a
		/// message box; LoadConfig replaces this value and fills the comma-separated lists below
		/// from app settings.
		/// </summary>
		string isDebug = "Y";
		string appDesc="";
		string launchProcessNameList="";
		string registryNameList ="";
		string resetRegistryListStart="";
		string resetRegistryListExit="";
		string cleanupProcessNameList ="";
		
		/// <summary>
		/// Holds the Process objects started by this launcher, for RestartWeatherTray and
		/// ApplicationExit.
		/// </summary>
		ArrayList launchedProcesses = new ArrayList();
		/// <summary>
		/// Stays null until LauncherForm_Load creates it, which is why the restore handlers check
		/// it first.
		/// </summary>
		WELSAVEXConnectForm welsavexForm=null;

		public LauncherForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LauncherForm));
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.RestoreMI = new System.Windows.Forms.MenuItem();
			this.SoftwareUpdateMI = new System.Windows.Forms.MenuItem();
			this.ExitMI = new System.Windows.Forms.MenuItem();
			this.RestoreMenuItem = new System.Windows.Forms.MenuItem();
			this.ExitMenuItem = new System.Windows.Forms.MenuItem();
			this.SoftwareUpdaterMenuItem = new System.Windows.Forms.MenuItem();
			this.btnSoftwareUpdate = new System.Windows.Forms.Button();
			this.btnProcessUpdate = new System.Windows.Forms.Button();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.SuspendLayout();
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.RestoreMI,
																						 this.SoftwareUpdateMI,
																						 this.ExitMI});
			// 
			// RestoreMI
			// 
			this.RestoreMI.Index = 0;
			this.RestoreMI.Text = "Restore";
			this.RestoreMI.Click += new System.EventHandler(this.Restore_Click);
			// 
			// SoftwareUpdateMI
			// 
			this.SoftwareUpdateMI.Index = 1;
			this.SoftwareUpdateMI.Text = "Software Update";
			this.SoftwareUpdateMI.Click += new System.EventHandler(this.btnSoftwareUpdate_Click);
			// 
			// ExitMI
			// 
			this.ExitMI.Index = 2;
			this.ExitMI.Text = "Exit";
			this.ExitMI.Click += new System.EventHandler(this.Exit_Click);
			// 
			// RestoreMenuItem
			// 
			this.RestoreMenuItem.Index = -1;
			this.RestoreMenuItem.Text = "";
			// 
			// ExitMenuItem
			// 
			this.ExitMenuItem.Index = -1;
			this.ExitMenuItem.Text = "";
			// 
			// SoftwareUpdaterMenuItem
			// 
			this.SoftwareUpdaterMenuItem.Index = -1;
			this.SoftwareUpdaterMenuItem.Text = "";
			// 
			// btnSoftwareUpdate
			// 
			this.btnSoftwareUpdate.Location = new System.Drawing.Point(16, 8);
			this.btnSoftwareUpdate.Name = "btnSoftwareUpdate";
			this.btnSoftwareUpdate.Size = new System.Drawing.Size(96, 23);
			this.btnSoftwareUpdate.TabIndex = 4;
			this.btnSoftwareUpdate.Text = "Software Update";
			this.btnSoftwareUpdate.Click += new System.EventHandler(this.btnSoftwareUpdate_Click);
			// 
			// btnProcessUpdate
			// 
			this.btnProcessUpdate.Location = new System.Drawing.Point(120, 8);
			this.btnProcessUpdate.Name = "btnProcessUpdate";
			this.btnProcessUpdate.Size = new System.Drawing.Size(96, 23);
			this.btnProcessUpdate.TabIndex = 3;
			this.btnProcessUpdate.Text = "Process Update";
			this.btnProcessUpdate.Click += new System.EventHandler(this.btnProcessUpdate_Click);
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point(16, 88);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.Size = new System.Drawing.Size(512, 248);
			this.txtMessage.TabIndex = 2;
			this.txtMessage.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 64);
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			this.label1.Text = "System Message:";
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(464, 8);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 0;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.contextMenu1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "notifyIcon1";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick_1);
			// 
			// LauncherForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(544, 350);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.btnProcessUpdate);
			this.Controls.Add(this.btnSoftwareUpdate);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LauncherForm";
			this.ShowInTaskbar = false;
			this.Text = "SOLVENIX Launcher";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Resize += new System.EventHandler(this.LauncherForm_Resize);
			this.Load += new System.EventHandler(this.LauncherForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new LauncherForm());
		}
		
		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			if (welsavexForm!=null) {
				welsavexForm.Show();
				welsavexForm.Focus();
			}
		}

		/// <summary>
		/// Does nothing if startup exited early or has not yet created the connection form.
		/// </summary>
		private void Restore_Click(object sender, EventArgs e)
		{
			if (welsavexForm!=null) {
				welsavexForm.Show();
				welsavexForm.Focus();
			}
		}
		/// <summary>
		/// Check whether the provided label is loaded
		/// </summary>
		/// <param name="pLabel">system label</param>
		/// <returns>exist or not</returns>
		public bool isLabelExists(string pLabel,string pLang) {
			// Returns true only when the key was loaded, the language is one of the select codes,
			// and the translation is non-empty; the langList match is exact, while the per-label
			// lookup ignores case and surrounding spaces.
			if (!langLabel.Contains(pLabel))
				return false;
			if (!langList.Contains(pLang)) {
				return false;
			}
			WELSAVEXLangLabel tmpLabel;
			tmpLabel=(WELSAVEXLangLabel)langText[pLabel];
			// get returns "" for an unknown language, and CompareTo("") <= 0 holds only for the
			// empty string, so an empty translation counts as missing.
			if (tmpLabel.get(pLang).CompareTo("")<=0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// get the translated label
		/// </summary>
		/// <param name="pLabel">system label</param>
		/// <returns>translated label</returns>
		public String getTranslateLabel(String pLabel) { 
			return getTranslateLabel(pLabel,systemLang);
		}
		/// <summary>
		/// get the translated label
		/// </summary>
		/// <param name="pLabel">system label</param>
		/// <param name="pLang">system language</param>
		/// <returns>translated label</returns>
		public String getTranslateLabel(String pLabel,String pLang) {
			// A missing label yields "???" instead of throwing, so a bad key shows up visibly on
			// screen.
			if (isLabelExists(pLabel,pLang)) {
				WELSAVEXLangLabel tmpLabel;
				tmpLabel=(WELSAVEXLangLabel)langText[pLabel];
				return tmpLabel.get(pLang);
			}
			else 
				return "???";
		}
		/// <summary>
		/// load the lable for form
		/// </summary>
		public void LoadFormLabel(){
			// Re-reads the language from the config file first, so every label uses the current
			// setting.
			refreshSystemLanguage();
			msg0006=getTranslateLabel("msg0006",systemLang);
			msg0007=getTranslateLabel("msg0007",systemLang);
			msg0008=getTranslateLabel("msg0008",systemLang);
			msg0009=getTranslateLabel("msg0009",systemLang);
			this.ExitMI.Text=getTranslateLabel("Exit",systemLang);
			this.RestoreMI.Text=getTranslateLabel("Restore",systemLang);
			this.SoftwareUpdateMI.Text=getTranslateLabel("Softwareupdate",systemLang);
			this.btnExit.Text=getTranslateLabel("Exit",systemLang);
			this.btnProcessUpdate.Text=getTranslateLabel("ProcessUpdate",systemLang);
			this.btnSoftwareUpdate.Text=getTranslateLabel("Softwareupdate",systemLang);
			this.label1.Text=getTranslateLabel("SystemMessage",systemLang);
			this.Text=getTranslateLabel("SOLVENIXLauncher",systemLang);
		}
		/// <summary>
		/// refresh the system language in config file
		/// </summary>
		public void refreshSystemLanguage() {
			systemLang=getDefaultLanguage();
		}
		
		/// <summary>
		/// load the multiple langauge label from the config file
		/// </summary>
		public void loadLabelLanguage() {
			// Fresh collections are needed because Hashtable.Add throws on a key that is already
			// present; a key repeated within one file still throws.
			langLabel = new ArrayList();
			langText = new Hashtable();

			refreshSystemLanguage();
			XmlTextReader reader = new XmlTextReader(xmlConfigLang);
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			reader.XmlResolver=null;
			String labelS="";
			String currentLang="";
			String currentTran="";
			WELSAVEXLangLabel tmpLangLabel=null;
			// Parses as a stream: an item element starts a label keyed by its first attribute, a
			// lang element sets the current language from its first attribute, and each text node
			// stores its text under that language. For example, an item "Exit" containing a lang
			// "EN" with text Exit gives langText["Exit"].get("EN") == "Exit".
			while (reader.Read()) {
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						if (reader.Name.Equals("item")) {
							if (tmpLangLabel!=null) {
								langLabel.Add(labelS);
								langText.Add(labelS,tmpLangLabel);
							}						
							labelS="";
							currentLang="";
							currentTran="";
							// MoveToAttribute(0) reads the first attribute whatever its name; an
							// element with no attributes leaves the reader on the element.
							reader.MoveToAttribute(0);
							labelS=reader.Value;
							tmpLangLabel=new WELSAVEXLangLabel(labelS);
						}
						else if (reader.Name.Equals("lang")) {
							currentLang="";
							currentTran="";
							reader.MoveToAttribute(0);
							currentLang=reader.Value;
						}
						else if (reader.Name.Equals("select")) {
							reader.MoveToAttribute(0);
							langList.Add(reader.Value);
						}
						break;
					case XmlNodeType.Text:
						currentTran=reader.Value;
						// Text that appears before any item element finds tmpLangLabel null and
						// throws.
						tmpLangLabel.add(currentLang,currentTran);
						break;
				}
			}
			// The last label has no following item to store it, so it is stored here.
			if (tmpLangLabel!=null) {
				langLabel.Add(labelS);
				langText.Add(labelS,tmpLangLabel);
			}							
			reader.Close();
		}

		/// <summary>
		/// get the supported language list
		/// </summary>
		/// <returns>langauge list</returns>
		public ArrayList getLanguageList() {
			return langList;
		}
		/// <summary>
		/// get the system default language
		/// </summary>
		/// <returns></returns>
		public String getDefaultLanguage() {
			//get the default field from XML and return the value
			XmlTextReader reader=new XmlTextReader(xmlConfigPath);
			reader.XmlResolver=null;

			//create a new XmlDocument
			XmlDocument doc=new XmlDocument();
			// The finally block closes the file even when loading fails.
			try { doc.Load(reader); } finally { reader.Close(); }
			//return the matching nodes
			XmlNodeList nodeList=doc.GetElementsByTagName("language");
			// Returns the text of the first language element; with none present, indexing the
			// empty list throws.
			return nodeList[0].InnerText;
		}

		private void Exit_Click(object sender, EventArgs e)
		{
			ApplicationExit();
		}

		private void SoftwareUpdaterMenuItem_Click(object sender, EventArgs e)
		{
			ShowSoftwareUpdateForm();
		}

		private void btnSoftwareUpdate_Click(object sender, EventArgs e)
		{
			ShowSoftwareUpdateForm();
		}

		/// <summary>
		/// The launcher hides itself, then hands the update form this form, its labels, the update
		/// URL and the debug flag before DownloadUpdate runs with that form hidden.
		/// </summary>
		private void ShowSoftwareUpdateForm() {
			this.Hide();
			UpdateForm updateForm=new UpdateForm();
			updateForm.SetParentForm(this);
			updateForm.LoadFormLabel();
			updateForm.SetUpdateURL(serverURL);
			updateForm.SetDebug(isDebug);
			updateForm.Hide();
			updateForm.DownloadUpdate();
		}
		
		private void btnProcessUpdate_Click(object sender, EventArgs e)
		{
			ProcessUpdate();
		}

		/// <summary>
		/// Each file in Updates is copied over the same name in the startup folder, then copied to
		/// a dated backup folder and deleted. A failed first copy adds the name to the error list
		/// without counting it, while a failed backup only shows a message and still counts. For
		/// example, three files with one locked give "2 file(s)" with that name in $2.
		/// </summary>
		private void ProcessUpdate() {
			int fileUpdated=0;
			string fileErrorList="";
			string updatePath = Application.StartupPath + @"\Updates";
			// CreateDirectory does nothing when the folder exists, and it keeps GetFiles from
			// throwing on the first run.
			Directory.CreateDirectory(updatePath);
			string[] fileEntries = Directory.GetFiles(updatePath);
			for (int i=0;i<fileEntries.Length;i++) {
				FileInfo fileInfo=new FileInfo(fileEntries[i]);
				try {
					File.Copy(fileEntries[i],Application.StartupPath + "\\"+ fileInfo.Name,true);
					// move to backup
					try {
						// Updates applied on the same day share one folder, and same-named files
						// overwrite earlier backups.
						string backupPath = Application.StartupPath + @"\UpdateBackup\" + DateTime.Now.ToString("yyyyMMdd");
						if(!Directory.Exists(backupPath)){
							Directory.CreateDirectory(backupPath);
						}
						File.Copy(fileEntries[i],backupPath + "\\"+ fileInfo.Name,true);
						// Deletion comes after the backup copy, so a file whose backup fails stays
						// in Updates and is applied again on the next run.
						File.Delete(fileEntries[i]);
					}catch(Exception e) {
						MessageBox.Show(msg0007 + e);
					}
					fileUpdated++;
				}catch {
					if (fileErrorList!="") {
						fileErrorList+=", ";
					}
					fileErrorList+=fileInfo.Name;
				}
			}
			string msg="";
			if (fileErrorList!="") {
				msg=msg0008.Replace("$1",fileUpdated + "").Replace("$2",fileErrorList);
			}
			else
			{
				msg=msg0009.Replace("$1",fileUpdated+"");
			}
			AddMessage(msg);
			if(isDebug=="Y") {
				if (msg!="") {
					MessageBox.Show(msg);
				}
			}
		}
		
		private void AddMessage(string aMsg) {
			AddMessage(aMsg , true);
		}

		/// <summary>
		/// New lines go on top with an optional timestamp; empty messages are skipped.
		/// </summary>
		private void AddMessage(string aMsg, bool showTime) {
			if(aMsg!="") {
				if (showTime)
				{
					aMsg="[" + System.DateTime.Now + "] " + aMsg;
				}
				txtMessage.Text = aMsg +"\r\n" +txtMessage.Text;
			}
		}
		/// <summary>
		/// Each key is read with no default; a missing key leaves its field null, and an icon path
		/// that cannot be loaded throws here, out of LauncherForm_Load.
		/// </summary>
		public void LoadConfig() {
			serverURL=ConfigurationSettings.AppSettings.Get("serverURL");
			isDebug =ConfigurationSettings.AppSettings.Get("isDebug");
			launchProcessNameList=ConfigurationSettings.AppSettings.Get("launchProcessNameList");
			cleanupProcessNameList=ConfigurationSettings.AppSettings.Get("cleanupProcessNameList");
			registryNameList=ConfigurationSettings.AppSettings.Get("registryNameList");
			resetRegistryListStart=ConfigurationSettings.AppSettings.Get("resetRegistryStart");
			resetRegistryListExit=ConfigurationSettings.AppSettings.Get("resetRegistryExit");
			appDesc=ConfigurationSettings.AppSettings.Get("appDesc");
			string cIcon=ConfigurationSettings.AppSettings.Get("connectedIcon");
			string dIcon=ConfigurationSettings.AppSettings.Get("disconnectedIcon");
			connectedIcon=new Icon(cIcon);
			disconnectedIcon=new Icon(dIcon);
			try {
				RegistryKey OurKey; 
				// Writes the DWORD value 0 under this current-user path; any failure is ignored.
				OurKey = Registry.CurrentUser.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\PerfProc\\Performance\\");
				if(OurKey != null) 
				{ 
					OurKey.SetValue("Disable Performance Counters", 0 );
					OurKey.Close();
				}
			}catch {
			}			
		}


		
		private void btnExit_Click(object sender, EventArgs e)
		{
			ApplicationExit();
		}

        /// <summary>
        /// CreateSubKey opens the key if it exists or creates it; SetValue errors are ignored.
        /// </summary>
        private void WriteRegistry(string pKey,string pValue) 
		{ 
			// Create Software\WeatherTray 
			RegistryKey OurKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\");
			if(OurKey != null) 
			{ 
				try {
					OurKey.SetValue(pKey,pValue);
					OurKey.Close();
				}catch{
				}
			} 
		}
		/// <summary>
		/// Writes an empty string, so an existing value with this name is cleared.
		/// </summary>
		private void CreateRegistry(string pKey) { 
			// Create Software\WeatherTray 
			RegistryKey OurKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\");
			if(OurKey != null) 
			{ 
				try {
					OurKey.SetValue(pKey,"");
					OurKey.Close();
				}catch {
				}
			}			
		}
		/// <summary>
		/// The list holds name,value pairs: "A,1,B,2" writes A=1 and B=2, while in "A,1,B" the
		/// unpaired B is ignored. Entries are not trimmed.
		/// </summary>
		private void resetRegistryStart() {
			string rlist=resetRegistryListStart;
			string[] rlistA=rlist.Split(",".ToCharArray());
			if (rlistA.Length>0) {
				for (int i=0;i+1<rlistA.Length;i+=2) {
					WriteRegistry(rlistA[i],rlistA[i+1]);
				}
			}
		}
		/// <summary>
		/// Same pairing rule as resetRegistryStart, applied to the exit list.
		/// </summary>
		private void resetRegistryExit() {
			string rlist=resetRegistryListExit;
			string[] rlistA=rlist.Split(",".ToCharArray());
			if (rlistA.Length>0) {
				for (int i=0;i+1<rlistA.Length;i+=2) {
					WriteRegistry(rlistA[i],rlistA[i+1]);
				}
			}
		}
		private void LauncherForm_Load(object sender, EventArgs e)
		{
			// Labels load before LoadConfig, so a failure in LoadConfig still leaves translated
			// text; config must load before the registry and process steps below.
			loadLabelLanguage();
			LoadFormLabel();
			LoadConfig();

			this.notifyIcon1.Text = appDesc;
			if(isDebug=="Y") {
				WindowState=FormWindowState.Normal;
			}
			else
			{
				WindowState=FormWindowState.Minimized;
			}
			// The lookup includes this process, so a count above one means another launcher is
			// running.
			Process[] launcherProcesses=Process.GetProcessesByName("WELSAVEXLauncher");
			if (launcherProcesses.Length>1) {
				MessageBox.Show(msg0006);
				// Application.Exit ends the message loop, and the startup steps in the else branch
				// are skipped.
				Application.Exit();
			}
			else {
				string[] regList = registryNameList.Split(",".ToCharArray());
				for(int i=0; i< regList.Length; i++)
				{
					CreateRegistry(regList[i].Trim());
				}
				resetRegistryStart();
				// Updates are applied before any listed program starts, so the new files are in
				// place when they run.
				ProcessUpdate();
				//check other process avaliable
				if (launchProcessNameList.Trim()!="") {
					string[] cProcessNames=cleanupProcessNameList.Split(",".ToCharArray());
					for (int i=0;i<cProcessNames.Length;i++) {
						Process[] pCheck=Process.GetProcessesByName(cProcessNames[i]);
						for(int j=0;j<pCheck.Length;j++) {
							try{pCheck[j].Kill();}catch{}
						}
					}
					string[] lProcessNames=launchProcessNameList.Split(",".ToCharArray());
					launchedProcesses=new ArrayList();
					for (int i=0;i<lProcessNames.Length;i++) {
						string lProcessName=lProcessNames[i];
						try{
							// Names are taken relative to the startup folder without trimming; a
							// failed start is logged and the next name is tried.
							string execPath=Application.StartupPath + "\\" +lProcessName;
							Process p=Process.Start(execPath);
							p.EnableRaisingEvents=true;
							launchedProcesses.Add(p);
						}catch(Exception ex){
							AddMessage(lProcessName + ": " + ex.Message);
						}
					}
				}
				// The connection form is created last and receives the tray icon and both status
				// icons.
				welsavexForm=new WELSAVEXConnectForm();
				welsavexForm.SetParentForm(this);
				welsavexForm.Show();
				welsavexForm.Focus();
				welsavexForm.SetTrayIcon(notifyIcon1,connectedIcon,disconnectedIcon);
			}
		}

		private void LaunchedProcess_Exited(object sender, EventArgs e) {
			ApplicationExit();
		}

		/// <summary>
		/// Running entries are scanned in order: exited ones are removed, with i stepped back so
		/// the shifted entry is not skipped, and the first running WeatherTray is killed and
		/// removed. WeatherTray.exe is then started and tracked, even when none was found. For
		/// example, [exited A, WeatherTray] removes A, kills WeatherTray at index 0 and removes it.
		/// </summary>
		public void RestartWeatherTray() {
			int pos=-1;
			for (int i=0;i<launchedProcesses.Count;i++) {
				Process p =(Process) launchedProcesses[i];
				if (!p.HasExited) {
					if (p.ProcessName=="WeatherTray") {
						Console.WriteLine("Killing WeatherTray Now");
						p.Kill();
						pos=i;
						break;
					}
				}
				else 
				{
					launchedProcesses.RemoveAt(i);
					i--;
				}
			}
			if (pos>=0) {
				launchedProcesses.RemoveAt(pos);
			}
			string execPath=Application.StartupPath+@"\WeatherTray.exe";
			Process p1=Process.Start(execPath);
			launchedProcesses.Add(p1);
			Console.WriteLine("WeatherTray Restarted at "+ DateTime.Now );
		}

		/// <summary>
		/// Tracked processes that are still running are killed before the exit registry values are
		/// written.
		/// </summary>
		public void ApplicationExit () {
			for(int i=0;i<launchedProcesses.Count;i++) {
				Process p =(Process) launchedProcesses[i];
				if (!p.HasExited){
					p.Kill();
				}
			}
			resetRegistryExit();
			Application.Exit();
		}
		
		public void CallerApplicationExit() {
			ApplicationExit();
		}

		/// <summary>
		/// Minimizing hides the form; with ShowInTaskbar off, only the tray icon remains.
		/// </summary>
		private void LauncherForm_Resize(object sender, System.EventArgs e)
		{
			if(FormWindowState.Minimized == this.WindowState) 
			{ 
				this.Hide();
			} 
		}

		/// <summary>
		/// Unlike the Restore menu item, this also restores the window state, so a minimized
		/// connection form comes back.
		/// </summary>
		private void notifyIcon1_DoubleClick_1(object sender, System.EventArgs e)
		{
			if (welsavexForm!=null) {
				welsavexForm.Show();
				welsavexForm.WindowState=FormWindowState.Normal;
				welsavexForm.Focus();
			}
		}
	}
}
