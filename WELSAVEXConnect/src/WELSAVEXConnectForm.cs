/*
 * Runs a weather-station helper window. It reads its settings from an XML file and polls a
 * rotating list of servers on one timer. The returned weather, news and index lines are loaded
 * into the shared msgBox. A second timer checks registry flags and a pending data file, then
 * writes msgBox to the device through devConnector. forceUpdate and interfaceBusy link the two
 * timers and the option panels. SetParentForm and SetTrayIcon must be called before the form
 * loads, because LoadConfig casts parentForm and every loop tick assigns trayIcon.Icon. When
 * internetAccess is "N", fixed sample text stands in for every server reply.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.Xml;
namespace WELSAVEX
{
	/// <summary>
	/// The form holds all state for one session: the chosen location, the formats, the server
	/// rotation and the translated status strings. parentForm is cast to SoftwareUpdaterI for
	/// translations and to WELSAVEXConnectI for tray-process control.
	/// </summary>
	public class WELSAVEXConnectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Timer loopMessageTimer;
		private System.Windows.Forms.Timer connectServerTimer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label txtStatus;
        private System.Windows.Forms.Timer statusTimer;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtMsg;
        private System.Windows.Forms.Label lblSelectedCountry;
        private System.Windows.Forms.Label lblSelectedCity;
		private System.Windows.Forms.Button btnChangeLocation;
		private System.Windows.Forms.Panel debugPanel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton radioButtonDegC;
        private System.Windows.Forms.RadioButton radioButtonDegF;
        private System.Windows.Forms.Button btnUpdate;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox selLanguage;
		private System.Windows.Forms.GroupBox changeLocationGroupBox;
		private System.Windows.Forms.ComboBox cboSelectCountry;
		private System.Windows.Forms.Button btnLocationChangeCancel;
		private System.Windows.Forms.Button btnLocationChangeDone;
		private System.Windows.Forms.GroupBox selectIndexGroupBox;
		private System.Windows.Forms.Button btnSelectIndexDone;
		private System.Windows.Forms.Button btnSelectIndexCancel;
		private System.Windows.Forms.Button btnSelectIndex;
		private System.Windows.Forms.CheckedListBox indexCheckList;
		private System.Windows.Forms.ComboBox cboSelectLocation;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtMsg2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblCountryDesc;
		private System.Windows.Forms.Label lblCityDesc;
		private System.Windows.Forms.TextBox txtMsgBoxContent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer debugTimer;
		private System.Windows.Forms.TextBox txtDebug;
		private System.Windows.Forms.GroupBox currentGroupBox;
		private System.Windows.Forms.Label labLanguage;
		private System.Windows.Forms.Label labSelectCity;
		private System.Windows.Forms.Label labSelectCountry;
		private System.Windows.Forms.Label labSelectIndexes;
		private System.Windows.Forms.Label labTempFormat;
		private System.Windows.Forms.Label labFormat;
		private System.Windows.Forms.Label labSelNews;
		private System.Windows.Forms.ComboBox cboSelectNews;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.ComboBox comTimeFormat;
		private System.Windows.Forms.RadioButton rad24hr;
		private System.Windows.Forms.RadioButton radampm;
		private System.Windows.Forms.Label labtimeformat;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtPerMsg;
        private System.Windows.Forms.Label labPerMsg;
        private System.Drawing.Icon connectedIcon;
        private System.Drawing.Icon disconnectedIcon;
		/// <summary>
		/// Loop interval in seconds, read from the config; LoadConfig multiplies it by 1000 for
		/// loopMessageTimer.
		/// </summary>
		private double deviceloopinterval;

        /// <summary>
        /// Win32 system-menu calls used by RemoveMenuItems. Window and menu handles are passed as
        /// int, converted from IntPtr with ToInt32.
        /// </summary>
        [DllImport("user32", EntryPoint = "RemoveMenu")]
        public static extern int RemoveMenu(int systemMenu, int itemPosition, int flag);
        [DllImport("user32", EntryPoint = "GetSystemMenu")]
        public static extern int GetSystemMenu(int systemMenu, int revert);
        [DllImport("user32", EntryPoint = "GetMenuItemCount")]
        public static extern int GetMenuItemCount(int systemMenu);
        [DllImport("user32", EntryPoint = "DrawMenuBar")]
        public static extern int DrawMenuBar(int currentWindow);


		/// <summary>
		/// Set through SetParentForm. It must be set before Form1_Load runs, because LoadConfig and
		/// LoadFormLabel call methods on it through casts.
		/// </summary>
		private Form parentForm = null;
        /// <summary>
        /// Counts loop ticks in a row on which Weather.bin was still present while the device was
        /// connected.
        /// </summary>
        private int checkDataFileCounter = 0;
		private WELSAVEXMessageBox msgBox = new WELSAVEXMessageBox();
		/// <summary>
		/// Built with the startup folder. Form1_Load later points its output at Weather.bin in that
		/// same folder.
		/// </summary>
		private WeatherStationDeviceConnector devConnector = new WeatherStationDeviceConnector(Application.StartupPath) ;
		private string locationID = "";
		private string newsId = "";
		private string newsDesc = "";
		private string systemLanguage = "";
		private string countryId = "";
		private string countryDesc = "";
		private string locationDesc = "";
		/// <summary>
		/// Pipe-wrapped names such as "|Option 1||Option 2|". This format lets setOption test
		/// membership with "|" + name + "|".
		/// </summary>
		private string selectedIndexList = "";
		private char[] msgChars = null;
		/// <summary>
		/// Server hosts in preference order. WriteServerURL moves each URL it hands out to the
		/// front and saves the list back to the config.
		/// </summary>
		private ArrayList allServerURL = new ArrayList();
		private ArrayList allLangSelect = new ArrayList() ;
		/// <summary>
		/// -1 means no URL has been handed out yet. GetNextServerURL resets it to 0 in that case
		/// and whenever it reaches the end of the list.
		/// </summary>
		private int nextServerURLIndex = -1 ; 
		/// <summary>
		/// Time of the last send to the device. The loop tick waits up to 600 seconds after it for
		/// the device to report that scrolling has finished.
		/// </summary>
		private DateTime lastScollingCompleteTime = System.DateTime.Now;
		/// <summary>
		/// Collapsed form height. ChangeHeight adds a panel height to it when an option panel
		/// opens.
		/// </summary>
		private int startUpHeight = 275 ; 
		/// <summary>
		/// Stays null until SetTrayIcon is called. Each loop tick that passes the busy check swaps
		/// its Icon.
		/// </summary>
		private NotifyIcon trayIcon = null ;
		private string selectCountryJsList = "" ;
		private string[] selectCountryPairedJsList = null ;
		private string serverIndexJsList = "" ; 
		private string[] tempServerIndexList = null ; 
		private string selectNewsJsList = "" ;
		private string[] selectNewsPairedJsList = null ; 
		private string txtExceptionStr = "" ;
		/// <summary>
		/// Counts every fetch attempt; connectFail counts the ones that ended without data.
		/// </summary>
		private int connectTotal = 0 ;
		private int connectFail = 0 ; 
		/// <summary>
		/// Package numbers sent as NEWSMSGPKG and IDXMSGPKG. LoadConfig overwrites these -1
		/// defaults.
		/// </summary>
		private int newsMsgPkg = -1 ;
		private int idxMsgPkg = -1 ;

		/// <summary>
		/// A relative path, so it is resolved against the process's current directory when the file
		/// is loaded or saved.
		/// </summary>
		private string xmlConfigPath = "WELSAVEXConfig.xml" ;
		/// <summary>
		/// "c" or "f". It is sent to the server as LUNIT and mirrored in the radio buttons.
		/// </summary>
		private string degreeFormat = "c" ;
		/// <summary>
		/// "Y" fetches over HTTP. "N" turns every URL into a token that GetServerString answers
		/// with fixed sample text.
		/// </summary>
		private string internetAccess = "Y" ;
		private string timeFormat = "24hrs" ;
		/// <summary>
		/// Seconds between server polls. LoadConfig converts it to connectServerTimer milliseconds,
		/// and an ADMIN line from the server can replace it.
		/// </summary>
		private double connectServerInterval = 2 ; 
		/// <summary>
		/// An empty value makes GetMessageFromServer take the next URL from allServerURL. A failed
		/// request clears it again.
		/// </summary>
		private string currentServerURL = "" ;
		/// <summary>
		/// Host for the country, city, news and index option lists. It is separate from the
		/// rotating message servers.
		/// </summary>
		private string optionServerURL = "" ;
		/// <summary>
		/// When true, the next loop tick skips the scroll and new-content checks and sends to the
		/// device at once. That tick then clears it.
		/// </summary>
		private bool forceUpdate = false ; 
		/// <summary>
		/// "N" hides the debug panel and allows height changes. Any other value keeps the panel and
		/// blocks ChangeHeight; only "Y" also enables the extra scroll log line.
		/// </summary>
		private string isDebug = "N" ;
		/// <summary>
		/// These lists run parallel to the combo boxes: combo index i maps to pair i. For news,
		/// index 0 is the "---" entry, backed by an empty pair.
		/// </summary>
		private ValueDescPairList countryValueDescPairList = new ValueDescPairList() ;
		private ValueDescPairList locationValueDescPairList = new ValueDescPairList() ; 
		private ValueDescPairList newsValueDescPairList = new ValueDescPairList() ;
		/// <summary>
		/// True while an option panel is open. The loop tick then returns before touching the
		/// device or the network.
		/// </summary>
		private bool interfaceBusy = false ;
		/// <summary>
		/// Milliseconds applied to each WebRequest. LoadConfig replaces this value.
		/// </summary>
		private int requestTimeout = 3000;  // 3 second
		
		#region variable require translation
		/// <summary>
		/// Placeholders until LoadFormLabel fills them with translated text.
		/// </summary>
		private string msgTransferCompleted = "???";
		private string msgConnecttoInternet = "???";
		private string msgConnecttoInternetCompleted = "???";
		private string msgConnecttoInternetFailed = "???";
		private string msgUpdatingDevice = "???";
		private string msgReady = "???";
		private string msgPleaseSelectYourCountry = "???";
		private string msgChangingFormat = "???";
		private string msgLocationchangedto = "???";
		private string msgUnabletoconnecttoserver = "???";
		private string msgManualUpdate = "???";
		private string msgChangeCannotBeDone = "???";
		private string msgOperationCancelled = "???";
		private string msgLocationChangeCompleted = "???";
		private string msgOptionSaved = "???";
		#endregion


		/// <summary>
		/// forceUpdate starts true so the first loop tick sends to the device without waiting for
		/// new content or scroll completion.
		/// </summary>
		public WELSAVEXConnectForm()
		{
			InitializeComponent();
			forceUpdate = true ;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WELSAVEXConnectForm));
            this.lblTitle = new System.Windows.Forms.Label();
            this.loopMessageTimer = new System.Windows.Forms.Timer(this.components);
            this.connectServerTimer = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.Label();
            this.statusTimer = new System.Windows.Forms.Timer(this.components);
            this.lblCountryDesc = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.btnChangeLocation = new System.Windows.Forms.Button();
            this.lblSelectedCity = new System.Windows.Forms.Label();
            this.lblCityDesc = new System.Windows.Forms.Label();
            this.lblSelectedCountry = new System.Windows.Forms.Label();
            this.radioButtonDegF = new System.Windows.Forms.RadioButton();
            this.radioButtonDegC = new System.Windows.Forms.RadioButton();
            this.debugPanel = new System.Windows.Forms.Panel();
            this.txtDebug = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMsgBoxContent = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMsg2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.selLanguage = new System.Windows.Forms.ComboBox();
            this.labLanguage = new System.Windows.Forms.Label();
            this.changeLocationGroupBox = new System.Windows.Forms.GroupBox();
            this.txtPerMsg = new System.Windows.Forms.TextBox();
            this.labPerMsg = new System.Windows.Forms.Label();
            this.labtimeformat = new System.Windows.Forms.Label();
            this.cboSelectNews = new System.Windows.Forms.ComboBox();
            this.labSelNews = new System.Windows.Forms.Label();
            this.btnLocationChangeDone = new System.Windows.Forms.Button();
            this.btnLocationChangeCancel = new System.Windows.Forms.Button();
            this.cboSelectLocation = new System.Windows.Forms.ComboBox();
            this.labSelectCity = new System.Windows.Forms.Label();
            this.labSelectCountry = new System.Windows.Forms.Label();
            this.cboSelectCountry = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radampm = new System.Windows.Forms.RadioButton();
            this.rad24hr = new System.Windows.Forms.RadioButton();
            this.currentGroupBox = new System.Windows.Forms.GroupBox();
            this.labFormat = new System.Windows.Forms.Label();
            this.labTempFormat = new System.Windows.Forms.Label();
            this.btnSelectIndex = new System.Windows.Forms.Button();
            this.selectIndexGroupBox = new System.Windows.Forms.GroupBox();
            this.labSelectIndexes = new System.Windows.Forms.Label();
            this.indexCheckList = new System.Windows.Forms.CheckedListBox();
            this.btnSelectIndexDone = new System.Windows.Forms.Button();
            this.btnSelectIndexCancel = new System.Windows.Forms.Button();
            this.debugTimer = new System.Windows.Forms.Timer(this.components);
            this.btnExit = new System.Windows.Forms.Button();
            this.comTimeFormat = new System.Windows.Forms.ComboBox();
            this.debugPanel.SuspendLayout();
            this.changeLocationGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.currentGroupBox.SuspendLayout();
            this.selectIndexGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Trebuchet MS", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(8, 3);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(280, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Internet Weather Station";
            // 
            // loopMessageTimer
            // 
            this.loopMessageTimer.Interval = 4000;
            this.loopMessageTimer.Tick += new System.EventHandler(this.loopMessageTimer_Tick);
            // 
            // connectServerTimer
            // 
            this.connectServerTimer.Interval = 15000;
            this.connectServerTimer.Tick += new System.EventHandler(this.connectServerTimer_Tick);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 136);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 16);
            this.label2.TabIndex = 14;
            this.label2.Text = "Status: ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStatus
            // 
            this.txtStatus.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStatus.Location = new System.Drawing.Point(96, 136);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(264, 16);
            this.txtStatus.TabIndex = 15;
            this.txtStatus.Text = "Ready";
            this.txtStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusTimer
            // 
            this.statusTimer.Interval = 2000;
            this.statusTimer.Tick += new System.EventHandler(this.statusTimer_Tick);
            // 
            // lblCountryDesc
            // 
            this.lblCountryDesc.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCountryDesc.Location = new System.Drawing.Point(16, 21);
            this.lblCountryDesc.Name = "lblCountryDesc";
            this.lblCountryDesc.Size = new System.Drawing.Size(70, 16);
            this.lblCountryDesc.TabIndex = 16;
            this.lblCountryDesc.Text = "Country:";
            this.lblCountryDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(171, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(86, 32);
            this.button1.TabIndex = 21;
            this.button1.Text = "clear";
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // txtMsg
            // 
            this.txtMsg.Location = new System.Drawing.Point(3, 34);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMsg.Size = new System.Drawing.Size(488, 270);
            this.txtMsg.TabIndex = 23;
            this.txtMsg.Text = "";
            this.txtMsg.TextChanged += new System.EventHandler(this.txtMsg_TextChanged);
            // 
            // btnChangeLocation
            // 
            this.btnChangeLocation.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangeLocation.Location = new System.Drawing.Point(128, 160);
            this.btnChangeLocation.Name = "btnChangeLocation";
            this.btnChangeLocation.Size = new System.Drawing.Size(104, 38);
            this.btnChangeLocation.TabIndex = 20;
            this.btnChangeLocation.Text = "Change Settings";
            this.btnChangeLocation.Click += new System.EventHandler(this.btnChangeLocation_Click);
            // 
            // lblSelectedCity
            // 
            this.lblSelectedCity.Location = new System.Drawing.Point(96, 45);
            this.lblSelectedCity.Name = "lblSelectedCity";
            this.lblSelectedCity.Size = new System.Drawing.Size(264, 16);
            this.lblSelectedCity.TabIndex = 19;
            // 
            // lblCityDesc
            // 
            this.lblCityDesc.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCityDesc.Location = new System.Drawing.Point(16, 45);
            this.lblCityDesc.Name = "lblCityDesc";
            this.lblCityDesc.Size = new System.Drawing.Size(70, 16);
            this.lblCityDesc.TabIndex = 18;
            this.lblCityDesc.Text = "City:";
            this.lblCityDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSelectedCountry
            // 
            this.lblSelectedCountry.Location = new System.Drawing.Point(96, 21);
            this.lblSelectedCountry.Name = "lblSelectedCountry";
            this.lblSelectedCountry.Size = new System.Drawing.Size(264, 16);
            this.lblSelectedCountry.TabIndex = 17;
            // 
            // radioButtonDegF
            // 
            this.radioButtonDegF.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonDegF.Location = new System.Drawing.Point(93, 11);
            this.radioButtonDegF.Name = "radioButtonDegF";
            this.radioButtonDegF.Size = new System.Drawing.Size(88, 16);
            this.radioButtonDegF.TabIndex = 2;
            this.radioButtonDegF.Text = "Fahrenheit";
            // 
            // radioButtonDegC
            // 
            this.radioButtonDegC.Checked = true;
            this.radioButtonDegC.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonDegC.Location = new System.Drawing.Point(13, 11);
            this.radioButtonDegC.Name = "radioButtonDegC";
            this.radioButtonDegC.Size = new System.Drawing.Size(64, 16);
            this.radioButtonDegC.TabIndex = 1;
            this.radioButtonDegC.TabStop = true;
            this.radioButtonDegC.Text = "Celsius";
            this.radioButtonDegC.CheckedChanged += new System.EventHandler(this.radioButtonDegC_CheckedChanged);
            // 
            // debugPanel
            // 
            this.debugPanel.Controls.Add(this.txtDebug);
            this.debugPanel.Controls.Add(this.label1);
            this.debugPanel.Controls.Add(this.txtMsgBoxContent);
            this.debugPanel.Controls.Add(this.label5);
            this.debugPanel.Controls.Add(this.txtMsg2);
            this.debugPanel.Controls.Add(this.label10);
            this.debugPanel.Controls.Add(this.txtMsg);
            this.debugPanel.Controls.Add(this.button1);
            this.debugPanel.Location = new System.Drawing.Point(424, 8);
            this.debugPanel.Name = "debugPanel";
            this.debugPanel.Size = new System.Drawing.Size(496, 632);
            this.debugPanel.TabIndex = 29;
            // 
            // txtDebug
            // 
            this.txtDebug.Location = new System.Drawing.Point(4, 593);
            this.txtDebug.Multiline = true;
            this.txtDebug.Name = "txtDebug";
            this.txtDebug.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDebug.Size = new System.Drawing.Size(244, 37);
            this.txtDebug.TabIndex = 33;
            this.txtDebug.Text = "";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(254, 309);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 24);
            this.label1.TabIndex = 32;
            this.label1.Text = "MsgBox Content:";
            // 
            // txtMsgBoxContent
            // 
            this.txtMsgBoxContent.Location = new System.Drawing.Point(248, 333);
            this.txtMsgBoxContent.Multiline = true;
            this.txtMsgBoxContent.Name = "txtMsgBoxContent";
            this.txtMsgBoxContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMsgBoxContent.Size = new System.Drawing.Size(240, 294);
            this.txtMsgBoxContent.TabIndex = 31;
            this.txtMsgBoxContent.Text = "";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(7, 309);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(166, 24);
            this.label5.TabIndex = 30;
            this.label5.Text = "Received Content:";
            // 
            // txtMsg2
            // 
            this.txtMsg2.Location = new System.Drawing.Point(4, 333);
            this.txtMsg2.Multiline = true;
            this.txtMsg2.Name = "txtMsg2";
            this.txtMsg2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMsg2.Size = new System.Drawing.Size(244, 259);
            this.txtMsg2.TabIndex = 29;
            this.txtMsg2.Text = "";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(5, 6);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(166, 24);
            this.label10.TabIndex = 28;
            this.label10.Text = "System Debug Messages:";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(8, 88);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 16);
            this.label6.TabIndex = 0;
            this.label6.Text = "Temperature Format:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdate.Location = new System.Drawing.Point(8, 160);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(120, 38);
            this.btnUpdate.TabIndex = 30;
            this.btnUpdate.Text = "Manual Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // selLanguage
            // 
            this.selLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selLanguage.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selLanguage.Location = new System.Drawing.Point(96, 96);
            this.selLanguage.Name = "selLanguage";
            this.selLanguage.Size = new System.Drawing.Size(184, 24);
            this.selLanguage.TabIndex = 31;
            this.selLanguage.SelectedIndexChanged += new System.EventHandler(this.selLanguage_SelectedIndexChanged);
            // 
            // labLanguage
            // 
            this.labLanguage.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labLanguage.Location = new System.Drawing.Point(16, 96);
            this.labLanguage.Name = "labLanguage";
            this.labLanguage.Size = new System.Drawing.Size(70, 16);
            this.labLanguage.TabIndex = 32;
            this.labLanguage.Text = "Language :";
            this.labLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labLanguage.Click += new System.EventHandler(this.labLanguage_Click);
            // 
            // changeLocationGroupBox
            // 
            this.changeLocationGroupBox.Controls.Add(this.txtPerMsg);
            this.changeLocationGroupBox.Controls.Add(this.labPerMsg);
            this.changeLocationGroupBox.Controls.Add(this.labtimeformat);
            this.changeLocationGroupBox.Controls.Add(this.cboSelectNews);
            this.changeLocationGroupBox.Controls.Add(this.labSelNews);
            this.changeLocationGroupBox.Controls.Add(this.btnLocationChangeDone);
            this.changeLocationGroupBox.Controls.Add(this.btnLocationChangeCancel);
            this.changeLocationGroupBox.Controls.Add(this.cboSelectLocation);
            this.changeLocationGroupBox.Controls.Add(this.labSelectCity);
            this.changeLocationGroupBox.Controls.Add(this.labSelectCountry);
            this.changeLocationGroupBox.Controls.Add(this.cboSelectCountry);
            this.changeLocationGroupBox.Controls.Add(this.label6);
            this.changeLocationGroupBox.Controls.Add(this.groupBox1);
            this.changeLocationGroupBox.Controls.Add(this.groupBox2);
            this.changeLocationGroupBox.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.changeLocationGroupBox.Location = new System.Drawing.Point(8, 248);
            this.changeLocationGroupBox.Name = "changeLocationGroupBox";
            this.changeLocationGroupBox.Size = new System.Drawing.Size(368, 256);
            this.changeLocationGroupBox.TabIndex = 33;
            this.changeLocationGroupBox.TabStop = false;
            this.changeLocationGroupBox.Text = " Change Location ";
            this.changeLocationGroupBox.Visible = false;
            // 
            // txtPerMsg
            // 
            this.txtPerMsg.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.txtPerMsg.Location = new System.Drawing.Point(136, 184);
            this.txtPerMsg.MaxLength = 50;
            this.txtPerMsg.Name = "txtPerMsg";
            this.txtPerMsg.Size = new System.Drawing.Size(224, 20);
            this.txtPerMsg.TabIndex = 44;
            this.txtPerMsg.Text = "";
            // 
            // labPerMsg
            // 
            this.labPerMsg.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPerMsg.Location = new System.Drawing.Point(8, 184);
            this.labPerMsg.Name = "labPerMsg";
            this.labPerMsg.Size = new System.Drawing.Size(120, 16);
            this.labPerMsg.TabIndex = 43;
            this.labPerMsg.Text = "Personal Message:";
            this.labPerMsg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labtimeformat
            // 
            this.labtimeformat.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labtimeformat.Location = new System.Drawing.Point(8, 120);
            this.labtimeformat.Name = "labtimeformat";
            this.labtimeformat.Size = new System.Drawing.Size(120, 16);
            this.labtimeformat.TabIndex = 42;
            this.labtimeformat.Text = "Time Format:";
            this.labtimeformat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labtimeformat.Click += new System.EventHandler(this.label3_Click);
            // 
            // cboSelectNews
            // 
            this.cboSelectNews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSelectNews.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSelectNews.Location = new System.Drawing.Point(136, 150);
            this.cboSelectNews.MaxDropDownItems = 15;
            this.cboSelectNews.Name = "cboSelectNews";
            this.cboSelectNews.Size = new System.Drawing.Size(224, 24);
            this.cboSelectNews.TabIndex = 41;
            this.cboSelectNews.Visible = false;
            // 
            // labSelNews
            // 
            this.labSelNews.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSelNews.Location = new System.Drawing.Point(8, 150);
            this.labSelNews.Name = "labSelNews";
            this.labSelNews.Size = new System.Drawing.Size(120, 16);
            this.labSelNews.TabIndex = 40;
            this.labSelNews.Text = "Select News:";
            this.labSelNews.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labSelNews.Visible = false;
            // 
            // btnLocationChangeDone
            // 
            this.btnLocationChangeDone.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLocationChangeDone.Location = new System.Drawing.Point(136, 216);
            this.btnLocationChangeDone.Name = "btnLocationChangeDone";
            this.btnLocationChangeDone.Size = new System.Drawing.Size(104, 32);
            this.btnLocationChangeDone.TabIndex = 39;
            this.btnLocationChangeDone.Text = "Save";
            this.btnLocationChangeDone.Click += new System.EventHandler(this.btnLocationChangeDone_Click);
            // 
            // btnLocationChangeCancel
            // 
            this.btnLocationChangeCancel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLocationChangeCancel.Location = new System.Drawing.Point(248, 216);
            this.btnLocationChangeCancel.Name = "btnLocationChangeCancel";
            this.btnLocationChangeCancel.Size = new System.Drawing.Size(112, 32);
            this.btnLocationChangeCancel.TabIndex = 38;
            this.btnLocationChangeCancel.Text = "Cancel";
            this.btnLocationChangeCancel.Click += new System.EventHandler(this.btnLocationChangeCancel_Click);
            // 
            // cboSelectLocation
            // 
            this.cboSelectLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSelectLocation.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSelectLocation.Location = new System.Drawing.Point(136, 56);
            this.cboSelectLocation.MaxDropDownItems = 15;
            this.cboSelectLocation.Name = "cboSelectLocation";
            this.cboSelectLocation.Size = new System.Drawing.Size(224, 24);
            this.cboSelectLocation.TabIndex = 37;
            // 
            // labSelectCity
            // 
            this.labSelectCity.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSelectCity.Location = new System.Drawing.Point(8, 56);
            this.labSelectCity.Name = "labSelectCity";
            this.labSelectCity.Size = new System.Drawing.Size(120, 16);
            this.labSelectCity.TabIndex = 36;
            this.labSelectCity.Text = "Select City:";
            this.labSelectCity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labSelectCountry
            // 
            this.labSelectCountry.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSelectCountry.Location = new System.Drawing.Point(8, 24);
            this.labSelectCountry.Name = "labSelectCountry";
            this.labSelectCountry.Size = new System.Drawing.Size(120, 16);
            this.labSelectCountry.TabIndex = 35;
            this.labSelectCountry.Text = "Select Country:";
            this.labSelectCountry.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSelectCountry
            // 
            this.cboSelectCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSelectCountry.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSelectCountry.Location = new System.Drawing.Point(136, 24);
            this.cboSelectCountry.MaxDropDownItems = 15;
            this.cboSelectCountry.Name = "cboSelectCountry";
            this.cboSelectCountry.Size = new System.Drawing.Size(224, 24);
            this.cboSelectCountry.TabIndex = 34;
            this.cboSelectCountry.SelectedIndexChanged += new System.EventHandler(this.cboSelectCountry_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDegC);
            this.groupBox1.Controls.Add(this.radioButtonDegF);
            this.groupBox1.Location = new System.Drawing.Point(136, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 32);
            this.groupBox1.TabIndex = 38;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radampm);
            this.groupBox2.Controls.Add(this.rad24hr);
            this.groupBox2.Location = new System.Drawing.Point(136, 112);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(224, 32);
            this.groupBox2.TabIndex = 38;
            this.groupBox2.TabStop = false;
            // 
            // radampm
            // 
            this.radampm.Checked = true;
            this.radampm.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radampm.Location = new System.Drawing.Point(12, 11);
            this.radampm.Name = "radampm";
            this.radampm.Size = new System.Drawing.Size(64, 16);
            this.radampm.TabIndex = 43;
            this.radampm.TabStop = true;
            this.radampm.Text = "AM/PM";
            this.radampm.CheckedChanged += new System.EventHandler(this.radampm_CheckedChanged);
            // 
            // rad24hr
            // 
            this.rad24hr.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rad24hr.Location = new System.Drawing.Point(93, 11);
            this.rad24hr.Name = "rad24hr";
            this.rad24hr.Size = new System.Drawing.Size(88, 16);
            this.rad24hr.TabIndex = 44;
            this.rad24hr.Text = "24 hrs";
            this.rad24hr.CheckedChanged += new System.EventHandler(this.rad24hr_CheckedChanged);
            // 
            // currentGroupBox
            // 
            this.currentGroupBox.Controls.Add(this.labFormat);
            this.currentGroupBox.Controls.Add(this.labTempFormat);
            this.currentGroupBox.Controls.Add(this.lblSelectedCountry);
            this.currentGroupBox.Controls.Add(this.lblCityDesc);
            this.currentGroupBox.Controls.Add(this.lblSelectedCity);
            this.currentGroupBox.Controls.Add(this.lblCountryDesc);
            this.currentGroupBox.Controls.Add(this.btnChangeLocation);
            this.currentGroupBox.Controls.Add(this.selLanguage);
            this.currentGroupBox.Controls.Add(this.labLanguage);
            this.currentGroupBox.Controls.Add(this.txtStatus);
            this.currentGroupBox.Controls.Add(this.label2);
            this.currentGroupBox.Controls.Add(this.btnUpdate);
            this.currentGroupBox.Controls.Add(this.btnSelectIndex);
            this.currentGroupBox.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentGroupBox.Location = new System.Drawing.Point(8, 32);
            this.currentGroupBox.Name = "currentGroupBox";
            this.currentGroupBox.Size = new System.Drawing.Size(368, 208);
            this.currentGroupBox.TabIndex = 34;
            this.currentGroupBox.TabStop = false;
            this.currentGroupBox.Text = "Current Settings";
            this.currentGroupBox.Enter += new System.EventHandler(this.currentGroupBox_Enter);
            // 
            // labFormat
            // 
            this.labFormat.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labFormat.Location = new System.Drawing.Point(16, 72);
            this.labFormat.Name = "labFormat";
            this.labFormat.Size = new System.Drawing.Size(68, 16);
            this.labFormat.TabIndex = 36;
            this.labFormat.Text = "Format:";
            this.labFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labTempFormat
            // 
            this.labTempFormat.Location = new System.Drawing.Point(96, 72);
            this.labTempFormat.Name = "labTempFormat";
            this.labTempFormat.Size = new System.Drawing.Size(264, 16);
            this.labTempFormat.TabIndex = 37;
            // 
            // btnSelectIndex
            // 
            this.btnSelectIndex.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectIndex.Location = new System.Drawing.Point(232, 160);
            this.btnSelectIndex.Name = "btnSelectIndex";
            this.btnSelectIndex.Size = new System.Drawing.Size(120, 38);
            this.btnSelectIndex.TabIndex = 35;
            this.btnSelectIndex.Text = "Options";
            this.btnSelectIndex.Visible = false;
            this.btnSelectIndex.Click += new System.EventHandler(this.btnSelectIndex_Click);
            // 
            // selectIndexGroupBox
            // 
            this.selectIndexGroupBox.Controls.Add(this.labSelectIndexes);
            this.selectIndexGroupBox.Controls.Add(this.indexCheckList);
            this.selectIndexGroupBox.Controls.Add(this.btnSelectIndexDone);
            this.selectIndexGroupBox.Controls.Add(this.btnSelectIndexCancel);
            this.selectIndexGroupBox.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectIndexGroupBox.Location = new System.Drawing.Point(8, 512);
            this.selectIndexGroupBox.Name = "selectIndexGroupBox";
            this.selectIndexGroupBox.Size = new System.Drawing.Size(368, 288);
            this.selectIndexGroupBox.TabIndex = 36;
            this.selectIndexGroupBox.TabStop = false;
            this.selectIndexGroupBox.Text = "Options";
            this.selectIndexGroupBox.Visible = false;
            // 
            // labSelectIndexes
            // 
            this.labSelectIndexes.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSelectIndexes.Location = new System.Drawing.Point(8, 16);
            this.labSelectIndexes.Name = "labSelectIndexes";
            this.labSelectIndexes.Size = new System.Drawing.Size(104, 16);
            this.labSelectIndexes.TabIndex = 41;
            this.labSelectIndexes.Text = "Select Indexes:";
            this.labSelectIndexes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // indexCheckList
            // 
            this.indexCheckList.CheckOnClick = true;
            this.indexCheckList.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.indexCheckList.Location = new System.Drawing.Point(8, 39);
            this.indexCheckList.Name = "indexCheckList";
            this.indexCheckList.Size = new System.Drawing.Size(352, 199);
            this.indexCheckList.TabIndex = 40;
            // 
            // btnSelectIndexDone
            // 
            this.btnSelectIndexDone.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectIndexDone.Location = new System.Drawing.Point(120, 248);
            this.btnSelectIndexDone.Name = "btnSelectIndexDone";
            this.btnSelectIndexDone.Size = new System.Drawing.Size(120, 32);
            this.btnSelectIndexDone.TabIndex = 39;
            this.btnSelectIndexDone.Text = "Save";
            this.btnSelectIndexDone.Click += new System.EventHandler(this.btnSelectIndexDone_Click);
            // 
            // btnSelectIndexCancel
            // 
            this.btnSelectIndexCancel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectIndexCancel.Location = new System.Drawing.Point(240, 248);
            this.btnSelectIndexCancel.Name = "btnSelectIndexCancel";
            this.btnSelectIndexCancel.Size = new System.Drawing.Size(120, 32);
            this.btnSelectIndexCancel.TabIndex = 38;
            this.btnSelectIndexCancel.Text = "Cancel";
            this.btnSelectIndexCancel.Click += new System.EventHandler(this.btnSelectIndexCancel_Click);
            // 
            // debugTimer
            // 
            this.debugTimer.Tick += new System.EventHandler(this.debugTimer_Tick);
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.Location = new System.Drawing.Point(296, 8);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(80, 24);
            this.btnExit.TabIndex = 37;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // comTimeFormat
            // 
            this.comTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comTimeFormat.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comTimeFormat.Location = new System.Drawing.Point(136, 112);
            this.comTimeFormat.MaxDropDownItems = 15;
            this.comTimeFormat.Name = "comTimeFormat";
            this.comTimeFormat.Size = new System.Drawing.Size(160, 24);
            this.comTimeFormat.TabIndex = 43;
            this.comTimeFormat.Visible = false;
            // 
            // WELSAVEXConnectForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(858, 847);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.selectIndexGroupBox);
            this.Controls.Add(this.currentGroupBox);
            this.Controls.Add(this.changeLocationGroupBox);
            this.Controls.Add(this.debugPanel);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "WELSAVEXConnectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Internet Weather Station";
            this.SizeChanged += new System.EventHandler(this.WELSAVEXConnectForm_SizeChanged);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.debugPanel.ResumeLayout(false);
            this.changeLocationGroupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.currentGroupBox.ResumeLayout(false);
            this.selectIndexGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread()]
		static void Main() 
		{
			// Windows Forms needs the single-threaded apartment that STAThread sets on this entry
			// thread.
			Application.Run(new WELSAVEXConnectForm());
		}

        /// <summary>
        /// Returns the response body, or an empty string when the request fails or the offline
        /// token is unknown. Callers treat an empty string as failure. Each result is also logged
        /// to the debug box txtMsg2.
        /// </summary>
        public string GetServerString(string url)
        {
            string InputLine = "";
            HttpWebResponse webResponse = null;
            try
            {
                if (internetAccess.Equals("Y"))
                {
                    System.Net.WebRequest webreq = System.Net.WebRequest.Create(url);
                    webreq.Timeout = requestTimeout;
                    webResponse = (HttpWebResponse)webreq.GetResponse();
                    Stream resStream = webResponse.GetResponseStream();
                    // The true argument lets the reader pick the encoding from a byte-order mark
                    // when one is present.
                    StreamReader sReader = new StreamReader(resStream, true);
                    InputLine = sReader.ReadToEnd();

                    sReader.Close();
                    resStream.Close();
                    webResponse.Close();
                    // The reader, stream and response are closed before the request is aborted, so
                    // the connection is released even when the body was read in full.
                    webreq.Abort();
                    webreq = null;
                    webResponse = null;
                    resStream = null;
                    sReader = null;
                }
                else
                {
                    InputLine = "";
                    // Offline mode: the url is a token that picks canned records. An unmatched
                    // token leaves InputLine empty, which reads as a failed request.
                    switch (url)
                    {
                        case "WELSAVEXUpdate":
                            // Records are separated by \n and use the same pipe-wrapped fields as
                            // a server reply, so WELSAVEXUpdate parses them unchanged.
                            InputLine += "|WEATHER0||DAY||0||LOW||99||HIGH||99||CODE||^cloud^||TEMP||99|\n";
                            InputLine += "|WEATHER1||DAY||1||LOW||99||HIGH||99||CODE||^sun^|\n";
                            InputLine += "|WEATHER2||DAY||2||LOW||99||HIGH||99||CODE||^sun^|\n";
                            InputLine += "|WEATHER3||DAY||3||LOW||99||HIGH||99||CODE||^sun^|\n";
                            InputLine += "|WEATHER4||DAY||4||LOW||99||HIGH||99||CODE||^sun^|\n";
                            InputLine += "|MSG0||TEXT||AAAAAAAAAAAAAAAAAAAAAAAAAAAAAA.|\n";
                            InputLine += "|MSG1||TEXT||BBBBBBBBBBBBBBBBBBBBBBBBBBBBBB.|\n";
                            InputLine += "|MSG2||TEXT||CCCCCCCCCCCCCCCCCCCCCCCCCCCCCC.|\n";
                            InputLine += "|MSG3||TEXT||DDDDDDDDDDDDDDDDDDDDDDDDDDDDDD.|\n";
                            InputLine += "|MSG4||TEXT||EEEEEEEEEEEEEEEEEEEEEEEEEEEEEE.|\n";
                            InputLine += "|MSG5||TEXT||FFFFFFFFFFFFFFFFFFFFFFFFFFFFFF.|\n";
                            InputLine += "|MSG6||TEXT||GGGGGGGGGGGGGGGGGGGGGGGGGGGGGG.|\n";
                            InputLine += "|MSG7||TEXT||HHHHHHHHHHHHHHHHHHHHHHHHHHHHHH.|\n";
                            break;
                        case "selectIndexURL":
                            // The index list is one record with no newline, because setOption
                            // parses the whole reply as a single list instead of splitting it into
                            // lines.
                            InputLine += "|Option 1|";
                            InputLine += "|Option 2|";
                            break;
                        case "selectNewsURL":
                            InputLine += "|ITALY_NEWS||Option 1|\n";
                            InputLine += "|EUROPE_NEWS||Option 2|";
                            break;
                        case "selectCountryURL":
                            InputLine += "|COUNTRY1||Country 1|\n";
                            InputLine += "|COUNTRY2||Country 2|\n";
                            InputLine += "|COUNTRY3||Country 3|\n";
                            InputLine += "|COUNTRY4||Country 4|";
                            break;
                        case "selectLocationURL":
                            InputLine += "|BAXX0001||City 1|\n";
                            InputLine += "|BAXX0002||City 2|\n";
                            InputLine += "|BAXX0003||City 3|\n";
                            InputLine += "|BAXX0004||City 4|";
                            break;
                    } // end switch(url)
                }
                // The log is wiped once it passes 2000 characters, so it can hold somewhat more
                // than 2000 after the next entry is prepended.
                if (txtMsg2.Text.Length > 2000)
                {
                    txtMsg2.Text = "";
                }
                // Newest entry first; the \n to \r\n change lets the multiline TextBox show each
                // record on its own line.
                txtMsg2.Text = "*****************" + System.DateTime.Now + "*****************\r\n" + InputLine.Replace("\n", "\r\n") + "\r\n" + txtMsg2.Text;
            } // end try
            catch (Exception e1)
            {
                // Exception texts pile up in txtExceptionStr for the whole session. InputLine
                // keeps whatever it held before the failure.
                txtExceptionStr += " " + e1.ToString();
                addMsg("GetServerString Exception :" + e1.ToString());
                // webResponse is still set only if the exception came after GetResponse and before
                // the normal close, so this releases that connection.
                if (webResponse != null) webResponse.Close();
            } // end catch

            return InputLine;
        }

		/// <summary>
		/// Weather is always requested. News and indexes are requested together, only when
		/// HasMessage reports a message-capable device.
		/// </summary>
		private bool GetMessageFromServer()
		{
			bool hasMessage = HasMessage() ;
			return GetMessageFromServer(true, hasMessage,hasMessage) ;
		}
		/// <summary>
		/// Fetches one update, trying servers until one succeeds or allServerURL.Count attempts
		/// have been made; with three URLs, at most three requests are made. It returns false when
		/// another fetch is already running, and that case also counts as a failure in status and
		/// connectFail.
		/// </summary>
		private bool GetMessageFromServer(bool pWeatherFlag, bool pNewsFlag, bool pIndexFlag)
		{
			bool ret = false ;
			addMsg("msgBox.IsReceivingMsg() = " + msgBox.IsReceivingMsg()) ;
			// The personal message is pushed to msgBox on every call, even when the fetch is
			// skipped because another one is running.
			msgBox.setPersonalMessage(txtPerMsg.Text);
			if (!msgBox.IsReceivingMsg())
			{
				addMsg("GetMessageFromServer - start") ;
				// Marks msgBox as receiving so a manual update and a timer tick cannot run two
				// fetches at once; the mark is cleared after the server loop.
				msgBox.SetReceiveMsg(true) ; 
				connectTotal ++ ; 
				SetStatus(msgConnecttoInternet) ; 
				int idx = 0 ; 
				Cursor.Current = Cursors.WaitCursor;
				// LDATA lists the wanted sections as letters. For example, weather plus news with
				// a newsId set and no index list gives "WN".
				string locData = "" ; 
				if (pWeatherFlag)
				{
					locData += "W" ;
				}
				if (pNewsFlag && newsId != "")
				{
					locData += "N";
				}
				if (pIndexFlag && selectedIndexList != "")
				{
					locData += "I";
				}

				while (!ret)
				{
					if (currentServerURL == "")
					{
						currentServerURL = GetNextServerURL() ; 
					}
					// ranNum is the current time, so each request URL differs from the last.
					string requestURL = "http://" + currentServerURL + "/GetMessageServer.aspx?" + "LDATA=" + locData + "&LCODE=" + locationID + "&LUNIT=" + degreeFormat + "&NEWSMSGPKG=" + newsMsgPkg + "&IDXMSGPKG=" + idxMsgPkg + "&ranNum=" + DateTime.Now ; 
					if (pIndexFlag)
					{
						if (selectedIndexList != "")
						{
							// Ampersands are dropped and spaces become underscores so names cannot
							// break the query string; "|Air & Sea|" becomes "|Air__Sea|".
							requestURL += "&indexList=" + selectedIndexList.Replace("&","").Replace(" ","_");
						}
					}
					// newsid depends on HasMessage and newsId only, not on pNewsFlag.
					if (HasMessage())
					{
						if (newsId != "")
						{
							requestURL += "&newsid=" + newsId ;
						}
					}
					ret = WELSAVEXUpdate(requestURL) ; 
					if (!ret)
					{
						// Clearing the URL makes the next pass take a different server from
						// GetNextServerURL.
						currentServerURL = "" ; 
					}
					idx ++ ;
					// idx counts attempts, not successes, so the loop ends after one try per
					// listed server even if GetNextServerURL wraps around.
					if (idx >= allServerURL.Count)
					{
						break ; 
					}
				}
				msgBox.SetReceiveMsg(false) ; 
			}
			else
			{
				addMsg("GetMessageFromServer is receiving message. abort.") ;
			}

			if (ret)
			{
				SetStatus(msgConnecttoInternetCompleted);
			}
			else
			{
				connectFail ++ ; 
				SetStatus(msgConnecttoInternetFailed);
			}

			return ret ; 
		} // end GetMessageFromServer() 
		
        private void SetStatus(string statusMsg)
        {
            txtStatus.Text = statusMsg;
        }

        /// <summary>
        /// Parses one reply into msgBox. The temp cache is cleared first, then each \n-separated
        /// line is either an ADMIN command or a data line for msgBox.SetData. Returns false on an
        /// empty reply or any parse exception, which makes the caller move on to the next server;
        /// lines already fed to msgBox stay there.
        /// </summary>
        private bool WELSAVEXUpdate(string url)
        {
			addMsg(url);
			if (internetAccess.Equals("N"))
			{
				// Offline mode ignores the built URL and asks for the canned update records.
				url = "WELSAVEXUpdate" ; 
			}
            string InputLine = GetServerString(url);
			if (InputLine != "")
			{
				try
				{
					msgBox.ClearTempCache();
					msgBox.SetTimeFormat(timeFormat) ;
					string[] lvItems = InputLine.Split('\n');
					for (int i1=0; i1<lvItems.Length; i1++)
					{
						string[] itemDtls = CollectionUtilLight.JsListToArray(lvItems[i1]);
						bool hasCommand = false ; 

						// ADMIN lines need at least three fields. Shorter lines, including the
						// empty one after a trailing newline, go to msgBox as data.
						if (itemDtls.Length >= 3)
						{
							if (itemDtls[0] == "ADMIN")
							{
								// ADMIN||INTERVAL||2||WEATHER||INTERVAL||2||MESSAGE||INTERVAL||0||LOG||0|
								for (int j1 = 1 ; j1 < itemDtls.Length ; j1+= 2)
								{
									// Keys are read at positions 1, 3, 5 and so on, each with its
									// value at the next position. Unknown keys still use up a
									// pair. A recognised key in the last position indexes past the
									// array, and the exception makes the whole update return
									// false.
									switch(itemDtls[j1])
									{
										case "INTERVAL" :
                                            // The server gives the interval in seconds and the
                                            // timer takes milliseconds, so 2 becomes 2000. An
                                            // interval of 0 leaves the timer as it is.
                                            int interval = int.Parse(itemDtls[j1+1]) ;
                                            if (interval > 0)
                                                connectServerTimer.Interval =  interval * 1000 ; 
											break ; 
										case "LUNIT" :
											// LUNIT from the server sets msgBox's temperature unit
											// directly, without changing degreeFormat or the
											// config.
											msgBox.SetDegreeFormatTemp(itemDtls[j1+1]) ;
											break ; 
									}
								}
								// Command lines are never passed to msgBox.
								hasCommand = true ; 
							}
						}
						if (!hasCommand)
						{
							msgBox.SetData(lvItems[i1]) ;
							// Flags msgBox to rebuild from the temp cache after at least one data
							// line arrived.
							msgBox.ForceUpdateFromTempChache = true ;
						}
					}
				} 
				catch
                {
                    return false;
                }
                // GetMessageFromServer replaces this status with its own completion text right
                // after this returns true.
                SetStatus(msgTransferCompleted);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Positive when pTime1 is later; 12:01:30 minus 12:00:00 gives 90.
        /// </summary>
        private double timeDiffSecond(DateTime pTime1, DateTime pTime2)
        {
            TimeSpan dif = pTime1 - pTime2;
            return dif.TotalSeconds;

        }
      
		
		/// <summary>
		/// Device loop. The timer is stopped early in each tick so slow work cannot overlap the
		/// next tick, and every exit path restarts it. Steps in order: refresh the UI, watch the
		/// WeatherTray process, return if a panel is open, set the tray icon from registry
		/// freshness, wait while Weather.bin or an expired timestamp exists, handle a manual
		/// update, apply the force/new-content/scroll rules, then write msgBox to the device.
		/// </summary>
		private void loopMessageTimer_Tick(object sender, System.EventArgs e)
		{
            try
            {
                #region UI display related
                // Registry flags come from HKCU\SOFTWARE\WeatherTray; a missing value reads as "".
                string deviceConnectedStr = GetRegistry("Device_Connected");

                if (deviceConnectedStr == "1")
                {
                    currentGroupBox.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("CurrentSettings") + " : " + getModelNo();
                    System.Diagnostics.Process[] localByNameCollection = System.Diagnostics.Process.GetProcessesByName("WeatherTray");
                    // The size check and the data-file counter run only when exactly one
                    // WeatherTray process exists. None triggers a restart; two or more trigger
                    // nothing.
                    if (localByNameCollection.Length == 1)
                    {
                        // WeatherTray is restarted when its virtual size is under 20,000,000 bytes
                        // or its private size is under 1,000,000 bytes.
                        if (localByNameCollection[0].VirtualMemorySize < 20000000 || localByNameCollection[0].PrivateMemorySize < 1000000)
                        {
                            Console.WriteLine("WeatherTray has Invalid size. Time = " + DateTime.Now);
                            ((WELSAVEXConnectI)parentForm).RestartWeatherTray();
                        }
                        // When the data file lingers through five ticks in a row while the device
                        // is connected, WeatherTray is restarted and the counter goes back to 0.
                        // A tick without the file starts the count again.
                        if (!dataFileExists())
                        {
                            checkDataFileCounter = 0;
                        }
                        else
                        {
                            checkDataFileCounter = checkDataFileCounter + 1;
                            Console.WriteLine("checkDataFileCounter = " + checkDataFileCounter + ", Time = " + DateTime.Now);
                            if (checkDataFileCounter >= 5)
                            {
                                checkDataFileCounter = 0;
                                ((WELSAVEXConnectI)parentForm).RestartWeatherTray();
                            }
                        }


                    }
                    else
                    {
                        if (localByNameCollection.Length == 0)
                        {
                            ((WELSAVEXConnectI)parentForm).RestartWeatherTray();
                        }
                    }
                }
                else
                {
                    currentGroupBox.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("CurrentSettings") + " : ---";
                }

                // The news, index and personal-message controls show only for a message-capable
                // device that reports being connected.
                if (!HasMessage())
                {
                    btnSelectIndex.Visible = false;
                    labSelNews.Visible = false;
                    cboSelectNews.Visible = false;
                    labPerMsg.Visible = false;
                    txtPerMsg.Visible = false;
                }
                else
                {
                    if (deviceConnectedStr == "1")
                    {
                        btnSelectIndex.Visible = true;
                        labSelNews.Visible = true;
                        cboSelectNews.Visible = true;
                        labPerMsg.Visible = true;
                        txtPerMsg.Visible = true;
                    }
                    else
                    {
                        btnSelectIndex.Visible = false;
                        labSelNews.Visible = false;
                        cboSelectNews.Visible = false;
                        labPerMsg.Visible = false;
                        txtPerMsg.Visible = false;
                    }
                }
                // Stopping here keeps ticks from piling up while this tick waits on the registry,
                // the network or the device.
                loopMsgTimerStart(false);

                if (txtMsgBoxContent.Text.Length > 2000)
                {
                    txtMsgBoxContent.Text = "";
                }

                // Debug view of msgBox's current content, replaced on each tick.
                txtMsgBoxContent.Text = msgBox.ToString();
                #endregion UI Display related 

                // An open option panel pauses all device and network work until setOption("")
                // clears interfaceBusy.
                if (interfaceBusy)
                {
                    loopMsgTimerStart(true);
                    return;
                }
                else
                {
                    bool timeStampExpired = false;
                    string timeStamp = GetRegistry("TimeStamp");
                    if (timeStamp != "")
                    {
                        // The timestamp's first eight characters are split 4/2/2 with slashes, and
                        // the nine characters from position 8 are appended. The value must
                        // therefore be at least 17 characters long, and a shorter or unparsable
                        // one throws, ending the tick in the catch.
                        string ts = timeStamp.Substring(0, 4) + "/" + timeStamp.Substring(4, 2) + "/" + timeStamp.Substring(6, 2) + timeStamp.Substring(8, 9);

                        System.DateTime lTS = System.DateTime.Parse(ts);

                        // A device timestamp older than 60 seconds counts as stale.
                        if (timeDiffSecond(System.DateTime.Now, lTS) > 60) 
                        {
                            timeStampExpired = true;
                        }
                    }
                    else
                    {
                        // An empty or missing timestamp also counts as stale.
                        if (timeStamp == "")
                        {
                            timeStampExpired = true;
                        }
                    }
                    // The connected icon needs both a fresh timestamp and a connection flag other
                    // than "0"; an empty flag passes this test.
                    if (!timeStampExpired && deviceConnectedStr != "0")
                    {
                        trayIcon.Icon = connectedIcon;
                    }
                    else
                    {
                        trayIcon.Icon = disconnectedIcon;
                    }

                    addMsg("dataFile exists1=" + dataFileExists());
                    // A Weather.bin still present means the previous file has not been consumed,
                    // so nothing new is written this tick.
                    if (dataFileExists())
                    {
                        addMsg(System.DateTime.Now + ": Datafile Exists.");
                        loopMsgTimerStart(true);
                        return;
                    }
                    

                    if (timeStampExpired)
                    {
                        addMsg("Time Stamp Expired! timestamp = " + timeStamp);
                        loopMsgTimerStart(true);
                        return;
                    }

                    // Lets msgBox rotate its loop content before a possible send, based on whether
                    // the device takes messages.
                    msgBox.refreshMsgToLoopMsg(HasMessage());
                    // The registry flag forces a fetch and a send. This code does not reset it, so
                    // each tick repeats the fetch while it stays "1".
                    if (GetRegistry("Manual_Update") == "1")
                    {
                        forceUpdate = true;
                        GetMessageFromServer();
                    }
                    // A fetch in progress blocks sending so msgBox is not read while it is being
                    // filled.
                    if (msgBox.IsReceivingMsg())
                    {
                        addMsg("msgBox is receiving.");
                        loopMsgTimerStart(true);
                        return;
                    }

                    // A forced update skips every check below and goes straight to sending.
                    if (forceUpdate)
                    {
                        forceUpdate = false;
                    }
                    else
                    {
                        if (HasMessage())
                        {
                            addMsg("chk1 now=" + System.DateTime.Now + " lastScollingCompleteTime=" + lastScollingCompleteTime + " scroll_completed=" + GetRegistry("Scroll_Completed"));
                            
                            // For message devices, content that is not new falls through and is
                            // sent again.
                            if (!msgBox.isNewContent())
                            {
                            }
                            else
                            {
                                // New content waits while the device reports scrolling not
                                // finished, but only for 600 seconds after the last send. 300
                                // seconds after a send it waits; 700 seconds after, it sends
                                // anyway.
                                if (GetRegistry("Scroll_Completed") == "0")
                                {
                                    if (timeDiffSecond(System.DateTime.Now, lastScollingCompleteTime) < 600)
                                    {
                                        if (isDebug == "Y")
                                        {
                                            addMsg("Scroll not Completed lastScollingCompleteTime = " + lastScollingCompleteTime);
                                        }
                                        loopMsgTimerStart(true);
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            addMsg("chk2 now=" + System.DateTime.Now + " lastScollingCompleteTime=" + lastScollingCompleteTime + " scroll_completed=" + GetRegistry("Scroll_Completed"));
                            // Devices without messages are written only when msgBox reports new
                            // content.
                            if (!msgBox.isNewContent())
                            {
                                loopMsgTimerStart(true);
                                return;
                            }
                        }
                    }
                    // A null array means msgBox had nothing to turn into device data, so no file
                    // is written.
                    msgChars = devConnector.GetCharArrayFromMessage(msgBox);
                    if (msgChars != null)
                    {
                        SetStatus(msgUpdatingDevice);
                        addMsg("[WELSAVEX_CONNET_FORM] send cached message to device currentIdx=" + msgBox.getMsgIdx() + " of " + msgBox.NewsCount());
                        devConnector.SendToDeviceAsFile(msgChars);
                        // Starts the 600-second scroll wait used by the checks above.
                        lastScollingCompleteTime = System.DateTime.Now;
                        SetStatus(msgReady);
                    }
                    else
                    {
                        addMsg("msgChar is null. getting message from browswr");
                    }
                }
            }
            catch (Exception e1)
            {
                // After an exception, execution still reaches the restart below, so one failure
                // does not stop the loop.
                addMsg("loopMessageTimer_Tick Exception"); 
                Console.WriteLine(e1);
            }
            // Early returns skip this reset, so content stays marked new until a tick actually
            // reaches this point.
            msgBox.setIsNewContent(false);
            loopMsgTimerStart(true);
            addMsg("dataFile exists2=" + dataFileExists());
            
		} // end loopMessageTimer_Tick

        /// <summary>
        /// CreateSubKey opens the key, creating it if it is missing. Concatenating with "" turns a
        /// missing value into an empty string and any other value into its ToString text.
        /// </summary>
        private string GetRegistry(string pKey)
        {
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\WeatherTray\\");
            string retVal = "";
            if (regKey != null)
            {
                try
                {
                    retVal = "" + regKey.GetValue(pKey);
                }
                finally
                {
                    regKey.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// The device file lives in the startup folder, the same path given to devConnector in
        /// Form1_Load.
        /// </summary>
        private Boolean dataFileExists()
        {
            String dataFile = Application.StartupPath + "\\Weather.bin" ;
            return File.Exists(dataFile);
        }

		/// <summary>
		/// Server poll. Exceptions are only logged, and the timer keeps running.
		/// </summary>
		private void connectServerTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				addMsg("connectServerTimer_Tick - start " + DateTime.Now) ;
				GetMessageFromServer();
				addMsg("connectServerTimer_Tick - end") ;
				// For devices without messages, the next loop tick sends the fresh data at once
				// instead of waiting for new-content detection.
				if (!HasMessage())
				{
					forceUpdate = true ; 
					addMsg("for 180, update clock immediately");
				}
			}
			catch
			{
				addMsg("connectServerTimer_Tick Exception");
			}
		}

		/// <summary>
		/// Turns on server polling at the connectServerTimer interval.
		/// </summary>
		private void btnConnectToServer_Click(object sender, System.EventArgs e)
		{
			connectServerTimer.Enabled = true ; 
		}

		/// <summary>
		/// Resets the status text once, then turns itself off.
		/// </summary>
		private void statusTimer_Tick(object sender, System.EventArgs e)
		{
			SetStatus(msgReady);
			statusTimer.Enabled = false ; 
		}

		/// <summary>
		/// Debug log with the newest entry on top, wiped once it passes 2000 characters.
		/// </summary>
		private void addMsg(string str)
		{
			if (txtMsg.Text.Length > 2000)
			{
				txtMsg.Text = "" ;
			}
			txtMsg.Text = str + "\r\n" + txtMsg.Text ; 
		}


		private void button1_Click_1(object sender, System.EventArgs e)
		{
			txtMsg.Text = "" ; 
		}

        private string getLocationID(string lvcountry, string lcCity)
        {
            return "";
        } // end getLocationID

        private void init_country()
        {
            Hashtable tempHash = new Hashtable();
            ArrayList countryNameList = new ArrayList();

        } // end init_country()
		
		/// <summary>
		/// LoadConfig runs first because it sets isDebug, the timer intervals and the server list
		/// that later steps use. The width fits the settings box plus margins: 368 + 2 × 8 + 5 =
		/// 389. Without a saved location the user is prompted and neither timer starts.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			bool configLoaded = LoadConfig() ; 
			devConnector.SetDebug(isDebug) ;
			devConnector.SetOutputFilePath(Application.StartupPath + "\\Weather.bin");
			Width = currentGroupBox.Width + (currentGroupBox.Left * 2) + 5 ; 
			if (isDebug == "N")
			{
				debugPanel.Visible = false ;
				Height = startUpHeight ; 
				FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			}
			else
			{
				FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			}

			if (!configLoaded)
			{
				MessageBox.Show(msgPleaseSelectYourCountry) ;
			}
			else
			{
				// The first fetch runs before the timers start, so the first loop tick already has
				// data.
				GetMessageFromServer() ;
				connectServerTimer.Enabled = true;
				connectServerTimer.Start();
				loopMsgTimerStart(true);
			}

            // Runs on both branches, after the handle exists.
            RemoveMenuItems(this.Handle);
		} // end Form1_Load

		/// <summary>
		/// Batch write. Each pair's PairValue names an element tag and PairDesc becomes that
		/// element's text; only the first match is changed. A missing tag makes the first node null
		/// and the assignment throws. The file is loaded and saved once for the whole batch.
		/// </summary>
		private void WriteConfig(ValueDescPairList vdpList)
		{
			XmlDocument doc = new XmlDocument();
			// With a null resolver, external DTDs and entities in the file are not fetched.
			doc.XmlResolver = null;
			doc.Load(xmlConfigPath);
          
            for (int j = 0 ; j < vdpList.Count ; j ++)
            {
                ValueDescPair vdp1 = vdpList.GetPair(j); 
                XmlNodeList lvXmlNodeList = doc.GetElementsByTagName(vdp1.PairValue);
                lvXmlNodeList[0].InnerText = vdp1.PairDesc;
            }
			doc.Save(xmlConfigPath);
		} // end WriteConfig

		/// <summary>
		/// Single write. Each call reloads and resaves the whole file, so several calls in a row
		/// mean several full rewrites.
		/// </summary>
		private void WriteConfig(string xmlNodeConf, string str)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(xmlConfigPath);
          
			XmlNodeList lvXmlNodeList = doc.GetElementsByTagName(xmlNodeConf);
			lvXmlNodeList[0].InnerText = str;
          
			doc.Save(xmlConfigPath);
		} // end WriteConfig

		/// <summary>
		/// Reads the config into fields and controls and returns true only when locationId is
		/// non-empty. All elements except isDebug and internetAccess are required: a missing one
		/// makes the indexer return null and the read throws. Language and labels load first, which
		/// needs parentForm.
		/// </summary>
		private bool LoadConfig()
		{
            systemLanguage = getDefaultLanguage();
			LoadFormLabel();
			bool ret = false ; 
			XmlTextReader r = new XmlTextReader(xmlConfigPath);
			r.XmlResolver = null;
			
			XmlDocument doc=new XmlDocument();
			doc.Load(r);
			r.Close();

			XmlNodeList locationIds = doc.GetElementsByTagName("locationId");
			if (locationIds[0].InnerText != "")
			{
				ret = true ;
				locationID = locationIds[0].InnerText ; 
			}
			
			XmlNodeList countryIds = doc.GetElementsByTagName("countryId");
			countryId = countryIds[0].InnerText ; 

			XmlNodeList countryDescs = doc.GetElementsByTagName("countryDesc");
			lblSelectedCountry.Text = countryDescs[0].InnerText ; 
			
			
			XmlNodeList locationDescs = doc.GetElementsByTagName("locationDesc");
			locationDesc = locationDescs[0].InnerText ; 
			lblSelectedCity.Text = locationDescs[0].InnerText ; 
			
			XmlNodeList selectedNewsIds = doc.GetElementsByTagName("selectedNewsId");
			newsId = selectedNewsIds[0].InnerText ; 

			XmlNodeList selectedIndexLists = doc.GetElementsByTagName("selectedIndexList");
			selectedIndexList = selectedIndexLists[0].InnerText ; 
			
			XmlNodeList serverURLs = doc.GetElementsByTagName("serverURL");
			// Split on ';': "a;b" gives two hosts, and an empty element gives one empty host. The
			// entries are appended without clearing the list.
			string[] serverURLEntries = serverURLs[0].InnerText.Split(';');
			for (int i2 =0 ; i2 < serverURLEntries.Length ; i2++)
			{
				allServerURL.Add(serverURLEntries[i2]);
			}

			XmlNodeList requestTimeoutLs = doc.GetElementsByTagName("requestTimeout");
			requestTimeout = Int32.Parse(requestTimeoutLs[0].InnerText);

			XmlNodeList newsMsgPkgLs = doc.GetElementsByTagName("newsMsgPkg");
			// Int16.Parse limits both package numbers to the range -32768 to 32767.
			newsMsgPkg = Int16.Parse(newsMsgPkgLs[0].InnerText);

			XmlNodeList idxMsgPkgLs = doc.GetElementsByTagName("idxMsgPkg");
			idxMsgPkg = Int16.Parse(idxMsgPkgLs[0].InnerText);

			ArrayList langList = ((SoftwareUpdaterI)parentForm).getLanguageList();
			for (int i2 = 0 ; i2 < langList.Count ; i2++)
			{
				allLangSelect.Add(langList[i2]);
				selLanguage.Items.Add(langList[i2]);
				if (systemLanguage == (string)langList[i2])
				{
					// Setting SelectedIndex fires selLanguage_SelectedIndexChanged, but
					// systemLanguage already matches, so nothing is rewritten.
					selLanguage.SelectedIndex = i2 ; 
				}
			}

			XmlNodeList degreeFormatLs = doc.GetElementsByTagName("degreeFormat");
			degreeFormat = degreeFormatLs[0].InnerText;

			XmlNodeList timeFormatLs = doc.GetElementsByTagName("timeFormat");
			timeFormat = timeFormatLs[0].InnerText;

			XmlNodeList connectintervalLs = doc.GetElementsByTagName("connectinterval");
			connectServerInterval = Double.Parse(connectintervalLs[0].InnerText );
			// Seconds, fractions included: 2.5 gives 2500 ms.
			connectServerTimer.Interval = (int) (connectServerInterval * 1000) ; 

			XmlNodeList optionServerURLLs = doc.GetElementsByTagName("optionServerURL");
			optionServerURL = optionServerURLLs[0].InnerText ; 

			XmlNodeList deviceloopintervalLs = doc.GetElementsByTagName("deviceloopinterval");
			deviceloopinterval = Double.Parse(deviceloopintervalLs[0].InnerText);
			// Seconds to milliseconds: 4 gives 4000. A result below 1 is rejected by the Timer's
			// Interval setter.
			loopMessageTimer.Interval =(int) (deviceloopinterval * 1000) ; 

			// Any value other than "c" is shown as Fahrenheit.
			if (degreeFormat == "c")
			{
				radioButtonDegC.Checked = true ; 
				labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Celsius") ;
			}
			else
			{
				radioButtonDegF.Checked = true ; 
				labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Fahrenheit") ;
			}

			// Any value other than "24hrs" selects AM/PM.
			if (timeFormat == "24hrs")
			{
				rad24hr.Checked=true ; 
				radampm.Checked = false ; 
			}
			else
			{
				radampm.Checked = true ; 
				rad24hr.Checked = false ; 
			}


			XmlNodeList lvisDebug = doc.GetElementsByTagName("isDebug");
			// Optional elements; when absent, the field defaults "N" and "Y" remain.
			if (lvisDebug.Count > 0)
			{
				isDebug = lvisDebug[0].InnerText ; 
			}

			XmlNodeList lvinternetAccess = doc.GetElementsByTagName("internetAccess");
			if (lvinternetAccess.Count > 0)
			{
				internetAccess = lvinternetAccess[0].InnerText ; 
			}

			XmlNodeList lvPerMsgXmlNodeList = doc.GetElementsByTagName("personalmessage");
			txtPerMsg.Text = lvPerMsgXmlNodeList[0].InnerText;

			return ret ; 
		} // end LoadConfig 

		/// <summary>
		/// Saves a new language and relabels both this form and the parent. Choosing the current
		/// language does nothing.
		/// </summary>
		private void selLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			addMsg("selLanguage=" + selLanguage.SelectedItem) ; 
			string selectedLanguage = (string)selLanguage.SelectedItem;
			if (systemLanguage != selectedLanguage )
			{
				systemLanguage =selectedLanguage ;
				WriteConfig("language", systemLanguage);
				LoadFormLabel() ; 
				((WELSAVEXConnectI)parentForm).LoadFormLabel();
			}
		}

		/// <summary>
		/// Opens the config file on its own, so it can run before LoadConfig has read anything.
		/// </summary>
		public string getDefaultLanguage() 
		{
			XmlTextReader r = new XmlTextReader(xmlConfigPath);
			r.XmlResolver = null;
			
			XmlDocument doc=new XmlDocument();
			doc.Load(r);

			XmlNodeList languages = doc.GetElementsByTagName("language");
			r.Close();
			return languages[0].InnerText;
		}

		/// <summary>
		/// Hands out the URL at the current index and advances it, then moves that URL to the
		/// front. With [A,B,C]: the first call gives A; the next gives B and the list becomes
		/// [B,A,C]; the next gives C and it becomes [C,B,A]. With an empty list the indexer throws.
		/// </summary>
		private string GetNextServerURL()
		{
			string retVal = "" ; 
			if (nextServerURLIndex < allServerURL.Count && nextServerURLIndex != -1)
			{
				// do nothing
			}
			else
			{
				nextServerURLIndex = 0 ; 
			}
			retVal = (string) allServerURL[nextServerURLIndex];
			nextServerURLIndex ++ ;
			WriteServerURL() ; 
			return retVal ; 
		}
		
		/// <summary>
		/// Persists the list order as one ';'-joined string in serverURL.
		/// </summary>
		private void WriteServerURL()
		{
			if (nextServerURLIndex > 0)
			{
				// move this to first element
				string tempUrl = (string) allServerURL[nextServerURLIndex -1];
				allServerURL.RemoveAt(nextServerURLIndex - 1);
				allServerURL.Insert(0, tempUrl);
			}
			string writeString = "";
			for (int i = 0 ; i < allServerURL.Count ; i ++)
			{
				if (writeString != "")
				{
					writeString += ";" ; 
				}
				writeString += allServerURL[i];
			}
			WriteConfig("serverURL", writeString) ; 
		}

        /// <summary>
        /// Supplies the tray icon and both images. Must be called before the first loop tick, which
        /// assigns trayIcon.Icon.
        /// </summary>
        public void SetTrayIcon(NotifyIcon trayIcon, Icon connectedIcon, Icon disconnectedIcon)
        {
            this.connectedIcon = connectedIcon;
            this.disconnectedIcon = disconnectedIcon;
            this.trayIcon = trayIcon;
        }

        /// <summary>
        /// The radio buttons are reset to the saved format first, so an earlier cancelled edit does
        /// not carry over.
        /// </summary>
        private void btnChangeLocation_Click(object sender, System.EventArgs e)
        {
            if (degreeFormat == "c")
            {
                radioButtonDegC.Checked = true;
            }
            else
            {
                radioButtonDegF.Checked = true;
            }
            setOption("CHANGE_LOCATION");
        }

		/// <summary>
		/// Debug mode keeps the form at its full designer height.
		/// </summary>
		private void ChangeHeight(int newHeight)
		{
			if (isDebug != "Y")
			{
				Height = newHeight ; 
			}
		} // end ChangeHeight

		/// <summary>
		/// Switches between the change-location panel, the index panel and none ("") after hiding
		/// both. Opening a panel sets interfaceBusy and disables manual update; only "" undoes
		/// both.
		/// </summary>
		private void setOption(string optionString)
		{
			changeLocationGroupBox.Visible = false ;
			selectIndexGroupBox.Visible = false ;
			switch(optionString)
			{
				case "CHANGE_LOCATION" :
					interfaceBusy = true ; 
					btnUpdate.Enabled = false;
					int cboSelectCountryIndex = -1 ; 
					int cboSelectNewsIndex = -1 ; 
					changeLocationGroupBox.Visible = true ;
					// In offline mode the token below replaces this URL.
					string countryListURL = "http://" + optionServerURL + "/getOptionString.aspx?optionId=COUNTRY_LIST&ranNum=" + DateTime.Now ; 
					if (internetAccess.Equals("N"))
					{
						countryListURL = "selectCountryURL" ; 
					}
					selectCountryJsList = GetServerString(countryListURL);
					if (selectCountryJsList != "")
					{
						selectCountryPairedJsList = selectCountryJsList.Split('\n');
						cboSelectCountry.Items.Clear();
						countryValueDescPairList.ClearAll();
						for (int j = 0 ; j < selectCountryPairedJsList.Length ; j ++)
						{
							string[] vdPair = CollectionUtilLight.JsListToArray(selectCountryPairedJsList[j]);
							cboSelectCountry.Items.Add(vdPair[1] == null ? "" : vdPair[1] );
							countryValueDescPairList.AddValueDescPair(selectCountryPairedJsList[j]);
							// The saved countryId picks the entry; with no match the first entry
							// is used.
							if (countryId == (vdPair[0] == null ? "" : vdPair[0]))
							{
								cboSelectCountryIndex = j ; 
							}
						}
						if (cboSelectCountry.Items.Count >0  && cboSelectCountryIndex < 0) 
						{
							cboSelectCountryIndex = 0 ;
						}
						// Setting this fires cboSelectCountry_SelectedIndexChanged, which loads
						// the city list for that country.
						cboSelectCountry.SelectedIndex = cboSelectCountryIndex;
					}
					else
					{
						SetStatus(msgChangeCannotBeDone);
					}

					string newsListURL = "http://" + optionServerURL + "/getOptionString.aspx?optionId=NEWS_LIST&ranNum=" + DateTime.Now ; 
					if (internetAccess.Equals("N"))
					{
						newsListURL = "selectNewsURL" ; 
					}
					selectNewsJsList = GetServerString(newsListURL);
					if (selectNewsJsList != "")
					{
						selectNewsPairedJsList = selectNewsJsList.Split('\n');
						cboSelectNews.Items.Clear();
						newsValueDescPairList.ClearAll();
						cboSelectNews.Items.Add("---");
						// The empty pair at index 0 makes "---" mean no news, so a save with it
						// clears newsId.
						newsValueDescPairList.AddValueDescPair("","");
						for (int j = 0 ; j < selectNewsPairedJsList.Length ; j ++)
						{
							string[] vdPair = CollectionUtilLight.JsListToArray(selectNewsPairedJsList[j]);
							cboSelectNews.Items.Add(vdPair[1] == null ? "" : vdPair[1] );
							newsValueDescPairList.AddValueDescPair(selectNewsPairedJsList[j]);
							if (newsId == (vdPair[0] == null ? "" : vdPair[0]))
							{
								// Offset by one for the "---" entry: a newsId matching the second
								// server entry (j = 1) selects index 2.
								cboSelectNewsIndex = j +1 ; 
							}
						}
						if (cboSelectNews.Items.Count >0  && cboSelectNewsIndex < 0) 
						{
							cboSelectNewsIndex = 0 ;
						}
						
						cboSelectNews.SelectedIndex = cboSelectNewsIndex;
					}
					else
					{
						SetStatus(msgChangeCannotBeDone);
					}
					// The form grows to show the panel: 275 + 256 + 20 = 551.
					ChangeHeight(startUpHeight + changeLocationGroupBox.Height + 20) ; 
				break; // end CHANGE_LOCATION
				case "SELECT_INDEX" :
					btnUpdate.Enabled = false;
					interfaceBusy = true ; 
					string indexListURL = "http://" + optionServerURL + "/getOptionString.aspx?optionId=INDEX_LIST&ranNum=" + DateTime.Now ; 
					if (internetAccess.Equals("N"))
					{
						indexListURL = "selectIndexURL" ; 
					}
					serverIndexJsList = GetServerString(indexListURL);
					if (serverIndexJsList != "")
					{
						// The whole reply is parsed as one list; each element becomes a checklist
						// item.
						tempServerIndexList = CollectionUtilLight.JsListToArray(serverIndexJsList) ;
						indexCheckList.Items.Clear();
						for (int j = 0 ; j < tempServerIndexList.Length; j ++)
						{
							bool itemCheck = false ;
							// An item starts checked when its pipe-wrapped name is in
							// selectedIndexList. With "|Option 2|", only Option 2 is checked.
							if (selectedIndexList.IndexOf("|" + tempServerIndexList[j]+"|") >=0)
							{
								itemCheck = true ;
							}
							indexCheckList.Items.Add(tempServerIndexList[j] == null ? "" : tempServerIndexList[j], itemCheck );
						}
						selectIndexGroupBox.Visible = true ;
						// The index panel takes the change-location panel's spot, so only one
						// panel area is used.
						selectIndexGroupBox.Top = changeLocationGroupBox.Top ; 
						selectIndexGroupBox.Left = changeLocationGroupBox.Left ; 
						// 275 + 288 + 20 = 583.
						ChangeHeight(startUpHeight + selectIndexGroupBox.Height + 20) ; 
					}
					else
					{
						SetStatus(msgChangeCannotBeDone);
					}
					break ; 
				case "" :
					btnUpdate.Enabled = true;
					interfaceBusy = false ; 
					// Back to the collapsed height; in debug mode ChangeHeight does nothing.
					ChangeHeight(startUpHeight) ; 
					break ; 
			} 
		} // end setOption

		/// <summary>
		/// Fills the city combo for a country and selects selectedLocation, or else the first city.
		/// An empty country id or an empty reply leaves the previous list in place.
		/// </summary>
		public void LoadCityCombo(string selectedCountryId , string selectedLocation)
		{
			if (selectedCountryId != "")
			{
				int cboSelectLocationIndex = -1 ; 
				string cityListURL = "http://" + optionServerURL + "/getOptionString.aspx?optionId=CITY_LIST&countryId=" + selectedCountryId + "&ranNum=" + DateTime.Now;
				if (internetAccess.Equals("N"))
				{
					cityListURL = "selectLocationURL" ; 
				}
				string selectLocationJsList = GetServerString(cityListURL);
				if (selectLocationJsList != "")
				{
					string[] selectLocationPairedJsList = selectLocationJsList.Split('\n');
					cboSelectLocation.Items.Clear();
					locationValueDescPairList.ClearAll();
					for (int j = 0 ; j < selectLocationPairedJsList.Length ; j ++)
					{
						string[] vdPair = CollectionUtilLight.JsListToArray(selectLocationPairedJsList[j]);
						cboSelectLocation.Items.Add(vdPair[1] == null ? "" : vdPair[1]);
						locationValueDescPairList.AddValueDescPair(selectLocationPairedJsList[j]);
						if (selectedLocation == (vdPair[0] == null ? "" : vdPair[0]))
						{
							cboSelectLocationIndex = j ; 
						}
					}
					if (cboSelectLocation.Items.Count >0  && cboSelectLocationIndex < 0) 
					{
						cboSelectLocationIndex = 0 ;
					}
					cboSelectLocation.SelectedIndex = cboSelectLocationIndex;
				}
			}
		} // end LoadCityCombo

		/// <summary>
		/// Refreshes the parent's language, then pulls every caption and status string by key.
		/// msgLocationChangeCompleted is assigned again further down from msg0015, and that later
		/// value is the one used.
		/// </summary>
		public void LoadFormLabel()
		{
			((SoftwareUpdaterI)parentForm).refreshSystemLanguage();
			msgLocationchangedto = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Locationchangedto") ; 
			msgUnabletoconnecttoserver = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Unabletoconnecttoserver") + "!" ; 
			msgManualUpdate = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ManualUpdate") + "..." ; 
			btnChangeLocation.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ChangeLocation")  ; 
			btnUpdate.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ManualUpdate") ; 
			btnExit.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Exit") ; 
			Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("InternetWeatherStation") ;
			lblTitle.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("InternetWeatherStation") ;
			lblCountryDesc.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Country") + ":";
			lblCityDesc.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("City") + ":";
			labSelectCountry.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Country") + ":";
			labSelectCity.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("City") + ":";
			label6.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Temperature") + ":";
			radioButtonDegC.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Celsius")  ;
			radioButtonDegF.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Fahrenheit")  ; 
			label2.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Status") + ":" ; 
			txtStatus.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Ready");
			msgTransferCompleted = ((SoftwareUpdaterI)parentForm).getTranslateLabel("TransferCompleted") + "!";
			msgConnecttoInternet = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ConnecttoInternet") + "...";
			msgUpdatingDevice = ((SoftwareUpdaterI)parentForm).getTranslateLabel("UpdatingDevice") + "...";
			msgReady = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Ready");
			msgPleaseSelectYourCountry = ((SoftwareUpdaterI)parentForm).getTranslateLabel("PleaseSelectYourCountry");
			msgChangingFormat = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ChangingFormat") + "...";
			msgLocationChangeCompleted = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ChangingFormat");
			currentGroupBox.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("CurrentSettings") + " : " + getModelNo() ;
			btnSelectIndex.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Options") ;
			selectIndexGroupBox.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Options") ;
			labLanguage.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Language") + ":" ;
			btnLocationChangeDone.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Save");
			btnSelectIndexDone.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Save");
			btnLocationChangeCancel.Text  = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Cancel");
			btnSelectIndexCancel.Text  = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Cancel") ;

			msgConnecttoInternetCompleted = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0011");
			msgConnecttoInternetFailed = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0012");
			msgChangeCannotBeDone = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0013");
			msgOperationCancelled = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0014");
			msgOptionSaved = ((SoftwareUpdaterI)parentForm).getTranslateLabel("OptionSaved");
			msgLocationChangeCompleted = ((SoftwareUpdaterI)parentForm).getTranslateLabel("msg0015");

			changeLocationGroupBox.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("ChangeLocation") ;
			labSelectIndexes.Text =((SoftwareUpdaterI)parentForm).getTranslateLabel("SelectIndexes") ;

			labFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Format") + ":" ;
			labSelNews.Text =((SoftwareUpdaterI)parentForm).getTranslateLabel("SelectNews") + ":";
			labtimeformat.Text =((SoftwareUpdaterI)parentForm).getTranslateLabel("TimeFormat") + ":";
			radampm.Text =((SoftwareUpdaterI)parentForm).getTranslateLabel("ampm") ;
			rad24hr.Text =((SoftwareUpdaterI)parentForm).getTranslateLabel("24hrs") ;
			labPerMsg.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("personalmessage") + ":";
			if (degreeFormat == "c")
			{
				labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Celsius");
			}
			else
			{
				labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Fahrenheit");
			}
		} // end LoadFormLabel

        private void txtMsg_TextChanged(object sender, System.EventArgs e)
        {

        }



        /// <summary>
        /// The model suffix depends only on HasMessage: "180IN" for message devices, "180"
        /// otherwise.
        /// </summary>
        public string getModelNo()
        {
            if (HasMessage())
            {
                return "180IN";
            }
            else
                return "180";
        }

		/// <summary>
		/// Must run before the form loads; see parentForm.
		/// </summary>
		public void SetParentForm(Form parentForm )
		{
			this.parentForm = parentForm ;  
		}


		/// <summary>
		/// Forces both a fetch and an immediate send on the next loop tick.
		/// </summary>
		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			SetStatus(msgManualUpdate);
			ForceWELSAVEXUpdate() ;
		}
 

		private void btnSelectIndex_Click(object sender, System.EventArgs e)
		{
			setOption("SELECT_INDEX");
		}

		private void btnLocationChangeCancel_Click(object sender, System.EventArgs e)
		{
			setOption("");
			SetStatus(msgOperationCancelled);
		}

		private void btnSelectIndexCancel_Click(object sender, System.EventArgs e)
		{
			setOption("");
			SetStatus(msgOperationCancelled);
		}

		/// <summary>
		/// Saves the panel. The country, city and news choices are stored only when all three
		/// combos map to a pair; the temperature format, time format and personal message are saved
		/// in every case. Then it forces an update and closes the panel.
		/// </summary>
		private void btnLocationChangeDone_Click(object sender, System.EventArgs e)
		{
			int newCountryIndex = cboSelectCountry.SelectedIndex ; 
            int newLocationIndex = cboSelectLocation.SelectedIndex;
			int newNewsIndex = cboSelectNews.SelectedIndex;
            // A SelectedIndex of -1 is passed straight to GetPair; the null checks below handle a
            // missing pair.
            ValueDescPair vdpCountry = countryValueDescPairList.GetPair(newCountryIndex);
			ValueDescPair vdpNews = newsValueDescPairList.GetPair(newNewsIndex);
            ValueDescPair vdpLocation = locationValueDescPairList.GetPair(newLocationIndex);

            if (vdpCountry != null && vdpLocation != null && vdpNews != null)
            {
                countryId = vdpCountry.PairValue;
                countryDesc = vdpCountry.PairDesc;
				newsId = vdpNews.PairValue;
				newsDesc = vdpNews.PairDesc;
                locationID = vdpLocation.PairValue;
                locationDesc = vdpLocation.PairDesc;
                lblSelectedCountry.Text = countryDesc;
                lblSelectedCity.Text = locationDesc;

                ValueDescPairList vdpl = new ValueDescPairList() ; 
                vdpl.AddValueDescPair("countryId", countryId);
                vdpl.AddValueDescPair("countryDesc", countryDesc);
                vdpl.AddValueDescPair("locationId", locationID);
                vdpl.AddValueDescPair("locationDesc", locationDesc);
                vdpl.AddValueDescPair("selectedNewsId", newsId);
                WriteConfig(vdpl);
                // Restarts both timers after a location change.
                connectServerTimer.Enabled = true;
                loopMsgTimerStart(true);
            }

            if (radioButtonDegF.Checked)
            {
                degreeFormat = "f";
                labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Fahrenheit");
            }
            else
            {
                degreeFormat = "c";
                labTempFormat.Text = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Celsius");
            }
            WriteConfig("degreeFormat", degreeFormat);

			if (radampm.Checked)
			{
				timeFormat = "ampm";
			}
			else
			{
				timeFormat = "24hrs";
			}
			WriteConfig("timeFormat",timeFormat);
			WriteConfig("personalmessage",txtPerMsg.Text);


            // The fetch runs while the panel is still open, so the loop stays paused until
            // setOption("") below.
            ForceWELSAVEXUpdate();
			setOption("");
			SetStatus(msgLocationChangeCompleted);
		}

		/// <summary>
		/// Setting forceUpdate before the fetch lets the next loop tick send the new data without
		/// waiting for the scroll checks.
		/// </summary>
		private void ForceWELSAVEXUpdate()
		{
			forceUpdate = true ; 
			GetMessageFromServer();
		}
 
		private void btnSelectIndexDone_Click(object sender, System.EventArgs e)
		{
			selectedIndexList = "";
			for (int j = 0 ; j < indexCheckList.Items.Count ; j ++)
			{
				if (indexCheckList.GetItemChecked(j))
				{
					selectedIndexList += "|" + indexCheckList.Items[j] + "|";
				}
			}
			WriteConfig("selectedIndexList", selectedIndexList);
			ForceWELSAVEXUpdate();
			SetStatus(msgOptionSaved);
			setOption("") ;
		}

		private void cboSelectCountry_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ValueDescPair vdp; 
			if (cboSelectCountry.SelectedIndex >=0)
			{
				vdp = countryValueDescPairList.GetPair(cboSelectCountry.SelectedIndex);
				if (vdp != null)
				{
					// This local shadows the countryId field, so the saved country changes only
					// when the user presses Save.
					string countryId = vdp.PairValue;
					LoadCityCombo(countryId , locationID) ;
				}
			}
		} // end cboSelectCountry_SelectedIndexChanged
		
		/// <summary>
		/// Returns false only when Device_Option is exactly three characters and starts with '1'.
		/// "100" gives false; "010", "" or any other length gives true.
		/// </summary>
		private bool HasMessage()
		{
			string hasOption = GetRegistry("Device_Option");
			bool ret = true ;
			if (hasOption.Length == 3)
			{
				char[] lvMsgStatus = hasOption.ToCharArray();
				if (lvMsgStatus[0] == '1')
				{
					ret = false ;
				}
			}
			return ret ; 
		}

		private void debugTimer_Tick(object sender, System.EventArgs e)
		{
			// The check runs before the overwrite below, which replaces the whole text anyway.
			if (txtDebug.Text.Length > 1000)
			{
				txtDebug.Text = "" ;
			}
			txtDebug.Text = "loopMessageTimer.Enabled = " + loopMessageTimer.Enabled ; 
		}

		private void labLanguage_Click(object sender, System.EventArgs e)
		{
		
		}

		private void currentGroupBox_Enter(object sender, System.EventArgs e)
		{
		
		}

        /// <summary>
        /// Removes the last item of the window menu by position, which on a standard window menu is
        /// Close, and redraws the menu bar so the change shows.
        /// </summary>
        private void RemoveMenuItems(IntPtr window)
        {
            int MF_DISABLED = 0x00000002;
            int MF_BYPOSITION = 0x400;

            int systemMenu = GetSystemMenu(window.ToInt32(), 0);
            int menuItemCount = GetMenuItemCount(systemMenu);
            RemoveMenu(systemMenu, menuItemCount - 1, MF_DISABLED | MF_BYPOSITION);

            DrawMenuBar(window.ToInt32());
        }

        
        /// <summary>
        /// Minimizing hides the window instead of leaving it on the taskbar.
        /// </summary>
        private void WELSAVEXConnectForm_SizeChanged(object sender, EventArgs e)
        {
            FormWindowState lvFormState = base.WindowState;
            if (lvFormState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        private void WELSAVEXConnectForm_VisibleChanged(object sender, EventArgs e)
        {
            // Brings the window to the front whenever it becomes visible.
            if (this.Visible)
            {
                this.Show();
                this.BringToFront();
            }
        }

        /// <summary>
        /// Exits only after a Yes in the confirmation box, through the parent's exit routine.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            string lvConfirmTitle = ((SoftwareUpdaterI)parentForm).getTranslateLabel("Exit");
            if (MessageBox.Show( lvConfirmTitle  + "?", lvConfirmTitle , MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                ((WELSAVEXConnectI)parentForm).CallerApplicationExit();
            }
        }

		/// <summary>
		/// Enabling and starting are the same in effect; after the stop at the start of a tick,
		/// this starts a fresh interval counted from now.
		/// </summary>
		private void loopMsgTimerStart(bool pBool)
		{
			if (pBool)
			{
				addMsg("Loop Message - enable");
				loopMessageTimer.Enabled = true ; 
				loopMessageTimer.Start();
			}
			else
			{
				addMsg("Loop Message - disable");
				loopMessageTimer.Enabled = false ; 
				loopMessageTimer.Stop();
			}
		} // end loopMsgTimerStart

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void radioButtonDegC_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void radampm_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void rad24hr_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

	} // end of class
} // end of namespace
