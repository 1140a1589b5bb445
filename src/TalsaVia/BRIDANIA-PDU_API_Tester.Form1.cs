/*
 * Runs a Windows Forms tester for a D-PDU API library. The user picks a library DLL, a module and
 * a resource, then runs a step-by-step connection test, a performance test in sync, async or
 * cyclic mode, or switches Ethernet on through an IOCTL. Each test runs on a BackgroundWorker, and
 * each step comes back as a progress number, with 100 added on failure as ReportProgress encodes
 * it; the UI-thread progress handlers then check and label the matching list item. Stop buttons
 * only request cancellation, and the completion, form-close and tab-change handlers disconnect or
 * destruct the API and unload the library through Module1.
 */
namespace TalsaVia
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    public partial class Form1 : Form
    {
        private uint m_channels;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage ConnectionTestTab;
        private System.Windows.Forms.TabPage PerfTab;
        private System.Windows.Forms.Button StartBtn;
        private System.Windows.Forms.ListView ConnectionTestList;
        private System.Windows.Forms.Label PerfRequestIdLbl;
        private System.Windows.Forms.Label PerfResponseIdLbl;
        private System.Windows.Forms.Label PerfRequestMsgLbl;
        private System.Windows.Forms.Label PerfResponseMsgLbl;
        private System.Windows.Forms.Label PerfCyclesLbl;
        private System.Windows.Forms.Label ResourceLbl;
        private System.Windows.Forms.TableLayoutPanel PerfTestButtonsTblLyo;
        private System.Windows.Forms.Button PerfSyncTestBtn;
        private System.Windows.Forms.Button PerfAsyncTestBtn;
        private System.Windows.Forms.TextBox PerfResponseMsgTbx;
        private System.Windows.Forms.TextBox PerfRequestMsgTbx;
        private System.Windows.Forms.ComboBox ResourceCbx;
        /// <summary>
        /// DoWork, ProgressChanged and RunWorkerCompleted are wired in InitializeComponent to
        /// DoConnectionTest, ConnectionTestProgressChanged and ConnectionTestRunWorkerCompleted;
        /// progress and cancellation are both enabled.
        /// </summary>
        private System.ComponentModel.BackgroundWorker doConnectionTestThread;
        private System.Windows.Forms.Label ModuleNameLbl;
        /// <summary>
        /// Wired the same way to DoPerformanceTest, PerformanceTestProgressChanged and
        /// PerformanceTestWorkerCompleted; one worker serves all three performance modes.
        /// </summary>
        private System.ComponentModel.BackgroundWorker doPerformanceTestThread;
        /// <summary>
        /// Set from the resource combo box and passed to InitProtocol by DoConnectionTest.
        /// </summary>
        private string m_Protocol;
        private string m_moduleName;
        private System.Windows.Forms.ListView PerfTestList;
        private System.Windows.Forms.NumericUpDown PerfCyclesUpDn;
        private System.Windows.Forms.NumericUpDown PerfRequestIdUpDn;
        private System.Windows.Forms.NumericUpDown PerfResponseIdUpDn;
        private System.Windows.Forms.Button PerfCyclicTestBtn;
        private System.Windows.Forms.Label DllPathLbl;
        private System.Windows.Forms.OpenFileDialog OpenDllFilename;
        private System.Windows.Forms.TabPage LogTab;
        private System.Windows.Forms.TextBox LogMessagesTbx;
        private System.Windows.Forms.TabPage enableEthernetTabPage;
        private System.Windows.Forms.TabPage enableEthernetTapPage;
        private System.Windows.Forms.CheckBox enableEthernetCheckBox;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label enableEthernetLabel;
        private System.Windows.Forms.Button RefreshBtn;
        private System.Windows.Forms.ComboBox ModuleNameCbx;
        private System.Windows.Forms.TextBox DllPathTbx;
        private System.Windows.Forms.Button BrowseBtn;
        private System.ComponentModel.Container components;
        /// <summary>
        /// True while no connection test runs; the start handler clears it and
        /// ConnectionTestRunWorkerCompleted sets it again, so one button both starts and stops.
        /// </summary>
        private bool l_Iam_Start;
        /// <summary>
        /// Selects start or cancel in the three performance buttons; PerformanceTestWorkerCompleted
        /// clears it.
        /// </summary>
        private bool l_PerformanceRunning;
        private uint m_CP_DataPacketSize;
        private uint m_CP_CollectTimeout;
        private uint m_CP_MonitoredChannels;
        /// <summary>
        /// Read after the Ethernet path calls InitPduApi, and cleared by the module-change and
        /// tab-change teardowns, so a later module change only destructs an API that is still
        /// marked initialized.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Static so AddErrorText can append without a form instance; it must hold a text box
        /// before that method runs.
        /// </summary>
        private static System.Windows.Forms.TextBox errorTextBox;

        /// <summary>
        /// Both step lists are disabled, so their checkboxes change only from code, and their item
        /// order matters: progress values address items by position, 0 to 20 in the connection list
        /// and 0 to 3 in the performance list. The request and response ID boxes show hex and
        /// accept up to 2048; the cycle count accepts up to 10,000,000 and starts at 1000.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Load D-PDU API library");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("PDUConstruct");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("PDUGetModuleIDs");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("PDUModuleConnect");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("PDUGetObjectType for Resource");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("PDUCreateCLL");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("PDUGetObjectID(CP_CanPhysReqId)");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("PDUGetObjectId(CP_CanRespUUDTId)");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("PDUGetObjectID(CP_CanRespUSDTId)");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("PDUGetUniqueRespIdTable");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("PDUSetUniqueRespIDTable");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("PDURegisterEventCallback");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("PDUGetObjectID(CP_Br)");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("PDUGetComParam(CP_Br)");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("PDUSetComParam(CP_Br,0)");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("PDUConnect");
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("PDUDisconnect");
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("PDUDestroyCLL");
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("PDUModuleDisconnect");
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("PDUDestruct");
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("Unload Library");
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem("Initialize D-PDU API");
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem("Do Performance Test                                         ");
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem("Time:");
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem("Deinit D-PDU API");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.ConnectionTestTab = new System.Windows.Forms.TabPage();
            this.ConnectionTestList = new System.Windows.Forms.ListView();
            this.StartBtn = new System.Windows.Forms.Button();
            this.PerfTab = new System.Windows.Forms.TabPage();
            this.PerfResponseMsgTbx = new System.Windows.Forms.TextBox();
            this.PerfRequestMsgTbx = new System.Windows.Forms.TextBox();
            this.PerfTestButtonsTblLyo = new System.Windows.Forms.TableLayoutPanel();
            this.PerfSyncTestBtn = new System.Windows.Forms.Button();
            this.PerfAsyncTestBtn = new System.Windows.Forms.Button();
            this.PerfCyclicTestBtn = new System.Windows.Forms.Button();
            this.PerfCyclesUpDn = new System.Windows.Forms.NumericUpDown();
            this.PerfRequestIdLbl = new System.Windows.Forms.Label();
            this.PerfRequestIdUpDn = new System.Windows.Forms.NumericUpDown();
            this.PerfResponseIdUpDn = new System.Windows.Forms.NumericUpDown();
            this.PerfResponseIdLbl = new System.Windows.Forms.Label();
            this.PerfTestList = new System.Windows.Forms.ListView();
            this.PerfRequestMsgLbl = new System.Windows.Forms.Label();
            this.PerfCyclesLbl = new System.Windows.Forms.Label();
            this.PerfResponseMsgLbl = new System.Windows.Forms.Label();
            this.LogTab = new System.Windows.Forms.TabPage();
            this.LogMessagesTbx = new System.Windows.Forms.TextBox();
            this.enableEthernetTapPage = new System.Windows.Forms.TabPage();
            this.enableEthernetLabel = new System.Windows.Forms.Label();
            this.enableEthernetCheckBox = new System.Windows.Forms.CheckBox();
            this.ResourceLbl = new System.Windows.Forms.Label();
            this.ResourceCbx = new System.Windows.Forms.ComboBox();
            this.ModuleNameLbl = new System.Windows.Forms.Label();
            this.DllPathLbl = new System.Windows.Forms.Label();
            this.ModuleNameCbx = new System.Windows.Forms.ComboBox();
            this.RefreshBtn = new System.Windows.Forms.Button();
            this.BrowseBtn = new System.Windows.Forms.Button();
            this.DllPathTbx = new System.Windows.Forms.TextBox();
            this.doPerformanceTestThread = new System.ComponentModel.BackgroundWorker();
            this.OpenDllFilename = new System.Windows.Forms.OpenFileDialog();
            this.doConnectionTestThread = new System.ComponentModel.BackgroundWorker();
            this.mainTabControl.SuspendLayout();
            this.ConnectionTestTab.SuspendLayout();
            this.PerfTab.SuspendLayout();
            this.PerfTestButtonsTblLyo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PerfCyclesUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PerfRequestIdUpDn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PerfResponseIdUpDn)).BeginInit();
            this.LogTab.SuspendLayout();
            this.enableEthernetTapPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabControl
            // 
            this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabControl.Controls.Add(this.ConnectionTestTab);
            this.mainTabControl.Controls.Add(this.PerfTab);
            this.mainTabControl.Controls.Add(this.LogTab);
            this.mainTabControl.Controls.Add(this.enableEthernetTapPage);
            this.mainTabControl.Location = new System.Drawing.Point(0, 86);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(747, 461);
            this.mainTabControl.TabIndex = 12;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.selectedTabIndexChanged);
            // 
            // ConnectionTestTab
            // 
            this.ConnectionTestTab.Controls.Add(this.ConnectionTestList);
            this.ConnectionTestTab.Controls.Add(this.StartBtn);
            this.ConnectionTestTab.Location = new System.Drawing.Point(4, 22);
            this.ConnectionTestTab.Name = "ConnectionTestTab";
            this.ConnectionTestTab.Padding = new System.Windows.Forms.Padding(3);
            this.ConnectionTestTab.Size = new System.Drawing.Size(739, 435);
            this.ConnectionTestTab.TabIndex = 0;
            this.ConnectionTestTab.Text = "Connection test";
            this.ConnectionTestTab.UseVisualStyleBackColor = true;
            // 
            // ConnectionTestList
            // 
            this.ConnectionTestList.BackColor = System.Drawing.SystemColors.Window;
            this.ConnectionTestList.CheckBoxes = true;
            this.ConnectionTestList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConnectionTestList.Enabled = false;
            this.ConnectionTestList.GridLines = true;
            this.ConnectionTestList.HideSelection = false;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            listViewItem8.StateImageIndex = 0;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.StateImageIndex = 0;
            listViewItem11.StateImageIndex = 0;
            listViewItem12.StateImageIndex = 0;
            listViewItem13.StateImageIndex = 0;
            listViewItem14.StateImageIndex = 0;
            listViewItem15.StateImageIndex = 0;
            listViewItem16.StateImageIndex = 0;
            listViewItem17.StateImageIndex = 0;
            listViewItem18.StateImageIndex = 0;
            listViewItem19.StateImageIndex = 0;
            listViewItem20.StateImageIndex = 0;
            listViewItem21.StateImageIndex = 0;
            this.ConnectionTestList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21});
            this.ConnectionTestList.Location = new System.Drawing.Point(3, 3);
            this.ConnectionTestList.MultiSelect = false;
            this.ConnectionTestList.Name = "ConnectionTestList";
            this.ConnectionTestList.Size = new System.Drawing.Size(733, 406);
            this.ConnectionTestList.TabIndex = 1;
            this.ConnectionTestList.UseCompatibleStateImageBehavior = false;
            this.ConnectionTestList.View = System.Windows.Forms.View.List;
            this.ConnectionTestList.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // StartBtn
            // 
            this.StartBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StartBtn.Location = new System.Drawing.Point(3, 409);
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.Size = new System.Drawing.Size(733, 23);
            this.StartBtn.TabIndex = 0;
            this.StartBtn.Text = "Start";
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new System.EventHandler(this.ConnectionTestStartButtonPressed);
            // 
            // PerfTab
            // 
            this.PerfTab.Controls.Add(this.PerfResponseMsgTbx);
            this.PerfTab.Controls.Add(this.PerfRequestMsgTbx);
            this.PerfTab.Controls.Add(this.PerfTestButtonsTblLyo);
            this.PerfTab.Controls.Add(this.PerfCyclesUpDn);
            this.PerfTab.Controls.Add(this.PerfRequestIdLbl);
            this.PerfTab.Controls.Add(this.PerfRequestIdUpDn);
            this.PerfTab.Controls.Add(this.PerfResponseIdUpDn);
            this.PerfTab.Controls.Add(this.PerfResponseIdLbl);
            this.PerfTab.Controls.Add(this.PerfTestList);
            this.PerfTab.Controls.Add(this.PerfRequestMsgLbl);
            this.PerfTab.Controls.Add(this.PerfCyclesLbl);
            this.PerfTab.Controls.Add(this.PerfResponseMsgLbl);
            this.PerfTab.Location = new System.Drawing.Point(4, 22);
            this.PerfTab.Name = "PerfTab";
            this.PerfTab.Padding = new System.Windows.Forms.Padding(3);
            this.PerfTab.Size = new System.Drawing.Size(739, 435);
            this.PerfTab.TabIndex = 1;
            this.PerfTab.Text = "Performance test";
            this.PerfTab.UseVisualStyleBackColor = true;
            // 
            // PerfResponseMsgTbx
            // 
            this.PerfResponseMsgTbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfResponseMsgTbx.Location = new System.Drawing.Point(111, 87);
            this.PerfResponseMsgTbx.Name = "PerfResponseMsgTbx";
            this.PerfResponseMsgTbx.Size = new System.Drawing.Size(622, 20);
            this.PerfResponseMsgTbx.TabIndex = 3;
            this.PerfResponseMsgTbx.Text = "0x5A 0x86 0x64 0x71 0x53 0x05 0x79 0x00 0x00 0x08 0x02 0x03 0x41 0x20 0x00 0x00 0x00 0x00";
            // 
            // PerfRequestMsgTbx
            // 
            this.PerfRequestMsgTbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfRequestMsgTbx.Location = new System.Drawing.Point(111, 60);
            this.PerfRequestMsgTbx.Name = "PerfRequestMsgTbx";
            this.PerfRequestMsgTbx.Size = new System.Drawing.Size(622, 20);
            this.PerfRequestMsgTbx.TabIndex = 2;
            this.PerfRequestMsgTbx.Text = "0x1A 0x86";
            // 
            // PerfTestButtonsTblLyo
            // 
            this.PerfTestButtonsTblLyo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.PerfTestButtonsTblLyo.ColumnCount = 3;
            this.PerfTestButtonsTblLyo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.PerfTestButtonsTblLyo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.PerfTestButtonsTblLyo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.PerfTestButtonsTblLyo.Controls.Add(this.PerfSyncTestBtn, 0, 0);
            this.PerfTestButtonsTblLyo.Controls.Add(this.PerfAsyncTestBtn, 1, 0);
            this.PerfTestButtonsTblLyo.Controls.Add(this.PerfCyclicTestBtn, 2, 0);
            this.PerfTestButtonsTblLyo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PerfTestButtonsTblLyo.Location = new System.Drawing.Point(3, 402);
            this.PerfTestButtonsTblLyo.Name = "PerfTestButtonsTblLyo";
            this.PerfTestButtonsTblLyo.RowCount = 1;
            this.PerfTestButtonsTblLyo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.PerfTestButtonsTblLyo.Size = new System.Drawing.Size(733, 30);
            this.PerfTestButtonsTblLyo.TabIndex = 1;
            // 
            // PerfSyncTestBtn
            // 
            this.PerfSyncTestBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PerfSyncTestBtn.Location = new System.Drawing.Point(3, 4);
            this.PerfSyncTestBtn.Name = "PerfSyncTestBtn";
            this.PerfSyncTestBtn.Size = new System.Drawing.Size(235, 23);
            this.PerfSyncTestBtn.TabIndex = 0;
            this.PerfSyncTestBtn.Text = "Sync test";
            this.PerfSyncTestBtn.UseVisualStyleBackColor = true;
            this.PerfSyncTestBtn.Click += new System.EventHandler(this.buttonClickSerialTest);
            // 
            // PerfAsyncTestBtn
            // 
            this.PerfAsyncTestBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PerfAsyncTestBtn.Location = new System.Drawing.Point(244, 4);
            this.PerfAsyncTestBtn.Name = "PerfAsyncTestBtn";
            this.PerfAsyncTestBtn.Size = new System.Drawing.Size(235, 23);
            this.PerfAsyncTestBtn.TabIndex = 1;
            this.PerfAsyncTestBtn.Text = "Async test";
            this.PerfAsyncTestBtn.UseVisualStyleBackColor = true;
            this.PerfAsyncTestBtn.Click += new System.EventHandler(this.buttonClickBufferedTest);
            // 
            // PerfCyclicTestBtn
            // 
            this.PerfCyclicTestBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PerfCyclicTestBtn.Location = new System.Drawing.Point(485, 4);
            this.PerfCyclicTestBtn.Name = "PerfCyclicTestBtn";
            this.PerfCyclicTestBtn.Size = new System.Drawing.Size(245, 23);
            this.PerfCyclicTestBtn.TabIndex = 2;
            this.PerfCyclicTestBtn.Text = "Cyclic";
            this.PerfCyclicTestBtn.UseVisualStyleBackColor = true;
            this.PerfCyclicTestBtn.Click += new System.EventHandler(this.buttonClickCyclicTest);
            // 
            // PerfCyclesUpDn
            // 
            this.PerfCyclesUpDn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfCyclesUpDn.Location = new System.Drawing.Point(111, 114);
            this.PerfCyclesUpDn.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.PerfCyclesUpDn.Name = "PerfCyclesUpDn";
            this.PerfCyclesUpDn.Size = new System.Drawing.Size(622, 20);
            this.PerfCyclesUpDn.TabIndex = 4;
            this.PerfCyclesUpDn.ThousandsSeparator = true;
            this.PerfCyclesUpDn.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // PerfRequestIdLbl
            // 
            this.PerfRequestIdLbl.AutoSize = true;
            this.PerfRequestIdLbl.Location = new System.Drawing.Point(8, 8);
            this.PerfRequestIdLbl.Name = "PerfRequestIdLbl";
            this.PerfRequestIdLbl.Size = new System.Drawing.Size(92, 13);
            this.PerfRequestIdLbl.TabIndex = 0;
            this.PerfRequestIdLbl.Text = "Request ID (HEX)";
            this.PerfRequestIdLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PerfRequestIdUpDn
            // 
            this.PerfRequestIdUpDn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfRequestIdUpDn.Hexadecimal = true;
            this.PerfRequestIdUpDn.Location = new System.Drawing.Point(111, 6);
            this.PerfRequestIdUpDn.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.PerfRequestIdUpDn.Name = "PerfRequestIdUpDn";
            this.PerfRequestIdUpDn.Size = new System.Drawing.Size(622, 20);
            this.PerfRequestIdUpDn.TabIndex = 0;
            this.PerfRequestIdUpDn.Value = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            // 
            // PerfResponseIdUpDn
            // 
            this.PerfResponseIdUpDn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfResponseIdUpDn.Hexadecimal = true;
            this.PerfResponseIdUpDn.Location = new System.Drawing.Point(111, 33);
            this.PerfResponseIdUpDn.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.PerfResponseIdUpDn.Name = "PerfResponseIdUpDn";
            this.PerfResponseIdUpDn.Size = new System.Drawing.Size(622, 20);
            this.PerfResponseIdUpDn.TabIndex = 1;
            this.PerfResponseIdUpDn.Value = new decimal(new int[] {
            1536,
            0,
            0,
            0});
            // 
            // PerfResponseIdLbl
            // 
            this.PerfResponseIdLbl.AutoSize = true;
            this.PerfResponseIdLbl.Location = new System.Drawing.Point(8, 35);
            this.PerfResponseIdLbl.Name = "PerfResponseIdLbl";
            this.PerfResponseIdLbl.Size = new System.Drawing.Size(100, 13);
            this.PerfResponseIdLbl.TabIndex = 1;
            this.PerfResponseIdLbl.Text = "Response ID (HEX)";
            this.PerfResponseIdLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PerfTestList
            // 
            this.PerfTestList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PerfTestList.CheckBoxes = true;
            this.PerfTestList.Enabled = false;
            listViewItem22.StateImageIndex = 0;
            listViewItem23.StateImageIndex = 0;
            listViewItem24.StateImageIndex = 0;
            listViewItem25.StateImageIndex = 0;
            this.PerfTestList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem22,
            listViewItem23,
            listViewItem24,
            listViewItem25});
            this.PerfTestList.Location = new System.Drawing.Point(8, 140);
            this.PerfTestList.MultiSelect = false;
            this.PerfTestList.Name = "PerfTestList";
            this.PerfTestList.Size = new System.Drawing.Size(725, 256);
            this.PerfTestList.TabIndex = 5;
            this.PerfTestList.UseCompatibleStateImageBehavior = false;
            this.PerfTestList.View = System.Windows.Forms.View.List;
            // 
            // PerfRequestMsgLbl
            // 
            this.PerfRequestMsgLbl.AutoSize = true;
            this.PerfRequestMsgLbl.Location = new System.Drawing.Point(8, 62);
            this.PerfRequestMsgLbl.Name = "PerfRequestMsgLbl";
            this.PerfRequestMsgLbl.Size = new System.Drawing.Size(93, 13);
            this.PerfRequestMsgLbl.TabIndex = 2;
            this.PerfRequestMsgLbl.Text = "Request Message";
            this.PerfRequestMsgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PerfCyclesLbl
            // 
            this.PerfCyclesLbl.AutoSize = true;
            this.PerfCyclesLbl.Location = new System.Drawing.Point(8, 116);
            this.PerfCyclesLbl.Name = "PerfCyclesLbl";
            this.PerfCyclesLbl.Size = new System.Drawing.Size(38, 13);
            this.PerfCyclesLbl.TabIndex = 4;
            this.PerfCyclesLbl.Text = "Cycles";
            this.PerfCyclesLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PerfResponseMsgLbl
            // 
            this.PerfResponseMsgLbl.AutoSize = true;
            this.PerfResponseMsgLbl.Location = new System.Drawing.Point(8, 89);
            this.PerfResponseMsgLbl.Name = "PerfResponseMsgLbl";
            this.PerfResponseMsgLbl.Size = new System.Drawing.Size(97, 13);
            this.PerfResponseMsgLbl.TabIndex = 3;
            this.PerfResponseMsgLbl.Text = "Expected Resonse";
            this.PerfResponseMsgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LogTab
            // 
            this.LogTab.Controls.Add(this.LogMessagesTbx);
            this.LogTab.Location = new System.Drawing.Point(4, 22);
            this.LogTab.Name = "LogTab";
            this.LogTab.Padding = new System.Windows.Forms.Padding(3);
            this.LogTab.Size = new System.Drawing.Size(739, 435);
            this.LogTab.TabIndex = 3;
            this.LogTab.Text = "Log messages";
            this.LogTab.UseVisualStyleBackColor = true;
            // 
            // LogMessagesTbx
            // 
            this.LogMessagesTbx.BackColor = System.Drawing.SystemColors.Window;
            this.LogMessagesTbx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogMessagesTbx.Enabled = false;
            this.LogMessagesTbx.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LogMessagesTbx.Location = new System.Drawing.Point(3, 3);
            this.LogMessagesTbx.Multiline = true;
            this.LogMessagesTbx.Name = "LogMessagesTbx";
            this.LogMessagesTbx.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogMessagesTbx.Size = new System.Drawing.Size(733, 429);
            this.LogMessagesTbx.TabIndex = 0;
            // 
            // enableEthernetTapPage
            // 
            this.enableEthernetTapPage.Controls.Add(this.enableEthernetLabel);
            this.enableEthernetTapPage.Controls.Add(this.enableEthernetCheckBox);
            this.enableEthernetTapPage.Location = new System.Drawing.Point(4, 22);
            this.enableEthernetTapPage.Name = "enableEthernetTapPage";
            this.enableEthernetTapPage.Padding = new System.Windows.Forms.Padding(3);
            this.enableEthernetTapPage.Size = new System.Drawing.Size(739, 435);
            this.enableEthernetTapPage.TabIndex = 5;
            this.enableEthernetTapPage.Text = "DoIP";
            this.enableEthernetTapPage.UseVisualStyleBackColor = true;
            // 
            // enableEthernetLabel
            // 
            this.enableEthernetLabel.AutoSize = true;
            this.enableEthernetLabel.Location = new System.Drawing.Point(157, 25);
            this.enableEthernetLabel.Name = "enableEthernetLabel";
            this.enableEthernetLabel.Size = new System.Drawing.Size(432, 26);
            this.enableEthernetLabel.TabIndex = 1;
            this.enableEthernetLabel.Text = "Enables the Ethernet pin by sending IOCTL \"PDU_IOCTL_SET_ETH_SWITCH_STATE\".\r\n(First click will initialize the D-PDU API)";
            // 
            // enableEthernetCheckBox
            // 
            this.enableEthernetCheckBox.AutoSize = true;
            this.enableEthernetCheckBox.Location = new System.Drawing.Point(33, 24);
            this.enableEthernetCheckBox.Name = "enableEthernetCheckBox";
            this.enableEthernetCheckBox.Size = new System.Drawing.Size(101, 17);
            this.enableEthernetCheckBox.TabIndex = 0;
            this.enableEthernetCheckBox.Text = "enable Ethernet";
            this.enableEthernetCheckBox.UseVisualStyleBackColor = true;
            this.enableEthernetCheckBox.CheckedChanged += new System.EventHandler(this.enableEthernetChanged);
            // 
            // ResourceLbl
            // 
            this.ResourceLbl.AutoSize = true;
            this.ResourceLbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ResourceLbl.Location = new System.Drawing.Point(12, 62);
            this.ResourceLbl.Name = "ResourceLbl";
            this.ResourceLbl.Size = new System.Drawing.Size(53, 13);
            this.ResourceLbl.TabIndex = 5;
            this.ResourceLbl.Text = "Resource";
            this.ResourceLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ResourceCbx
            // 
            this.ResourceCbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ResourceCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ResourceCbx.FormattingEnabled = true;
            this.ResourceCbx.Location = new System.Drawing.Point(102, 59);
            this.ResourceCbx.Name = "ResourceCbx";
            this.ResourceCbx.Size = new System.Drawing.Size(513, 21);
            this.ResourceCbx.TabIndex = 4;
            this.ResourceCbx.Tag = "";
            this.ResourceCbx.SelectedIndexChanged += new System.EventHandler(this.protocolChanged);
            // 
            // ModuleNameLbl
            // 
            this.ModuleNameLbl.AutoSize = true;
            this.ModuleNameLbl.Location = new System.Drawing.Point(12, 35);
            this.ModuleNameLbl.Name = "ModuleNameLbl";
            this.ModuleNameLbl.Size = new System.Drawing.Size(71, 13);
            this.ModuleNameLbl.TabIndex = 1;
            this.ModuleNameLbl.Text = "Module name";
            this.ModuleNameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DllPathLbl
            // 
            this.DllPathLbl.AutoSize = true;
            this.DllPathLbl.Location = new System.Drawing.Point(12, 9);
            this.DllPathLbl.Name = "DllPathLbl";
            this.DllPathLbl.Size = new System.Drawing.Size(84, 13);
            this.DllPathLbl.TabIndex = 10;
            this.DllPathLbl.Text = "D-PDU API DLL";
            this.DllPathLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModuleNameCbx
            // 
            this.ModuleNameCbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ModuleNameCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModuleNameCbx.DropDownWidth = 484;
            this.ModuleNameCbx.FormattingEnabled = true;
            this.ModuleNameCbx.Items.AddRange(new object[] {
            "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='eCOM'",
            "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='SDconnect'",
            "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='Torinio'",
            "VendorName='TORBERA TALRIRIX GmbH' MVCIFriendlyName='XentryConnect'"});
            this.ModuleNameCbx.Location = new System.Drawing.Point(102, 32);
            this.ModuleNameCbx.Name = "ModuleNameCbx";
            this.ModuleNameCbx.Size = new System.Drawing.Size(513, 21);
            this.ModuleNameCbx.TabIndex = 2;
            this.ModuleNameCbx.SelectedIndexChanged += new System.EventHandler(this.moduleNameChanged);
            // 
            // RefreshBtn
            // 
            this.RefreshBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RefreshBtn.Location = new System.Drawing.Point(621, 31);
            this.RefreshBtn.Name = "RefreshBtn";
            this.RefreshBtn.Size = new System.Drawing.Size(117, 21);
            this.RefreshBtn.TabIndex = 3;
            this.RefreshBtn.Text = "Refresh";
            this.RefreshBtn.UseVisualStyleBackColor = true;
            this.RefreshBtn.Click += new System.EventHandler(this.btnRefreshModule_Click);
            // 
            // BrowseBtn
            // 
            this.BrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BrowseBtn.Location = new System.Drawing.Point(621, 4);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Size = new System.Drawing.Size(116, 22);
            this.BrowseBtn.TabIndex = 1;
            this.BrowseBtn.Text = "Browse";
            this.BrowseBtn.UseVisualStyleBackColor = true;
            this.BrowseBtn.Click += new System.EventHandler(this.callOpenDllFilename);
            // 
            // DllPathTbx
            // 
            this.DllPathTbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DllPathTbx.BackColor = System.Drawing.SystemColors.Window;
            this.DllPathTbx.Location = new System.Drawing.Point(102, 6);
            this.DllPathTbx.Multiline = true;
            this.DllPathTbx.Name = "DllPathTbx";
            this.DllPathTbx.ReadOnly = true;
            this.DllPathTbx.Size = new System.Drawing.Size(513, 20);
            this.DllPathTbx.TabIndex = 0;
            // 
            // doPerformanceTestThread
            // 
            this.doPerformanceTestThread.WorkerReportsProgress = true;
            this.doPerformanceTestThread.WorkerSupportsCancellation = true;
            this.doPerformanceTestThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoPerformanceTest);
            this.doPerformanceTestThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.PerformanceTestProgressChanged);
            this.doPerformanceTestThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.PerformanceTestWorkerCompleted);
            // 
            // OpenDllFilename
            // 
            this.OpenDllFilename.DefaultExt = "dll";
            this.OpenDllFilename.FileName = "PDUAPI_TALRIRIX_TORBERA_XS.dll";
            this.OpenDllFilename.Filter = "DLL files (*.dll)|*.dll|All files|*.*";
            // 
            // doConnectionTestThread
            // 
            this.doConnectionTestThread.WorkerReportsProgress = true;
            this.doConnectionTestThread.WorkerSupportsCancellation = true;
            this.doConnectionTestThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoConnectionTest);
            this.doConnectionTestThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.ConnectionTestProgressChanged);
            this.doConnectionTestThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ConnectionTestRunWorkerCompleted);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(749, 547);
            this.Controls.Add(this.ResourceCbx);
            this.Controls.Add(this.ModuleNameCbx);
            this.Controls.Add(this.DllPathTbx);
            this.Controls.Add(this.RefreshBtn);
            this.Controls.Add(this.ModuleNameLbl);
            this.Controls.Add(this.BrowseBtn);
            this.Controls.Add(this.ResourceLbl);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.DllPathLbl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(632, 408);
            this.Name = "Form1";
            this.Text = "TALRIRIX D-PDU API Tester";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CloseMainFrame);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.formFirstShown);
            this.mainTabControl.ResumeLayout(false);
            this.ConnectionTestTab.ResumeLayout(false);
            this.PerfTab.ResumeLayout(false);
            this.PerfTab.PerformLayout();
            this.PerfTestButtonsTblLyo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PerfCyclesUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PerfRequestIdUpDn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PerfResponseIdUpDn)).EndInit();
            this.LogTab.ResumeLayout(false);
            this.LogTab.PerformLayout();
            this.enableEthernetTapPage.ResumeLayout(false);
            this.enableEthernetTapPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e) { }
        
        /// <summary>
        /// Before a new run every item is unchecked and any text from "::" onward is cut off, which
        /// removes the timing suffix ConnectionTestProgressChanged appended last time, so repeated
        /// runs do not stack suffixes. While running, the same button only calls CancelAsync, and
        /// the worker stops at the next successful step.
        /// </summary>
        private void ConnectionTestStartButtonPressed(object sender, EventArgs e)
        {
            if (l_Iam_Start)
            {
                StartBtn.Text = "Stop";
                l_Iam_Start = false;
                for (int i = 0; i < ConnectionTestList.Items.Count; i++)
                {
                    ConnectionTestList.Items[i].Checked = false;
                    int separator = ConnectionTestList.Items[i].Text.IndexOf("::");
                    if (separator >= 0)
                    {
                        ConnectionTestList.Items[i].Text = ConnectionTestList.Items[i].Text.Substring(0, separator);
                    }
                }
                doConnectionTestThread.RunWorkerAsync();
            }
            else
            {
                doConnectionTestThread.CancelAsync();
            }
        }
        
        /// <summary>
        /// Returns true to go on and false to stop the caller's sequence. A failed step is reported
        /// as its index plus 100 and stores -1 in e.Result; for example, a failure at step 3
        /// reports 103. A successful step is reported as its own index, then a pending cancel
        /// stores -2. The failure branch returns before the cancel check. Worker and args may be
        /// null, as on the Ethernet path, and then nothing is reported or stored.
        /// </summary>
        private bool ReportProgress(BackgroundWorker runningWorker, E_PDU_ERROR p_error, int p_Progress, DoWorkEventArgs e)
        {
            string timeSpan = GetLastTimeSpan(false);
            // The timing text from GetLastTimeSpan becomes the progress user state, which the
            // progress handlers append to the list item.
            if (p_error == E_PDU_ERROR.PDU_STATUS_NOERROR)
            {
                if (runningWorker != null)
                {
                    runningWorker.ReportProgress(p_Progress, timeSpan);
                }
            }
            else
            {
                if (runningWorker != null)
                {
                    runningWorker.ReportProgress(p_Progress + 100, timeSpan);
                }
                if (e != null)
                {
                    e.Result = -1;
                }
                return false;
            }
            if (runningWorker != null && runningWorker.CancellationPending)
            {
                if (e != null)
                {
                    e.Result = -2;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// The early return happens only when e.Result holds -1 or -2, the failure and cancel codes
        /// ReportProgress stores; otherwise the protocol steps and the API deinit run in that order
        /// on this worker.
        /// </summary>
        private void DoConnectionTest(object sender, DoWorkEventArgs e)
        {
            InitPduApi(doConnectionTestThread, e, 1u);
            if (e.Result.Equals(-1) || e.Result.Equals(-2))
            {
                return;
            }
            InitProtocol(doConnectionTestThread, e, 1, m_Protocol);
            DeinitPduApi(doConnectionTestThread, e, 1u);
        }
        
        /// <summary>
        /// Undoes the +100 failure encoding: 103 gives index 3, left unchecked, while 3 gives index
        /// 3, checked. Indices past the list end are ignored, and the timing text is appended after
        /// "::" whatever the outcome.
        /// </summary>
        private void ConnectionTestProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int index;
            bool succeeded;
            if (e.ProgressPercentage >= 100)
            {
                succeeded = false;
                index = e.ProgressPercentage - 100;
            }
            else
            {
                succeeded = true;
                index = e.ProgressPercentage;
            }
            if (index < ConnectionTestList.Items.Count)
            {
                if (succeeded)
                {
                    ConnectionTestList.Items[index].Checked = true;
                }
                if (e.UserState != null)
                {
                    ConnectionTestList.Items[index].Text = ConnectionTestList.Items[index].Text + ":: " + (string)e.UserState;
                }
            }
        }
        
        /// <summary>
        /// Runs on the UI thread after every run, whether it finished, failed or was cancelled, so
        /// the module is always disconnected and the library unloaded here before the button reads
        /// Start again.
        /// </summary>
        private unsafe void ConnectionTestRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Module1.DisconnectModule(Module1.g_hMod, 1, 0L);
            Module1.UnloadPduApiLibrary();
            StartBtn.Text = "Start";
            l_Iam_Start = true;
        }
        
        private void listView1_SelectedIndexChanged(object sender, EventArgs e) { }
        
        private void MonitoringHeaderTbx_TextChanged(object sender, EventArgs e) { }
        
        /// <summary>
        /// Only steps 15, 20, 90 and 91 change the list; every other step number is ignored. 15
        /// marks item 0 and 20 marks item 3, each gaining a "|| " prefix. 90 and 91 replace the
        /// whole text of items 1 and 2 with the user state, shown after "Errors:" and "Time:". As
        /// elsewhere, 100 or more means the step failed and its item stays unchecked.
        /// </summary>
        private void PerformanceTestProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bool succeeded;
            int step;
            if (e.ProgressPercentage >= 100)
            {
                succeeded = false;
                step = e.ProgressPercentage - 100;
            }
            else
            {
                succeeded = true;
                step = e.ProgressPercentage;
            }
            if (step == 15)
            {
                if (succeeded)
                {
                    PerfTestList.Items[0].Checked = true;
                }
                PerfTestList.Items[0].Text = "|| " + PerfTestList.Items[0].Text;
            }
            else if (step == 20)
            {
                if (succeeded)
                {
                    PerfTestList.Items[3].Checked = true;
                }
                PerfTestList.Items[3].Text = "|| " + PerfTestList.Items[3].Text;
            }
            else if (step == 90)
            {
                if (succeeded)
                {
                    PerfTestList.Items[1].Checked = true;
                }
                PerfTestList.Items[1].Text = "|| Do Performance Test, Errors: " + (string)e.UserState;
            }
            else if (step == 91)
            {
                if (succeeded)
                {
                    PerfTestList.Items[2].Checked = true;
                }
                PerfTestList.Items[2].Text = "|| Time: " + (string)e.UserState;
            }
        }
        
        /// <summary>
        /// Runs on the UI thread after the performance worker ends for any reason. It disconnects
        /// and unloads the library, restores all three button captions, re-enables the buttons the
        /// start handler disabled, and clears l_PerformanceRunning so the next click starts a run
        /// instead of cancelling.
        /// </summary>
        private unsafe void PerformanceTestWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Module1.DisconnectModule(Module1.g_hMod, 1, 0L);
            Module1.UnloadPduApiLibrary();
            PerfSyncTestBtn.Text = "Sync test";
            PerfAsyncTestBtn.Text = "Async test";
            PerfCyclicTestBtn.Text = "Cyclic test";
            PerfCyclicTestBtn.Enabled = true;
            PerfAsyncTestBtn.Enabled = true;
            PerfSyncTestBtn.Enabled = true;
            l_PerformanceRunning = false;
        }
        
        private void protocolChanged(object sender, EventArgs e)
        {
            m_Protocol = ResourceCbx.SelectedItem.ToString();
        }
        
        private void dPduApiNameChanges(object sender, EventArgs e) { }
        
        /// <summary>
        /// Picks a fixed resource list by searching the module name for a quoted friendly name; the
        /// last two branches match unquoted text anywhere in the name. The first match wins, and a
        /// name that matches nothing leaves the previous resource list in place. Each branch
        /// selects item 0, which fires protocolChanged and so updates m_Protocol.
        /// </summary>
        private void moduleNameChanged(object sender, EventArgs e)
        {
            m_moduleName = ModuleNameCbx.SelectedItem.ToString();
            if (m_moduleName.Contains("'eCOM'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "ECOM_UDS_ON_CAN1_HS",
                    "ECOM_KWP2000_ON_CAN1_HS",
                    "ECOM_RAWCAN_ON_CAN1_HS",
                    "ECOM_UDS_ON_CAN2_HS",
                    "ECOM_KWP2000_ON_CAN2_HS",
                    "ECOM_RAWCAN_ON_CAN2_HS"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'SDconnect'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "SDCONNECT_UDS_ON_CAN1_HS",
                    "SDCONNECT_KWP2000_ON_CAN1_HS",
                    "SDCONNECT_RAWCAN_ON_CAN1_HS",
                    "SDCONNECT_UDS_ON_CAN2_HS",
                    "SDCONNECT_KWP2000_ON_CAN2_HS",
                    "SDCONNECT_RAWCAN_ON_CAN2_HS"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'VAS6154'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "VAS6154_UDS_CAN1_HS_OBD6_14",
                    "VAS6154_KWP2000_CAN1_HS_OBD6_14",
                    "VAS6154_RAWCAN_CAN1_HS_OBD6_14",
                    "VAS6154_UDS_CAN2_LS_OBD8_9",
                    "VAS6154_KWP2000_CAN2_LS_OBD8_9",
                    "VAS6154_RAWCAN_CAN2_LS_OBD8_9"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'PT3G-VCI'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "PT3G_VCI_UDS_CAN1_HS_OBD6_14",
                    "PT3G_VCI_KWP2000_CAN1_HS_OBD6_14",
                    "PT3G_VCI_RAWCAN_CAN1_HS_OBD6_14",
                    "PT3G_VCI_UDS_CAN2_LS_OBD8_9",
                    "PT3G_VCI_KWP2000_CAN2_LS_OBD8_9",
                    "PT3G_VCI_RAWCAN_CAN2_LS_OBD8_9"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'TC XS 24'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "TC_XS_24_UDS_CAN1_HS_OBD6_14",
                    "TC_XS_24_KWP2000_CAN1_HS_OBD6_14",
                    "TC_XS_24_RAWCAN_CAN1_HS_OBD6_14",
                    "TC_XS_24_UDS_CAN2_HS_OBD7_15",
                    "TC_XS_24_KWP2000_CAN2_HS_OBD7_15",
                    "TC_XS_24_RAWCAN_CAN2_HS_OBD7_15"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'TC XS'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "TC_XS_UDS_CAN1_HS_OBD6_14",
                    "TC_XS_KWP2000_CAN1_HS_OBD6_14",
                    "TC_XS_RAWCAN_CAN1_HS_OBD6_14",
                    "TC_XS_UDS_CAN2_LS_OBD8_9",
                    "TC_XS_KWP2000_CAN2_LS_OBD8_9",
                    "TC_XS_RAWCAN_CAN2_LS_OBD8_9"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("'XentryConnect'"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "XENTRYCONNECT_UDS_ON_CAN1_HS",
                    "XENTRYCONNECT_KWP2000_ON_CAN1_HS",
                    "XENTRYCONNECT_RAWCAN_ON_CAN1_HS",
                    "XENTRYCONNECT_UDS_ON_CAN2_HS",
                    "XENTRYCONNECT_KWP2000_ON_CAN2_HS",
                    "XENTRYCONNECT_RAWCAN_ON_CAN2_HS"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("J2534"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "J2534_UDS_CAN1_HS_OBD6_14",
                    "J2534_KWP2000_CAN1_HS_OBD6_14",
                    "J2534_RAWCAN_CAN1_HS_OBD6_14"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            else if (m_moduleName.Contains("Vector"))
            {
                ResourceCbx.Items.Clear();
                ResourceCbx.Items.AddRange(new object[] {
                    "VECTOR_UDS_CAN1_HS_OBD6_14",
                    "VECTOR_KWP2000_CAN1_HS_OBD6_14",
                    "VECTOR_RAWCAN_CAN1_HS_OBD6_14"});
                ResourceCbx.SelectedItem = ResourceCbx.Items[0];
            }
            // An API left initialized by the Ethernet tab belongs to the old module, so it is
            // destructed and the library unloaded. Unchecking the box here re-enters
            // enableEthernetChanged before m_initialized is cleared.
            if (m_initialized)
            {
                Module1.DestructPduApi();
                Module1.UnloadPduApiLibrary();
                enableEthernetCheckBox.Checked = false;
                m_initialized = false;
            }
        }
        
        /// <summary>
        /// Shown fires once, after the form first appears, so the module list is filled at that
        /// point.
        /// </summary>
        private void formFirstShown(object sender, EventArgs e)
        {
            refreshAvailableModules();
        }
        
        /// <summary>
        /// Records the mode in Module1.m_performanceTestType before the run starts, relabels this
        /// button as its stop control, and disables the other two so only one mode runs at a time.
        /// </summary>
        private void buttonClickSerialTest(object sender, EventArgs e)
        {
            if (!l_PerformanceRunning)
            {
                Module1.m_performanceTestType = T_PerformanceTestType.Serial;
                PerfSyncTestBtn.Text = "Stop sync test";
                PerfAsyncTestBtn.Enabled = false;
                PerfCyclicTestBtn.Enabled = false;
                startPerformanceTest();
            }
            else
            {
                doPerformanceTestThread.CancelAsync();
            }
        }
        
        /// <summary>
        /// Same pattern as the sync handler, with the buffered mode and this button as the stop
        /// control.
        /// </summary>
        private void buttonClickBufferedTest(object sender, EventArgs e)
        {
            if (!l_PerformanceRunning)
            {
                Module1.m_performanceTestType = T_PerformanceTestType.Buffered;
                PerfAsyncTestBtn.Text = "Stop async test";
                PerfSyncTestBtn.Enabled = false;
                PerfCyclicTestBtn.Enabled = false;
                startPerformanceTest();
            }
            else
            {
                doPerformanceTestThread.CancelAsync();
            }
        }
        
        /// <summary>
        /// Same pattern as the sync handler, with the cyclic mode and this button as the stop
        /// control.
        /// </summary>
        private void buttonClickCyclicTest(object sender, EventArgs e)
        {
            if (!l_PerformanceRunning)
            {
                Module1.m_performanceTestType = T_PerformanceTestType.Cyclic;
                PerfCyclicTestBtn.Text = "Stop cyclic test";
                PerfSyncTestBtn.Enabled = false;
                PerfAsyncTestBtn.Enabled = false;
                startPerformanceTest();
            }
            else
            {
                doPerformanceTestThread.CancelAsync();
            }
        }
        
        /// <summary>
        /// Runs after the window has closed and releases the module and library even when no test
        /// is running.
        /// </summary>
        private unsafe void CloseMainFrame(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Module1.DisconnectModule(Module1.g_hMod, 1, 0L);
            Module1.UnloadPduApiLibrary();
        }
        
        /// <summary>
        /// A cancelled dialog keeps the old path; on OK the read-only path box takes the chosen
        /// file and the module list is rebuilt from it.
        /// </summary>
        private void callOpenDllFilename(object sender, EventArgs e)
        {
            if (OpenDllFilename.ShowDialog() == DialogResult.OK)
            {
                DllPathTbx.Text = OpenDllFilename.FileName;
                refreshAvailableModules();
            }
        }
        
        /// <summary>
        /// Builds a string from a null-terminated sbyte pointer and appends it with a newline. It
        /// writes the text box directly, so callers must be on the thread that owns errorTextBox.
        /// </summary>
        public static unsafe void AddErrorText(sbyte* l_message)
        {
            string message = new string(l_message);
            TextBox target = errorTextBox;
            target.Text = target.Text + message + Environment.NewLine;
        }
        
        private void label7_Click(object sender, EventArgs e) { }
        
        private void textBox5_TextChanged(object sender, EventArgs e) { }
        
        private void label7_Click_1(object sender, EventArgs e) { }
        
        private void textBox7_TextChanged(object sender, EventArgs e) { }
        
        /// <summary>
        /// Checking the box calls InitPduApi with no worker or args, so ReportProgress reports
        /// nothing and stores no result. If the API did not end up initialized, or ethernet(1)
        /// returns false, the box is unchecked. That re-enters this handler through the else
        /// branch, so ethernet(0) is sent.
        /// </summary>
        private void enableEthernetChanged(object sender, EventArgs e)
        {
            if (enableEthernetCheckBox.Checked)
            {
                InitPduApi(null, null, 1u);
                if (!m_initialized || !Module1.ethernet(1))
                {
                    enableEthernetCheckBox.Checked = false;
                }
            }
            else
            {
                Module1.ethernet(0);
            }
        }
        
        /// <summary>
        /// With the box checked, leaving the page sends ethernet(0), destructs and unloads the API,
        /// and clears m_initialized before unchecking. The uncheck then re-enters
        /// enableEthernetChanged, which sends ethernet(0) once more.
        /// </summary>
        private void selectedTabIndexChanged(object sender, EventArgs e)
        {
            if (mainTabControl.SelectedIndex != 4 && enableEthernetCheckBox.Checked)
            {
                Module1.ethernet(0);
                Module1.DestructPduApi();
                Module1.UnloadPduApiLibrary();
                m_initialized = false;
                enableEthernetCheckBox.Checked = false;
            }
        }
        
        private void tableLayoutPanel3_Paint(object sender, PaintEventArgs e) { }
        
        private void btnRefreshModule_Click(object sender, EventArgs e)
        {
            refreshAvailableModules();
        }
        
        /// <summary>
        /// When disposing, ReleaseResources runs inside try, and base.Dispose(true) runs in
        /// finally, so the base class is disposed even if the release throws. The finalizer path
        /// skips ReleaseResources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
