/*
 * Keeps a tree of servers, their instances and each instance's dbmcfg and database nodes, mirrored
 * under the registry key SOFTWARE\DB2Doc\Servers, where every instance subkey holds an encrypted
 * user, an encrypted password and a shell prompt. Selecting a node swaps the right-hand tab page
 * and toolbar state. Run or the context menus start background loads that open SSH sessions, run
 * db2 commands and wait for the prompt. Raw output lands in the logs DataSet and is parsed into
 * columns there. The report actions flatten those tables into two grids that can be saved as
 * tab-separated files.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;

using System.Data.Odbc;

using System.IO;
using System.Threading;
using System.Data;
using Microsoft.Win32;
using Encryption;
using Tamir.SharpSsh;
namespace MainConsole
{
	/// <summary>
	/// The single form of the program, which also holds Main, so it owns both the UI and all load
	/// state. Tree depth drives every handler: level 0 is the "Servers" root, level 1 a server,
	/// level 2 an instance, and level 3 either the dbmcfg node, which is always child 0 of an
	/// instance, or a database node at child index 1 and up.
	/// </summary>
	public class MainConsole : System.Windows.Forms.Form { 

		/// <summary>
		/// Node text doubles as data. A server's text is the SSH host name and its registry subkey
		/// name, an instance's text is its registry subkey name, and both are joined with a
		/// database or "dbmcfg" into the logs table keys, so every lookup depends on the exact text
		/// shown in the tree.
		/// </summary>
		private System.Windows.Forms.TreeView treeViewServers;
		/// <summary>
		/// Image indexes double as node state in code. 6 marks a node whose load is in progress, 11
		/// an instance whose last load has ended, 32 an idle dbmcfg child and 35 a database node.
		/// Several handlers test for index 6 to block removal and repeated loads.
		/// </summary>
		private System.Windows.Forms.ImageList imageListMain;
        private System.Windows.Forms.Splitter splitterTree;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonDBSave;
        private System.Windows.Forms.Button buttonDBCancel;
        private System.Windows.Forms.Button buttonDBEdit;
        private Panel panelBack;
        private StatusStrip statusStrip1;
        private ToolStrip toolStripMain;

        /// <summary>
        /// Results of loads: one table per key "server-instance-dbmcfg" or
        /// "server-instance-database", each with a first column "blob" holding the raw command
        /// output in row 0, followed by the columns parsed from it. Every load replaces its tables,
        /// and the shown code touches them only on the UI thread, directly or through Invoke.
        /// </summary>
        public DataSet logs;
        public DataSet instlogs;
        /// <summary>
        /// True while at least one diagwork load has not finished; diagwork recomputes it from
        /// diagloads in its finally block.
        /// </summary>
        public bool diagrunning;
        /// <summary>
        /// Number of diagwork loads started but not yet finished. load raises it on the UI thread
        /// before starting the work, and diagwork lowers it inside Invoke, so both changes happen
        /// on the UI thread.
        /// </summary>
        public int diagloads;
        public bool nfyrunning;
        /// <summary>
        /// Signature of diagwork, used for its asynchronous BeginInvoke/EndInvoke pair. Inside this
        /// class the simple name Delegate refers to this nested type and hides System.Delegate.
        /// </summary>
        public delegate string Delegate(System.Windows.Forms.TreeNode name);
        /// <summary>
        /// Same shape as Delegate but a distinct type, so endnfywork can cast AsyncState back to
        /// the delegate that started nfywork.
        /// </summary>
        public delegate string DelegateTwo(System.Windows.Forms.TreeNode name);
        /// <summary>
        /// Gate for starting further single loads. diagwork clears it when a load begins and sets
        /// it again only when neither diagrunning nor nfyrunning is true. AfterSelect checks it
        /// before enabling Run, and InitiateSingleLoad checks it before loading through a dbmcfg
        /// node.
        /// </summary>
        public bool readyfornext=true;
        /// <summary>
        /// Matches AddDatabases, so loadlog can run that method on the tree's thread through
        /// Control.Invoke.
        /// </summary>
        public delegate string DelegateDatabases(System.Windows.Forms.TreeNode nodetoadddatabases, string db);
        public delegate string DelegateInstInfo();
        public delegate string DelegateSearch();
        
        private Panel panelNonWindows;
        private Label labelServer;
        private Label labelPassword;
        private Label labelUser;
        private TextBox textBoxServer;
        private TextBox textBoxUser;
        private TextBox textBoxPassword;
        private Panel panelLogin;
        private ToolStripButton toolStripButtonRun;
        private ToolStripButton toolStripButtonHelp;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem ToolStripMenuItemFile;
        private ToolStripMenuItem ToolStripMenuItemHelp;
        private ToolStripMenuItem ToolStripMenuItemExit;
        private ToolStripMenuItem ToolStripMenuItemAbout;
        private ToolStripMenuItem ToolStripMenuItemHelper;
        private ContextMenuStrip contextMenuStripDiag;
        private ToolStripMenuItem ToolStripMenuItemDiagMessages;
        private ContextMenuStrip contextMenuStripInstance;
        private ToolStripMenuItem ToolStripMenuItemRemoveInstance;
        private ContextMenuStrip contextMenuStripServers;
        private ToolStripMenuItem ToolStripMenuItemNewServer;
        private ContextMenuStrip contextMenuStripAddedServers;
        private ToolStripMenuItem ToolStripMenuItemAddInstance;
        private ToolStripMenuItem ToolStripMenuItemRemoveServer;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonRemove;
        private TabControl tabControlMain;
        private TabPage tabPageOutput;
        private RichTextBox richTextBoxResponse;
        private ToolStripMenuItem ToolStripMenuItemGetDatabases;
        /// <summary>
        /// Set by load to the parent of the node that was selected when a load started.
        /// </summary>
        public TreeNode tnode;
        private TabPage tabPageUserInfo;
        private TabPage tabPageInstanceReport;
        private DataGridView dataGridViewInst;
        private Panel panelInstRptTop;
        private ToolStripMenuItem ToolStripMenuItemGenerateInstanceReport;
        private Splitter splitter1;
        private DataGridView dataGridViewInstcfg;
        private Panel panel1;
        private Label labelDbCfg;
        private Label labelInstanceConfig;
        private LinkLabel linkLabelInstance;
        private LinkLabel linkLabelDatabase;
        private ToolStripMenuItem ToolStripMenuItemGetServerReport;
        private ToolStripButton toolStripButtonReport;
        private Label labelPrompt;
        private TextBox textBoxPrompt;
        private Label label1;
        private Label label2;
        private PictureBox pictureBox1;
        private ToolStripMenuItem ToolStripMenuItemgetInstanceInfoall;
        
		/// <summary>
		/// Builds the controls, shows the splash form for three seconds and then fills the tree
		/// from the registry. All of this runs before Application.Run starts the message loop.
		/// </summary>
		public MainConsole () { 

            InitializeComponent();
            
			DB2Viewer.Intro introscreen = new DB2Viewer.Intro();
			introscreen.Show ();
            // No message loop is running yet, so these Refresh calls paint the splash at once.
            // Nothing else would process its paint messages before the Sleep below.
            introscreen.labelSplash1.Refresh();
            introscreen.labelSplash2.Refresh();

            introscreen.pictureBoxSplash.Refresh();
            introscreen.pictureBoxSplash1.Refresh();
            introscreen.pictureBoxSplash2.Refresh();
            introscreen.pictureBoxSplash3.Refresh();
            // Blocks the UI thread for three seconds. The splash stays as painted, and the main
            // form appears only after the constructor returns.
            System.Threading.Thread.Sleep(3000);
			introscreen.Close();
            // Replaces the designer's fixed location and size, so the tab control fills panelBack
            // whatever the window size.
            tabControlMain.Dock = DockStyle.Fill;
            // logs must exist before any selection handler, load or report reads it.
            logs = new DataSet();
            instlogs = new DataSet();
            // Runs last so that the tree control exists; it rebuilds the server and instance nodes
            // from the registry.
            initializethetree();
            
		}

		/// <summary>
		/// Disposes the designer container, which owns the image list and the context menus created
		/// with it, then lets the base form release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components!=null) 
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}


		#region "Windows Form Designer generated code"
		/// <summary>
		/// Designer layout and event wiring. Containers suspend layout while their children are
		/// added and resume at the end, so docking is computed once.
		/// </summary>
		private void InitializeComponent ()
		{

			this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainConsole));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.treeViewServers = new System.Windows.Forms.TreeView();
            this.imageListMain = new System.Windows.Forms.ImageList(this.components);
            this.splitterTree = new System.Windows.Forms.Splitter();
            this.panelLogin = new System.Windows.Forms.Panel();
            this.panelNonWindows = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.textBoxPrompt = new System.Windows.Forms.TextBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonDBEdit = new System.Windows.Forms.Button();
            this.buttonDBCancel = new System.Windows.Forms.Button();
            this.buttonDBSave = new System.Windows.Forms.Button();
            this.panelBack = new System.Windows.Forms.Panel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.richTextBoxResponse = new System.Windows.Forms.RichTextBox();
            this.tabPageUserInfo = new System.Windows.Forms.TabPage();
            this.tabPageInstanceReport = new System.Windows.Forms.TabPage();
            this.dataGridViewInst = new System.Windows.Forms.DataGridView();
            this.panelInstRptTop = new System.Windows.Forms.Panel();
            this.linkLabelDatabase = new System.Windows.Forms.LinkLabel();
            this.labelDbCfg = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dataGridViewInstcfg = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabelInstance = new System.Windows.Forms.LinkLabel();
            this.labelInstanceConfig = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemHelper = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDiag = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemDiagMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripInstance = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemGetDatabases = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemRemoveInstance = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemGenerateInstanceReport = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripServers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemNewServer = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripAddedServers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemAddInstance = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemRemoveServer = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemGetServerReport = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemgetInstanceInfoall = new System.Windows.Forms.ToolStripMenuItem();
            this.panelLogin.SuspendLayout();
            this.panelNonWindows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelBack.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.tabPageUserInfo.SuspendLayout();
            this.tabPageInstanceReport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInst)).BeginInit();
            this.panelInstRptTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInstcfg)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStripDiag.SuspendLayout();
            this.contextMenuStripInstance.SuspendLayout();
            this.contextMenuStripServers.SuspendLayout();
            this.contextMenuStripAddedServers.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewServers
            // 
            this.treeViewServers.BackColor = System.Drawing.Color.White;
            this.treeViewServers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewServers.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeViewServers.HideSelection = false;
            this.treeViewServers.ImageIndex = 0;
            this.treeViewServers.ImageList = this.imageListMain;
            this.treeViewServers.ItemHeight = 17;
            this.treeViewServers.LineColor = System.Drawing.Color.CornflowerBlue;
            this.treeViewServers.Location = new System.Drawing.Point(0, 63);
            this.treeViewServers.Name = "treeViewServers";
            this.treeViewServers.SelectedImageIndex = 0;
            this.treeViewServers.Size = new System.Drawing.Size(180, 406);
            this.treeViewServers.TabIndex = 2;
            // Selection drives the right pane and the toolbar. MouseUp handles right-clicks,
            // because a TreeView does not select a node on right-click by itself.
            this.treeViewServers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewServers_AfterSelect);
            this.treeViewServers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewServers_MouseUp);
            // 
            // imageListMain
            // 
            this.imageListMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMain.ImageStream")));
            this.imageListMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMain.Images.SetKeyName(0, "");
            this.imageListMain.Images.SetKeyName(1, "");
            this.imageListMain.Images.SetKeyName(2, "");
            this.imageListMain.Images.SetKeyName(3, "");
            this.imageListMain.Images.SetKeyName(4, "");
            this.imageListMain.Images.SetKeyName(5, "");
            this.imageListMain.Images.SetKeyName(6, "");
            this.imageListMain.Images.SetKeyName(7, "");
            this.imageListMain.Images.SetKeyName(8, "");
            this.imageListMain.Images.SetKeyName(9, "");
            this.imageListMain.Images.SetKeyName(10, "");
            this.imageListMain.Images.SetKeyName(11, "");
            this.imageListMain.Images.SetKeyName(12, "");
            this.imageListMain.Images.SetKeyName(13, "");
            this.imageListMain.Images.SetKeyName(14, "");
            this.imageListMain.Images.SetKeyName(15, "");
            this.imageListMain.Images.SetKeyName(16, "");
            this.imageListMain.Images.SetKeyName(17, "");
            this.imageListMain.Images.SetKeyName(18, "");
            this.imageListMain.Images.SetKeyName(19, "");
            this.imageListMain.Images.SetKeyName(20, "");
            this.imageListMain.Images.SetKeyName(21, "");
            this.imageListMain.Images.SetKeyName(22, "");
            this.imageListMain.Images.SetKeyName(23, "");
            this.imageListMain.Images.SetKeyName(24, "");
            this.imageListMain.Images.SetKeyName(25, "");
            this.imageListMain.Images.SetKeyName(26, "");
            this.imageListMain.Images.SetKeyName(27, "");
            this.imageListMain.Images.SetKeyName(28, "");
            this.imageListMain.Images.SetKeyName(29, "");
            this.imageListMain.Images.SetKeyName(30, "");
            this.imageListMain.Images.SetKeyName(31, "");
            this.imageListMain.Images.SetKeyName(32, "");
            this.imageListMain.Images.SetKeyName(33, "");
            // Only indexes 34 and 35 have key names. Code addresses every image by index;
            // AddDatabases uses 35 for database nodes.
            this.imageListMain.Images.SetKeyName(34, "dbs.gif");
            this.imageListMain.Images.SetKeyName(35, "Setting.gif");
            // 
            // splitterTree
            // 
            this.splitterTree.BackColor = System.Drawing.Color.LightSteelBlue;
            this.splitterTree.Location = new System.Drawing.Point(180, 63);
            this.splitterTree.Name = "splitterTree";
            this.splitterTree.Size = new System.Drawing.Size(3, 406);
            this.splitterTree.TabIndex = 4;
            this.splitterTree.TabStop = false;
            // 
            // panelLogin
            // 
            this.panelLogin.Controls.Add(this.panelNonWindows);
            // The credential boxes start disabled. buttonDBEdit_Click enables them, and
            // getLoginInfo and persistconnectioninfo disable them again.
            this.panelLogin.Enabled = false;
            this.panelLogin.Location = new System.Drawing.Point(6, 6);
            this.panelLogin.Name = "panelLogin";
            this.panelLogin.Size = new System.Drawing.Size(409, 157);
            this.panelLogin.TabIndex = 127;
            // 
            // panelNonWindows
            // 
            this.panelNonWindows.BackColor = System.Drawing.Color.Lavender;
            this.panelNonWindows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNonWindows.Controls.Add(this.pictureBox1);
            this.panelNonWindows.Controls.Add(this.label2);
            this.panelNonWindows.Controls.Add(this.label1);
            this.panelNonWindows.Controls.Add(this.labelPrompt);
            this.panelNonWindows.Controls.Add(this.textBoxPrompt);
            this.panelNonWindows.Controls.Add(this.labelServer);
            this.panelNonWindows.Controls.Add(this.labelPassword);
            this.panelNonWindows.Controls.Add(this.labelUser);
            this.panelNonWindows.Controls.Add(this.textBoxServer);
            this.panelNonWindows.Controls.Add(this.textBoxUser);
            this.panelNonWindows.Controls.Add(this.textBoxPassword);
            this.panelNonWindows.Location = new System.Drawing.Point(20, 14);
            this.panelNonWindows.Name = "panelNonWindows";
            this.panelNonWindows.Size = new System.Drawing.Size(330, 132);
            this.panelNonWindows.TabIndex = 123;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(262, 76);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(26, 22);
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(259, 101);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(14, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "$";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.SteelBlue;
            this.label1.Location = new System.Drawing.Point(155, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Eg: [/home/db2instn]";
            // 
            // labelPrompt
            // 
            this.labelPrompt.AutoSize = true;
            this.labelPrompt.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelPrompt.Location = new System.Drawing.Point(7, 101);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(40, 13);
            this.labelPrompt.TabIndex = 19;
            this.labelPrompt.Text = "Prompt";
            // 
            // textBoxPrompt
            // 
            this.textBoxPrompt.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.textBoxPrompt.Location = new System.Drawing.Point(70, 98);
            this.textBoxPrompt.Name = "textBoxPrompt";
            this.textBoxPrompt.Size = new System.Drawing.Size(79, 20);
            this.textBoxPrompt.TabIndex = 18;
            // Default prompt text. loadlog treats output as complete only when the trimmed output
            // ends with the prompt saved for the instance.
            this.textBoxPrompt.Text = "$";
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelServer.Location = new System.Drawing.Point(7, 15);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(38, 13);
            this.labelServer.TabIndex = 12;
            this.labelServer.Text = "Server";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelPassword.Location = new System.Drawing.Point(7, 73);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(53, 13);
            this.labelPassword.TabIndex = 14;
            this.labelPassword.Text = "Password";
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelUser.Location = new System.Drawing.Point(7, 44);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(29, 13);
            this.labelUser.TabIndex = 13;
            this.labelUser.Text = "User";
            // 
            // textBoxServer
            // 
            this.textBoxServer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxServer.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.textBoxServer.Location = new System.Drawing.Point(70, 12);
            this.textBoxServer.Name = "textBoxServer";
            this.textBoxServer.Size = new System.Drawing.Size(79, 20);
            this.textBoxServer.TabIndex = 15;
            // 
            // textBoxUser
            // 
            this.textBoxUser.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxUser.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.textBoxUser.Location = new System.Drawing.Point(70, 41);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(79, 20);
            this.textBoxUser.TabIndex = 16;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.textBoxPassword.Location = new System.Drawing.Point(70, 70);
            this.textBoxPassword.Name = "textBoxPassword";
            // Masks the decrypted password that getLoginInfo places here.
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(79, 20);
            this.textBoxPassword.TabIndex = 17;
            // 
            // buttonDBEdit
            // 
            this.buttonDBEdit.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.buttonDBEdit.Location = new System.Drawing.Point(43, 169);
            this.buttonDBEdit.Name = "buttonDBEdit";
            this.buttonDBEdit.Size = new System.Drawing.Size(48, 23);
            this.buttonDBEdit.TabIndex = 117;
            this.buttonDBEdit.Text = "Edit";
            this.buttonDBEdit.UseVisualStyleBackColor = false;
            this.buttonDBEdit.Click += new System.EventHandler(this.buttonDBEdit_Click);
            // 
            // buttonDBCancel
            // 
            this.buttonDBCancel.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.buttonDBCancel.Location = new System.Drawing.Point(97, 169);
            this.buttonDBCancel.Name = "buttonDBCancel";
            this.buttonDBCancel.Size = new System.Drawing.Size(48, 23);
            this.buttonDBCancel.TabIndex = 116;
            this.buttonDBCancel.Text = "Cancel";
            this.buttonDBCancel.UseVisualStyleBackColor = false;
            this.buttonDBCancel.Click += new System.EventHandler(this.buttonDBCancel_Click);
            // 
            // buttonDBSave
            // 
            this.buttonDBSave.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.buttonDBSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDBSave.Location = new System.Drawing.Point(151, 169);
            this.buttonDBSave.Name = "buttonDBSave";
            this.buttonDBSave.Size = new System.Drawing.Size(48, 23);
            this.buttonDBSave.TabIndex = 112;
            this.buttonDBSave.Text = "Save";
            this.buttonDBSave.UseVisualStyleBackColor = false;
            this.buttonDBSave.Click += new System.EventHandler(this.buttonDBSave_Click);
            // 
            // panelBack
            // 
            this.panelBack.BackColor = System.Drawing.Color.White;
            this.panelBack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBack.Controls.Add(this.tabControlMain);
            this.panelBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBack.Location = new System.Drawing.Point(183, 63);
            this.panelBack.Name = "panelBack";
            this.panelBack.Size = new System.Drawing.Size(530, 406);
            this.panelBack.TabIndex = 10;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageOutput);
            this.tabControlMain.Controls.Add(this.tabPageUserInfo);
            this.tabControlMain.Controls.Add(this.tabPageInstanceReport);
            this.tabControlMain.Location = new System.Drawing.Point(20, 20);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(477, 329);
            this.tabControlMain.TabIndex = 15;
            // Hidden until the first tree selection; manageRightPane makes it visible.
            this.tabControlMain.Visible = false;
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.richTextBoxResponse);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 22);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOutput.Size = new System.Drawing.Size(469, 303);
            this.tabPageOutput.TabIndex = 0;
            this.tabPageOutput.Text = "Configuration";
            this.tabPageOutput.UseVisualStyleBackColor = true;
            // 
            // richTextBoxResponse
            // 
            this.richTextBoxResponse.BackColor = System.Drawing.Color.White;
            this.richTextBoxResponse.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxResponse.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxResponse.ForeColor = System.Drawing.Color.RoyalBlue;
            this.richTextBoxResponse.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxResponse.Name = "richTextBoxResponse";
            // Shows the raw output stored in logs for the selected level-3 node; users cannot edit
            // it.
            this.richTextBoxResponse.ReadOnly = true;
            this.richTextBoxResponse.Size = new System.Drawing.Size(463, 297);
            this.richTextBoxResponse.TabIndex = 0;
            this.richTextBoxResponse.Text = "";
            // 
            // tabPageUserInfo
            // 
            this.tabPageUserInfo.Controls.Add(this.buttonDBEdit);
            this.tabPageUserInfo.Controls.Add(this.buttonDBCancel);
            this.tabPageUserInfo.Controls.Add(this.panelLogin);
            this.tabPageUserInfo.Controls.Add(this.buttonDBSave);
            this.tabPageUserInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageUserInfo.Name = "tabPageUserInfo";
            this.tabPageUserInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUserInfo.Size = new System.Drawing.Size(469, 303);
            this.tabPageUserInfo.TabIndex = 1;
            this.tabPageUserInfo.Text = "User Info";
            this.tabPageUserInfo.UseVisualStyleBackColor = true;
            // 
            // tabPageInstanceReport
            // 
            this.tabPageInstanceReport.Controls.Add(this.dataGridViewInst);
            this.tabPageInstanceReport.Controls.Add(this.panelInstRptTop);
            this.tabPageInstanceReport.Controls.Add(this.splitter1);
            this.tabPageInstanceReport.Controls.Add(this.dataGridViewInstcfg);
            this.tabPageInstanceReport.Controls.Add(this.panel1);
            this.tabPageInstanceReport.Location = new System.Drawing.Point(4, 22);
            this.tabPageInstanceReport.Name = "tabPageInstanceReport";
            this.tabPageInstanceReport.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInstanceReport.Size = new System.Drawing.Size(469, 303);
            this.tabPageInstanceReport.TabIndex = 2;
            this.tabPageInstanceReport.Text = "Instance Report";
            this.tabPageInstanceReport.UseVisualStyleBackColor = true;
            // 
            // dataGridViewInst
            // 
            this.dataGridViewInst.AllowUserToAddRows = false;
            this.dataGridViewInst.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridViewInst.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewInst.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewInst.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewInst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewInst.Location = new System.Drawing.Point(3, 246);
            this.dataGridViewInst.Name = "dataGridViewInst";
            this.dataGridViewInst.ReadOnly = true;
            this.dataGridViewInst.RowHeadersVisible = false;
            this.dataGridViewInst.RowTemplate.Height = 20;
            this.dataGridViewInst.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewInst.Size = new System.Drawing.Size(463, 54);
            this.dataGridViewInst.TabIndex = 1;
            // 
            // panelInstRptTop
            // 
            this.panelInstRptTop.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelInstRptTop.Controls.Add(this.linkLabelDatabase);
            this.panelInstRptTop.Controls.Add(this.labelDbCfg);
            this.panelInstRptTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInstRptTop.Location = new System.Drawing.Point(3, 206);
            this.panelInstRptTop.Name = "panelInstRptTop";
            this.panelInstRptTop.Size = new System.Drawing.Size(463, 40);
            this.panelInstRptTop.TabIndex = 0;
            // 
            // linkLabelDatabase
            // 
            this.linkLabelDatabase.AutoSize = true;
            this.linkLabelDatabase.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelDatabase.Image")));
            this.linkLabelDatabase.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelDatabase.Location = new System.Drawing.Point(3, 21);
            this.linkLabelDatabase.Name = "linkLabelDatabase";
            this.linkLabelDatabase.Size = new System.Drawing.Size(116, 13);
            this.linkLabelDatabase.TabIndex = 3;
            this.linkLabelDatabase.TabStop = true;
            this.linkLabelDatabase.Text = "    Download into Excel";
            this.linkLabelDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabelDatabase.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDatabase_LinkClicked);
            // 
            // labelDbCfg
            // 
            this.labelDbCfg.AutoSize = true;
            this.labelDbCfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDbCfg.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelDbCfg.Location = new System.Drawing.Point(3, 8);
            this.labelDbCfg.Name = "labelDbCfg";
            this.labelDbCfg.Size = new System.Drawing.Size(178, 13);
            this.labelDbCfg.TabIndex = 1;
            this.labelDbCfg.Text = "DATABASE CONFIGURATION";
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(3, 203);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(463, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // dataGridViewInstcfg
            // 
            this.dataGridViewInstcfg.AllowUserToAddRows = false;
            this.dataGridViewInstcfg.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridViewInstcfg.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewInstcfg.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewInstcfg.DefaultCellStyle = dataGridViewCellStyle3;
            // Docked to the top with a fixed height, so the database grid, docked Fill and added
            // earlier, takes the space left below the header panels and splitter.
            this.dataGridViewInstcfg.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataGridViewInstcfg.Location = new System.Drawing.Point(3, 43);
            this.dataGridViewInstcfg.Name = "dataGridViewInstcfg";
            this.dataGridViewInstcfg.ReadOnly = true;
            this.dataGridViewInstcfg.RowHeadersVisible = false;
            this.dataGridViewInstcfg.RowHeadersWidth = 30;
            this.dataGridViewInstcfg.RowTemplate.Height = 20;
            this.dataGridViewInstcfg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewInstcfg.Size = new System.Drawing.Size(463, 160);
            this.dataGridViewInstcfg.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panel1.Controls.Add(this.linkLabelInstance);
            this.panel1.Controls.Add(this.labelInstanceConfig);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(463, 40);
            this.panel1.TabIndex = 1;
            // 
            // linkLabelInstance
            // 
            this.linkLabelInstance.AutoSize = true;
            this.linkLabelInstance.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelInstance.Image")));
            this.linkLabelInstance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelInstance.Location = new System.Drawing.Point(3, 21);
            this.linkLabelInstance.Name = "linkLabelInstance";
            this.linkLabelInstance.Size = new System.Drawing.Size(116, 13);
            this.linkLabelInstance.TabIndex = 2;
            this.linkLabelInstance.TabStop = true;
            this.linkLabelInstance.Text = "    Download into Excel";
            this.linkLabelInstance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabelInstance.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInstance_LinkClicked);
            // 
            // labelInstanceConfig
            // 
            this.labelInstanceConfig.AutoSize = true;
            this.labelInstanceConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInstanceConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelInstanceConfig.Location = new System.Drawing.Point(3, 8);
            this.labelInstanceConfig.Name = "labelInstanceConfig";
            this.labelInstanceConfig.Size = new System.Drawing.Size(175, 13);
            this.labelInstanceConfig.TabIndex = 0;
            this.labelInstanceConfig.Text = "INSTANCE CONFIGURATION";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 469);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(713, 22);
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRun,
            this.toolStripButtonAdd,
            this.toolStripButtonRemove,
            this.toolStripButtonHelp,
            this.toolStripButtonReport});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(713, 39);
            this.toolStripMain.TabIndex = 16;
            // 
            // toolStripButtonRun
            // 
            this.toolStripButtonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRun.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRun.Image")));
            this.toolStripButtonRun.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRun.Name = "toolStripButtonRun";
            this.toolStripButtonRun.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonRun.Text = "Run";
            this.toolStripButtonRun.Click += new System.EventHandler(this.toolStripButtonRun_Click);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAdd.Image")));
            this.toolStripButtonAdd.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new System.Drawing.Size(36, 36);
            // The Add and Remove buttons carry their description in Tag rather than Text. Their
            // enabled state is managed per selection by manageRightPane and AfterSelect.
            this.toolStripButtonAdd.Tag = "Add Server/Instance";
            this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRemove.Image")));
            this.toolStripButtonRemove.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonRemove.Tag = "Remove Server/Instance";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonHelp.Text = "Help";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReport.Image")));
            this.toolStripButtonReport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Size = new System.Drawing.Size(36, 36);
            this.toolStripButtonReport.ToolTipText = "Generate Report";
            this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemFile,
            this.ToolStripMenuItemHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(713, 24);
            this.menuStrip1.TabIndex = 17;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ToolStripMenuItemFile
            // 
            this.ToolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemExit});
            this.ToolStripMenuItemFile.Name = "ToolStripMenuItemFile";
            this.ToolStripMenuItemFile.Size = new System.Drawing.Size(35, 20);
            this.ToolStripMenuItemFile.Text = "File";
            this.ToolStripMenuItemFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ToolStripMenuItemExit
            // 
            this.ToolStripMenuItemExit.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemExit.Image")));
            this.ToolStripMenuItemExit.Name = "ToolStripMenuItemExit";
            this.ToolStripMenuItemExit.Size = new System.Drawing.Size(103, 22);
            this.ToolStripMenuItemExit.Text = "Exit";
            this.ToolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExit_Click);
            // 
            // ToolStripMenuItemHelp
            // 
            this.ToolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAbout,
            this.ToolStripMenuItemHelper});
            this.ToolStripMenuItemHelp.Name = "ToolStripMenuItemHelp";
            this.ToolStripMenuItemHelp.Size = new System.Drawing.Size(40, 20);
            this.ToolStripMenuItemHelp.Text = "Help";
            this.ToolStripMenuItemHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ToolStripMenuItemAbout
            // 
            this.ToolStripMenuItemAbout.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemAbout.Image")));
            this.ToolStripMenuItemAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemAbout.Name = "ToolStripMenuItemAbout";
            this.ToolStripMenuItemAbout.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenuItemAbout.Text = "About";
            this.ToolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAbout_Click);
            // 
            // ToolStripMenuItemHelper
            // 
            this.ToolStripMenuItemHelper.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemHelper.Image")));
            this.ToolStripMenuItemHelper.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemHelper.Name = "ToolStripMenuItemHelper";
            this.ToolStripMenuItemHelper.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenuItemHelper.Text = "Help";
            this.ToolStripMenuItemHelper.Click += new System.EventHandler(this.ToolStripMenuItemHelper_Click);
            // 
            // contextMenuStripDiag
            // 
            this.contextMenuStripDiag.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemDiagMessages});
            this.contextMenuStripDiag.Name = "contextMenuStripDiag";
            this.contextMenuStripDiag.Size = new System.Drawing.Size(194, 34);
            // 
            // ToolStripMenuItemDiagMessages
            // 
            this.ToolStripMenuItemDiagMessages.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemDiagMessages.Image")));
            this.ToolStripMenuItemDiagMessages.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemDiagMessages.Name = "ToolStripMenuItemDiagMessages";
            this.ToolStripMenuItemDiagMessages.Size = new System.Drawing.Size(193, 30);
            this.ToolStripMenuItemDiagMessages.Text = "Get Instance Info ...";
            this.ToolStripMenuItemDiagMessages.Click += new System.EventHandler(this.ToolStripMenuItemDiagMessages_Click);
            // 
            // contextMenuStripInstance
            // 
            this.contextMenuStripInstance.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemGetDatabases,
            this.ToolStripMenuItemRemoveInstance,
            this.ToolStripMenuItemGenerateInstanceReport});
            this.contextMenuStripInstance.Name = "contextMenuStripInstance";
            this.contextMenuStripInstance.Size = new System.Drawing.Size(190, 94);
            // 
            // ToolStripMenuItemGetDatabases
            // 
            this.ToolStripMenuItemGetDatabases.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemGetDatabases.Image")));
            this.ToolStripMenuItemGetDatabases.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemGetDatabases.Name = "ToolStripMenuItemGetDatabases";
            this.ToolStripMenuItemGetDatabases.Size = new System.Drawing.Size(189, 30);
            this.ToolStripMenuItemGetDatabases.Text = "Get instance info ...";
            this.ToolStripMenuItemGetDatabases.Click += new System.EventHandler(this.ToolStripMenuItemGetDatabases_Click);
            // 
            // ToolStripMenuItemRemoveInstance
            // 
            this.ToolStripMenuItemRemoveInstance.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemRemoveInstance.Image")));
            this.ToolStripMenuItemRemoveInstance.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemRemoveInstance.Name = "ToolStripMenuItemRemoveInstance";
            this.ToolStripMenuItemRemoveInstance.Size = new System.Drawing.Size(189, 30);
            this.ToolStripMenuItemRemoveInstance.Text = "Remove Instance";
            this.ToolStripMenuItemRemoveInstance.Click += new System.EventHandler(this.ToolStripMenuItemRemoveInstance_Click);
            // 
            // ToolStripMenuItemGenerateInstanceReport
            // 
            this.ToolStripMenuItemGenerateInstanceReport.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemGenerateInstanceReport.Image")));
            this.ToolStripMenuItemGenerateInstanceReport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemGenerateInstanceReport.Name = "ToolStripMenuItemGenerateInstanceReport";
            this.ToolStripMenuItemGenerateInstanceReport.Size = new System.Drawing.Size(189, 30);
            this.ToolStripMenuItemGenerateInstanceReport.Text = "Generate Report";
            this.ToolStripMenuItemGenerateInstanceReport.Click += new System.EventHandler(this.ToolStripMenuItemGenerateInstanceReport_Click);
            // 
            // contextMenuStripServers
            // 
            this.contextMenuStripServers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemNewServer});
            this.contextMenuStripServers.Name = "contextMenuStripServers";
            this.contextMenuStripServers.Size = new System.Drawing.Size(185, 34);
            // 
            // ToolStripMenuItemNewServer
            // 
            this.ToolStripMenuItemNewServer.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemNewServer.Image")));
            this.ToolStripMenuItemNewServer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemNewServer.Name = "ToolStripMenuItemNewServer";
            this.ToolStripMenuItemNewServer.Size = new System.Drawing.Size(184, 30);
            this.ToolStripMenuItemNewServer.Text = "Add new server ...";
            this.ToolStripMenuItemNewServer.Click += new System.EventHandler(this.ToolStripMenuItemNewServer_Click);
            // 
            // contextMenuStripAddedServers
            // 
            this.contextMenuStripAddedServers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAddInstance,
            this.ToolStripMenuItemRemoveServer,
            this.ToolStripMenuItemGetServerReport,
            this.ToolStripMenuItemgetInstanceInfoall});
            this.contextMenuStripAddedServers.Name = "contextMenuStripAddedServers";
            this.contextMenuStripAddedServers.Size = new System.Drawing.Size(211, 124);
            // 
            // ToolStripMenuItemAddInstance
            // 
            this.ToolStripMenuItemAddInstance.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemAddInstance.Image")));
            this.ToolStripMenuItemAddInstance.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemAddInstance.Name = "ToolStripMenuItemAddInstance";
            this.ToolStripMenuItemAddInstance.Size = new System.Drawing.Size(210, 30);
            this.ToolStripMenuItemAddInstance.Text = "Add instance ...";
            this.ToolStripMenuItemAddInstance.Click += new System.EventHandler(this.ToolStripMenuItemAddInstance_Click);
            // 
            // ToolStripMenuItemRemoveServer
            // 
            this.ToolStripMenuItemRemoveServer.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemRemoveServer.Image")));
            this.ToolStripMenuItemRemoveServer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemRemoveServer.Name = "ToolStripMenuItemRemoveServer";
            this.ToolStripMenuItemRemoveServer.Size = new System.Drawing.Size(210, 30);
            this.ToolStripMenuItemRemoveServer.Text = "Remove server ...";
            this.ToolStripMenuItemRemoveServer.Click += new System.EventHandler(this.ToolStripMenuItemRemoveServer_Click);
            // 
            // ToolStripMenuItemGetServerReport
            // 
            this.ToolStripMenuItemGetServerReport.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemGetServerReport.Image")));
            this.ToolStripMenuItemGetServerReport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemGetServerReport.Name = "ToolStripMenuItemGetServerReport";
            this.ToolStripMenuItemGetServerReport.Size = new System.Drawing.Size(210, 30);
            this.ToolStripMenuItemGetServerReport.Text = "Generate Report ...";
            this.ToolStripMenuItemGetServerReport.Click += new System.EventHandler(this.ToolStripMenuItemGetServerReport_Click);
            // 
            // ToolStripMenuItemgetInstanceInfoall
            // 
            this.ToolStripMenuItemgetInstanceInfoall.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMenuItemgetInstanceInfoall.Image")));
            this.ToolStripMenuItemgetInstanceInfoall.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolStripMenuItemgetInstanceInfoall.Name = "ToolStripMenuItemgetInstanceInfoall";
            this.ToolStripMenuItemgetInstanceInfoall.Size = new System.Drawing.Size(210, 30);
            this.ToolStripMenuItemgetInstanceInfoall.Text = "Get instance info (all) ...";
            this.ToolStripMenuItemgetInstanceInfoall.Click += new System.EventHandler(this.ToolStripMenuItemgetInstanceInfoall_Click);
            // 
            // MainConsole
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(713, 491);
            // Controls docked later in this list are laid out first. menuStrip1 and toolStripMain
            // take the top, statusStrip1 the bottom, the tree docks left and the splitter beside
            // it. panelBack, added first, fills what is left.
            this.Controls.Add(this.panelBack);
            this.Controls.Add(this.splitterTree);
            this.Controls.Add(this.treeViewServers);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainConsole";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DB2Doc";
            // The form opens maximized and centred, with the tree on the left and the tab control
            // filling the rest.
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panelLogin.ResumeLayout(false);
            this.panelNonWindows.ResumeLayout(false);
            this.panelNonWindows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelBack.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            this.tabPageUserInfo.ResumeLayout(false);
            this.tabPageInstanceReport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInst)).EndInit();
            this.panelInstRptTop.ResumeLayout(false);
            this.panelInstRptTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewInstcfg)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStripDiag.ResumeLayout(false);
            this.contextMenuStripInstance.ResumeLayout(false);
            this.contextMenuStripServers.ResumeLayout(false);
            this.contextMenuStripAddedServers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Windows Forms controls and the common dialogs, such as SaveFileDialog, need a
		/// single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main () { 

			// The name shows in debuggers and tells this thread apart from the thread-pool threads
			// that run the loads.
			Thread.CurrentThread.Name = "UI Thread";

			
            // Runs the message loop until the form closes. The constructor, splash delay included,
            // finishes before the loop starts.
            Application.Run(new MainConsole());
		}

        /// <summary>
        /// Switches the User Info tab into edit mode. Cancel and Save both return it to read-only
        /// mode through getLoginInfo or persistconnectioninfo.
        /// </summary>
        private void buttonDBEdit_Click(object sender, System.EventArgs e)
        {
            // Set property values to edit mode
            buttonDBEdit.Enabled = false;
            buttonDBCancel.Enabled = true;
            buttonDBSave.Enabled = true;

            panelLogin.Enabled = true;
        }
        private void buttonDBCancel_Click(object sender, System.EventArgs e)
        {
            // Reloads the stored values from the registry, which discards unsaved edits, and puts
            // the buttons back into read-only mode.
            getLoginInfo();
        }
        private void buttonDBSave_Click(object sender, System.EventArgs e)
        {
            // Encrypts and writes the boxes for the selected instance. The selection must still be
            // that instance node, because the registry path comes from it.
            persistconnectioninfo();
        }
		/// <summary>
		/// On right-click, selects the node under the cursor and opens the context menu for its
		/// level: contextMenuStripServers for the root, contextMenuStripAddedServers for a server,
		/// contextMenuStripInstance for an instance and contextMenuStripDiag for a level-3 node.
		/// The branches run from shallow to deep, so each walks only as many Parent links as its
		/// node has.
		/// </summary>
		private void treeViewServers_MouseUp (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{				
				if(e.Button == MouseButtons.Right)
				{
                    // Setting SelectedNode raises AfterSelect when the selection changes, so the
                    // right pane and toolbar update before the menu opens.
                    this.treeViewServers.SelectedNode = this.treeViewServers.GetNodeAt(e.X,e.Y);
                    // A click on empty space selects nothing, and no menu opens.
                    if (treeViewServers.SelectedNode == null) { return; }
                    if (treeViewServers.SelectedNode.Text =="Servers" && treeViewServers.SelectedNode.Level ==0)
                    {
                        this.treeViewServers.SelectedNode = this.treeViewServers.GetNodeAt(e.X,e.Y);
                        Point pt = new Point(e.X,e.Y);
                        TreeNode server = treeViewServers.GetNodeAt(pt);
                        if(server == null ) { return; }

                        // The mouse point is relative to the tree. Converting it through screen
                        // coordinates makes it relative to the form, which is what Show(this,
                        // point) expects.
                        Point screenPoint = treeViewServers.PointToScreen(pt);
                        Point local = this.PointToClient(screenPoint);
                        this.contextMenuStripServers.Show(this, local);
                    }
                    else if (treeViewServers.SelectedNode.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 1)
                    {
                        // Server node: the same node lookup and coordinate conversion as for the
                        // root, followed by a check of the server's instances.
                        this.treeViewServers.SelectedNode = this.treeViewServers.GetNodeAt(e.X, e.Y);
                        Point pt = new Point(e.X, e.Y);
                        TreeNode server = treeViewServers.GetNodeAt(pt);
                        if (server == null) { return; }

                        Point screenPoint = treeViewServers.PointToScreen(pt);
                        Point local = this.PointToClient(screenPoint);
                        
                        Boolean active = false;
                        // If any instance under the server is loading (image 6 on both indexes),
                        // Remove server is disabled, so its registry subtree and node are not
                        // deleted during a load.
                        for (int i = 0; i < treeViewServers.SelectedNode.Nodes.Count; i++)
                        {
                            if (treeViewServers.SelectedNode.Nodes[i].ImageIndex == 6 && treeViewServers.SelectedNode.Nodes[i].SelectedImageIndex == 6)
                            {
                                active = true;
                            }
                        }

                        if(active)
                        { this.ToolStripMenuItemRemoveServer.Enabled  =false; }
                        else
                        { this.ToolStripMenuItemRemoveServer.Enabled = true; }
                        
                        this.contextMenuStripAddedServers.Show(this, local);
                    }
                    else if (treeViewServers.SelectedNode.Parent.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 2)
                    {
                        // Instance node: the menu offers loading, removal and the report.
                        this.treeViewServers.SelectedNode = this.treeViewServers.GetNodeAt(e.X, e.Y);
                        Point pt = new Point(e.X, e.Y);
                        TreeNode server = treeViewServers.GetNodeAt(pt);
                        if (server == null) { return; }

                        Point screenPoint = treeViewServers.PointToScreen(pt);
                        Point local = this.PointToClient(screenPoint);
                        // An instance that is loading cannot be removed from its context menu.
                        if (treeViewServers.SelectedNode.ImageIndex == 6 && treeViewServers.SelectedNode.SelectedImageIndex == 6)
                        {
                            this.ToolStripMenuItemRemoveInstance.Enabled = false;
                        }
                        else
                        { this.ToolStripMenuItemRemoveInstance.Enabled = true; }
                        this.contextMenuStripInstance.Show(this, local);
                    }
                    else if (treeViewServers.SelectedNode.Parent.Parent.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 3)
                    {
                        // Level-3 node, either dbmcfg or a database. The handler of the menu item
                        // decides from the node's text whether a load starts.
                        this.treeViewServers.SelectedNode = this.treeViewServers.GetNodeAt(e.X, e.Y);
                        Point pt = new Point(e.X, e.Y);
                        TreeNode server = treeViewServers.GetNodeAt(pt);
                        if (server == null) { return; }

                        Point screenPoint = treeViewServers.PointToScreen(pt);
                        Point local = this.PointToClient(screenPoint);
                        this.contextMenuStripDiag.Show(this, local);
                    }

				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// manageRightPane first resets the tab pages and disables Add, Remove and Run; the
		/// branches below re-enable what suits the new node. Level-3 nodes show the raw output
		/// stored for them, and instance nodes load their credentials into the User Info tab.
		/// </summary>
		private void treeViewServers_AfterSelect (object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
                manageRightPane();


                // Root selected: Add is enabled for creating a new server.
                if (treeViewServers.SelectedNode.Text == "Servers" && treeViewServers.SelectedNode.Level == 0)
                {
                    this.toolStripButtonAdd.Enabled = true;
                }
                else if (treeViewServers.SelectedNode.Text.StartsWith("dbmcfg") && treeViewServers.SelectedNode.Level == 3)
                {
                    // Run is re-enabled only while no load has cleared readyfornext.
                    if (this.readyfornext)
                    { this.toolStripButtonRun.Enabled = true; }

                    // Key example: the dbmcfg node under instance "inst1" of server "srv1" reads
                    // table "srv1-inst1-dbmcfg", showing its raw blob text. If no load has stored
                    // that table, the box is cleared.
                    if (logs.Tables.Contains(treeViewServers.SelectedNode.Parent.Parent.Text + "-" + treeViewServers.SelectedNode.Parent.Text + "-dbmcfg"))
                    {
                        richTextBoxResponse.Text = logs.Tables[treeViewServers.SelectedNode.Parent.Parent.Text + "-" + treeViewServers.SelectedNode.Parent.Text + "-dbmcfg"].Rows[0].ItemArray[0].ToString();
                    }
                    else
                    {
                        richTextBoxResponse.Text = "";
                    }

                }
                else if (treeViewServers.SelectedNode.Level == 3)
                {
                    // A database node shows its raw db cfg output; the same readyfornext rule
                    // applies to Run.
                    if (this.readyfornext)
                    { this.toolStripButtonRun.Enabled = true; }

                    // Database nodes use their own text as the last part of the key, for example
                    // "srv1-inst1-SAMPLE". While loadlog has "(processing...)" appended to the
                    // text, the lookup misses and the box is cleared.
                    if (logs.Tables.Contains(treeViewServers.SelectedNode.Parent.Parent.Text + "-" + treeViewServers.SelectedNode.Parent.Text + "-" + treeViewServers.SelectedNode.Text))
                    {
                        richTextBoxResponse.Text = logs.Tables[treeViewServers.SelectedNode.Parent.Parent.Text + "-" + treeViewServers.SelectedNode.Parent.Text + "-" + treeViewServers.SelectedNode.Text].Rows[0].ItemArray[0].ToString();
                    }
                    else
                    {
                        richTextBoxResponse.Text = "";
                    }
                    
                }
                else if (treeViewServers.SelectedNode.Parent.Text == "Servers")
                {
                    // Server selected: Remove is allowed only when no instance under it is
                    // loading. Add, for a new instance, and Run, for all instances, are enabled;
                    // unlike the other branches, this one does not check readyfornext for Run.
                    Boolean active = false;
                    for (int i = 0; i < treeViewServers.SelectedNode.Nodes.Count; i++)
                    {
                        if (treeViewServers.SelectedNode.Nodes[i].ImageIndex == 6 && treeViewServers.SelectedNode.Nodes[i].SelectedImageIndex == 6)
                        {
                            active = true;
                        }
                    }

                    if (active)
                    { this.toolStripButtonRemove.Enabled = false; }
                    else
                    { this.toolStripButtonRemove.Enabled = true; }

                    this.toolStripButtonAdd.Enabled = true;
                    this.toolStripButtonRun.Enabled = true;
                }
                else if (treeViewServers.SelectedNode.Parent.Parent.Text == "Servers")
                {
                    // Instance selected: Remove follows the image-6 rule, Run the readyfornext
                    // rule, and getLoginInfo fills the User Info tab, which expects exactly this
                    // selection.
                    if (treeViewServers.SelectedNode.ImageIndex == 6 && treeViewServers.SelectedNode.SelectedImageIndex == 6)
                    {
                        this.toolStripButtonRemove.Enabled = false;
                    }
                    else
                    { this.toolStripButtonRemove.Enabled = true; }
                    if (this.readyfornext)
                    { this.toolStripButtonRun.Enabled = true; }

                    getLoginInfo();
                }
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// At level 1, loads every idle instance of the server; at levels 2 and 3,
        /// InitiateSingleLoad picks the instance to load. At the root nothing happens.
        /// </summary>
        private void toolStripButtonRun_Click(object sender, EventArgs e)
        {
            if (treeViewServers.SelectedNode.Level == 1)
            {
                getAllInstances();
            }
            else if (treeViewServers.SelectedNode.Level == 2 || treeViewServers.SelectedNode.Level == 3)
            {
                InitiateSingleLoad();
            }           

        }
       
        /// <summary>
        /// Shows the help form modally; the Help menu item opens the same form.
        /// </summary>
        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            SQLDailyCompare.HelpConsole helpconsole = new SQLDailyCompare.HelpConsole();
            helpconsole.ShowDialog();
        }

        /// <summary>
        /// With the root selected a server is added, with a server selected an instance is added.
        /// Other levels do nothing, and Add stays disabled for them anyway.
        /// </summary>
        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
  			try
			{
                if (treeViewServers.SelectedNode.Text == "Servers" && treeViewServers.SelectedNode.Level == 0)
                {
                    NewServer();
                }
                else if (treeViewServers.SelectedNode.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 1)
                {
                    NewInstance();
                }
  			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
        }
        /// <summary>
        /// Asks before deleting. Removal deletes the registry subtree of the node, stored
        /// credentials included.
        /// </summary>
        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeViewServers.SelectedNode.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 1)
                {
                    if (MessageBox.Show("Are you sure, you want to Remove?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        RemoveServer(this.treeViewServers.SelectedNode);
                    }
                }
                else if (treeViewServers.SelectedNode.Parent.Parent.Text == "Servers" && treeViewServers.SelectedNode.Level == 2)
                {
                    if (MessageBox.Show("Are you sure, you want to Remove?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        RemoveInstance(this.treeViewServers.SelectedNode);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Shown modeless through Visible, so every click opens another About window.
        /// </summary>
        private void ToolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Form about = new DB2Viewer.About();
            about.Visible = true;
        }

        /// <summary>
        /// Closing the main form ends Application.Run and so the program.
        /// </summary>
        private void ToolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ToolStripMenuItemHelper_Click(object sender, EventArgs e)
        {
            try
            {
                SQLDailyCompare.HelpConsole helpconsole = new SQLDailyCompare.HelpConsole();
                helpconsole.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ToolStripMenuItemDiagMessages_Click(object sender, EventArgs e)
        {
            // Opened on level-3 nodes. For such a node Parent.Parent is the server, so the first
            // test matches only a server literally named "Servers". A dbmcfg node starts its load
            // through the second test, and a database node passes neither test.
            if (this.treeViewServers.SelectedNode.Parent.Parent.Text == "Servers")
            {
                this.InitiateSingleLoad();
            }
            else if (this.treeViewServers.SelectedNode.Text.StartsWith("dbmcfg") && this.treeViewServers.SelectedNode.Level == 3)
            {
                this.InitiateSingleLoad();
            }
        }
        private void ToolStripMenuItemRemoveInstance_Click(object sender, EventArgs e)
        {            
            try
            {
                if (MessageBox.Show("Are you sure, you want to Remove?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    RemoveInstance(treeViewServers.SelectedNode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Each branch defers to InitiateSingleLoad, which checks the level and node text again and
        /// acts only on instance and dbmcfg nodes.
        /// </summary>
        private void ToolStripMenuItemInstanceMessages_Click(object sender, EventArgs e)
        {
            if (treeViewServers.SelectedNode.Parent.Parent.Text == "Servers")
            {
                this.InitiateSingleLoad();
            }
            else if (treeViewServers.SelectedNode.Text.StartsWith("diag") && treeViewServers.SelectedNode.Level == 3)
            {
                this.InitiateSingleLoad();
            }
            else if (treeViewServers.SelectedNode.Text.StartsWith("nfy") && treeViewServers.SelectedNode.Level == 3)
            {
                this.InitiateSingleLoad();
            }
        }
        /// <summary>
        /// Same dialog flow as the Add button with the root selected.
        /// </summary>
        private void ToolStripMenuItemNewServer_Click(object sender, EventArgs e)
        {            
            NewServer();
        }

        /// <summary>
        /// The menu item is already disabled while an instance of this server is loading.
        /// </summary>
        private void ToolStripMenuItemRemoveServer_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure, you want to Remove?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                RemoveServer(treeViewServers.SelectedNode);
            }
        }

        private void ToolStripMenuItemAddInstance_Click(object sender, EventArgs e)
        {
            // The context menu opens on server nodes, which is the selection NewInstance needs.
            NewInstance();
        }

        /// <summary>
        /// Starts a full load for the selected instance: dbm cfg, the database directory and the db
        /// cfg of each database.
        /// </summary>
        private void ToolStripMenuItemGetDatabases_Click(object sender, EventArgs e)
        {
            if (this.treeViewServers.SelectedNode.Level == 2 && this.treeViewServers.SelectedNode.Parent.Parent.Text == "Servers")
            {
                this.InitiateSingleLoad();
            }            
        }

        // Remove Instance node for a server and the Instance information
        private void RemoveInstance(TreeNode inode)
        {
            // Tests the level of the selected node rather than inode; every caller passes the
            // selected node.
            if (treeViewServers.SelectedNode.Level == 2)
            {
                // Deletes the subkey Servers\<server>\<instance> with its encrypted credentials
                // and prompt. DeleteSubKeyTree throws if the subkey is missing, and the callers
                // show that message.
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + inode.Parent.Text, true);
                localKey.DeleteSubKeyTree(inode.Text);
                localKey.Close();
                // The node is removed only after the registry delete succeeds, so a failure leaves
                // tree and registry in step.
                inode.Remove();
            }
        }

        // Remove Server node and all the instances under it & Server information
        private void RemoveServer(TreeNode snode)
        {
            // The exception is shown here, so the context-menu caller, which has no catch of its
            // own, needs none.
            try
            {
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers", true);
                // One call removes the server subkey and every instance subkey under it.
                localKey.DeleteSubKeyTree(snode.Text);
                localKey.Close();
                // As with instances, the node is removed only after the registry call returns.
                snode.Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

		private void initializethetree ()
		{
            // Rebuilds the tree from scratch. Servers and instances come from registry subkey
            // names; database nodes are not stored and appear only after a load.
            treeViewServers.Nodes.Clear();
            treeViewServers.CollapseAll();
            treeViewServers.Nodes.Add("Servers");
            treeViewServers.Nodes[0].ImageIndex = 5;
            treeViewServers.Nodes[0].SelectedImageIndex = 5;

            TreeNode servers = treeViewServers.Nodes[0];
            // CreateSubKey opens the key, or creates it on the first run, so GetSubKeyNames always
            // has a key to read.
            RegistryKey localKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DB2Doc\Servers");
            String[] serverskey = localKey.GetSubKeyNames();

            for (int i = 0; i <= serverskey.Length - 1; i++)
            {
                // servers starts empty, so the i-th name added is servers.Nodes[i]; the same holds
                // for instances at index l.
                servers.Nodes.Add(serverskey[i]);
                servers.Nodes[i].ImageIndex = 0;
                servers.Nodes[i].SelectedImageIndex = 0;

                RegistryKey serverKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + serverskey[i], false);
                String[] instanceskey = serverKey.GetSubKeyNames();

                for (int l = 0; l < instanceskey.Length; l++)
                {
                    servers.Nodes[i].Nodes.Add(instanceskey[l]);
                    servers.Nodes[i].Nodes[l].ImageIndex = 1;
                    servers.Nodes[i].Nodes[l].SelectedImageIndex = 1;
                    // Every instance gets a dbmcfg child at index 0. Loads and reports treat
                    // children from index 1 on as databases.
                    servers.Nodes[i].Nodes[l].Nodes.Add("dbmcfg");
                    servers.Nodes[i].Nodes[l].Nodes[0].ImageIndex = 32;
                    servers.Nodes[i].Nodes[l].Nodes[0].SelectedImageIndex = 32;


                }
                // The per-server key was opened read-only and is closed before the next server;
                // the base key closes after the loop.
                serverKey.Close();
            }
            localKey.Close();
		}

        // Get login and preferential info for diag/nfy and instance node selected
        private void getLoginInfo()
        {
            try
            {
                // The boxes are emptied first, so a failure below does not leave the previous
                // instance's user or password on screen.
                textBoxServer.Text = "";
                textBoxUser.Text = "";
                textBoxPassword.Text = "";
                // Read-only open of the instance subkey named by the selected node and its parent.
                // If the subkey is missing, OpenSubKey returns null, and the next access throws
                // into the catch below.
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + treeViewServers.SelectedNode.Parent.Text + @"\" + treeViewServers.SelectedNode.Text, false);

                // persistconnectioninfo, NewInstance and loadlog use the same key and IV bytes.
                // Values written by one are read by another, so all four must change together.
                byte[] deskey = System.Text.Encoding.ASCII.GetBytes("KEYPLACEHOLDER16");
                Decryptor instdecryptor = new Decryptor(EncryptionAlgorithm.TripleDes);
                instdecryptor.IV = System.Text.Encoding.ASCII.GetBytes("IVPLACE8");
                // The registry strings hold Base64 of TripleDES output. Reading reverses
                // persistconnectioninfo: Base64 decode, decrypt, ASCII decode. A missing value
                // makes GetValue return null, and ToString then throws.
                Byte[] instdecryptedBytes = instdecryptor.Decrypt(Convert.FromBase64String(localKey.GetValue("instanceuser").ToString()), deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                Byte[] pwddecryptedBytes = instdecryptor.Decrypt(Convert.FromBase64String(localKey.GetValue("Password").ToString()), deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));

                this.textBoxUser.Text = System.Text.Encoding.ASCII.GetString(instdecryptedBytes);
                this.textBoxPassword.Text = System.Text.Encoding.ASCII.GetString(pwddecryptedBytes);
                // The Server box shows the parent node's text; no server value is stored in the
                // registry.
                this.textBoxServer.Text = treeViewServers.SelectedNode.Parent.Text;
                this.textBoxPrompt.Text = localKey.GetValue("prompt").ToString();

                localKey.Close();

                // Back in read-only mode: Edit enabled, Cancel and Save disabled, boxes locked.
                buttonDBEdit.Enabled = true;
                buttonDBCancel.Enabled = false;
                buttonDBSave.Enabled = false;

                panelLogin.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // Persist login and preferential info for diag/nfy and instance node selected
        private void persistconnectioninfo()
        {
            try
            {
                // Opened writable. The selected node must be an instance, as getLoginInfo also
                // assumes, or the path names no existing subkey.
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + treeViewServers.SelectedNode.Parent.Text + @"\" + treeViewServers.SelectedNode.Text, true);

                Encryptor instencryptor = new Encryptor(EncryptionAlgorithm.TripleDes);
                // Encoding.ASCII replaces characters outside ASCII with '?', so such characters in
                // the user or password are stored as '?'.
                Byte[] instInbytes = System.Text.Encoding.ASCII.GetBytes(this.textBoxUser.Text);
                Byte[] pwdInbytes = System.Text.Encoding.ASCII.GetBytes(this.textBoxPassword.Text);
                Byte[] deskey = System.Text.Encoding.ASCII.GetBytes("KEYPLACEHOLDER16");
                Byte[] instencryptedBytes = instencryptor.Encrypt(instInbytes, deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                Byte[] pwdencryptedBytes = instencryptor.Encrypt(pwdInbytes, deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                localKey.SetValue("instanceuser", Convert.ToBase64String(instencryptedBytes));
                localKey.SetValue("Password", Convert.ToBase64String(pwdencryptedBytes));
                // The prompt is trimmed because loadlog checks it with EndsWith against trimmed
                // output, where trailing spaces could never match.
                localKey.SetValue("prompt", this.textBoxPrompt.Text.Trim());
                            
                localKey.Close();

                // Saving ends edit mode the same way Cancel does.
                buttonDBEdit.Enabled = true;
                buttonDBCancel.Enabled = false;
                buttonDBSave.Enabled = false;

                panelLogin.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // Add new Server node to control center tree and the Server information
        private void NewServer()
        {
            // The dialog supplies ServerName and LoginResult; nothing changes unless it returns
            // OK.
            DB2Viewer.GetServerName enterservername = new DB2Viewer.GetServerName();
            if (enterservername.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    String subcheck = "false";
                    // The duplicate check ignores case: with an existing subkey "DBHOST", entering
                    // "dbhost" shows the message and adds nothing.
                    RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers", false);
                    String[] serverskey = localKey.GetSubKeyNames();
                    for (int i = 0; i <= serverskey.Length - 1; i++)
                    {
                        if (serverskey[i].ToUpper() == enterservername.ServerName.ToUpper())
                        {
                            subcheck = "true";
                        }
                    }
                    localKey.Close();

                    if (subcheck == "false")
                    {
                        // The node and registry subkey are created only when the dialog also
                        // reports LoginResult "success". Otherwise nothing is added and no message
                        // appears.
                        if (enterservername.LoginResult == "success")
                        {
                            TreeNode servers = this.treeViewServers.Nodes[0];
                            // The new server starts with no instances and no registry values;
                            // instances are added under it later.
                            servers.Nodes.Add(enterservername.ServerName);
                            servers.LastNode.ImageIndex = 0;
                            servers.LastNode.SelectedImageIndex = 0;

                            RegistryKey slocalKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers", true);
                            slocalKey.CreateSubKey(enterservername.ServerName);
                            slocalKey.Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Server name -" + enterservername.ServerName + "- already exists, please create a different one ...! ");
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
        }

        private void NewInstance()
        {
            DB2Viewer.GetInstanceName enterinstancename = new DB2Viewer.GetInstanceName();
            if (enterinstancename.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    String subcheck = "false";
                    // The selected node must be a server, because its text names the registry
                    // subkey searched for duplicates, ignoring case as in NewServer.
                    RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + treeViewServers.SelectedNode.Text, false);
                    String[] instances = localKey.GetSubKeyNames();
                    for (int i = 0; i <= instances.Length - 1; i++)
                    {
                        if (instances[i].ToUpper() == enterinstancename.InstanceName.ToUpper())
                        {
                            subcheck = "true";

                        }
                    }
                    localKey.Close();

                    if (subcheck == "false")
                    {
                        if (enterinstancename.LoginResult == "success")
                        {
                            TreeNode newNode = this.treeViewServers.SelectedNode;
                            // The new instance gets the same shape initializethetree builds: image
                            // 1 and a dbmcfg child at index 0, which later loads and reports rely
                            // on.
                            newNode.Nodes.Add(enterinstancename.InstanceName);
                            newNode.LastNode.ImageIndex = 1;
                            newNode.LastNode.SelectedImageIndex = 1;
                            newNode.LastNode.Nodes.Add("dbmcfg");
                            newNode.LastNode.Nodes[0].ImageIndex = 32;
                            newNode.LastNode.Nodes[0].SelectedImageIndex = 32;

                            RegistryKey localKeytwo = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + treeViewServers.SelectedNode.Text, true);
                            localKeytwo.CreateSubKey(enterinstancename.InstanceName);
                            localKeytwo.Close();


                            // Seeds the new subkey with the instance name as user, a fixed default
                            // password and the prompt "$", encrypted as in persistconnectioninfo.
                            // getLoginInfo and loadlog can then read the subkey before real values
                            // are saved.
                            RegistryKey slocalKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + treeViewServers.SelectedNode.Text + @"\" + enterinstancename.InstanceName, true);
                            Encryptor instencryptor = new Encryptor(EncryptionAlgorithm.TripleDes);
                            Byte[] instInbytes = System.Text.Encoding.ASCII.GetBytes(enterinstancename.InstanceName);
                            Byte[] pwdInbytes = System.Text.Encoding.ASCII.GetBytes("temp");
                            Byte[] deskey = System.Text.Encoding.ASCII.GetBytes("KEYPLACEHOLDER16");
                            Byte[] instencryptedBytes = instencryptor.Encrypt(instInbytes, deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                            Byte[] pwdencryptedBytes = instencryptor.Encrypt(pwdInbytes, deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                            slocalKey.SetValue("instanceuser", Convert.ToBase64String(instencryptedBytes));
                            slocalKey.SetValue("Password", Convert.ToBase64String(pwdencryptedBytes));
                            slocalKey.SetValue("prompt", "$");
                            slocalKey.Close();
                            // Real credentials are entered on the User Info tab, which opens when
                            // the instance node is selected.
                            MessageBox.Show("Please click on the Instance to configure the rest of the settings.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                    else
                    {
                        MessageBox.Show("This Instance name -" + enterinstancename.InstanceName + "- already exists, please create a different one ...! ");
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
        }

		/// <summary>
		/// Maps the selection to the instance to load: an instance node itself, or the instance
		/// above a dbmcfg node. Root and server selections do nothing here; servers go through
		/// getAllInstances.
		/// </summary>
		private void InitiateSingleLoad () 
		{
			try
			{
                if (treeViewServers.SelectedNode.Level==0 && treeViewServers.SelectedNode.Text == "Servers")
                {
                }
                else if (treeViewServers.SelectedNode.Level == 1 && treeViewServers.SelectedNode.Parent.Text == "Servers")
                {
                }
                else if (treeViewServers.SelectedNode.Level == 2 && treeViewServers.SelectedNode.Parent.Parent.Text == "Servers")
                {
                    // An instance already loading (image 6) is skipped, so the same instance is
                    // never loaded twice at once from here.
                    if (!(treeViewServers.SelectedNode.ImageIndex == 6 && treeViewServers.SelectedNode.SelectedImageIndex == 6))
                    {
                        TreeNode diagnode = treeViewServers.SelectedNode;

                        this.load(diagnode, "getdb");

                    }

                }
                else if (treeViewServers.SelectedNode.Level == 3 && treeViewServers.SelectedNode.Text.StartsWith("dbmcfg") && this.readyfornext == true)
                {
                    // The dbmcfg case also needs readyfornext and loads the parent instance,
                    // unless that instance is loading.
                    if (!(treeViewServers.SelectedNode.Parent.ImageIndex == 6 && treeViewServers.SelectedNode.Parent.SelectedImageIndex == 6))
                    {
                        TreeNode diagnode = treeViewServers.SelectedNode.Parent;
                        // Both cases reach the same path in load; the level string does not change
                        // what is fetched.
                        this.load(diagnode, "dbmcfg");
                    }

                }
			}
			catch(Exception ex)
			{
			    MessageBox.Show(ex.Message);
			}
		}

        private void manageRightPane()
        {
            try
            {
                // Add and Remove start disabled for every selection; AfterSelect re-enables them
                // per level after this returns.
                toolStripButtonAdd.Enabled = false;
                toolStripButtonRemove.Enabled = false;

                tabControlMain.Visible = true;
                // All pages are removed and one is added back, so only the page for the current
                // level is visible. Levels 0 and 1 leave the control with no pages.
                tabControlMain.TabPages.Clear();
                if (treeViewServers.SelectedNode.Text.StartsWith("dbmcfg") && treeViewServers.SelectedNode.Level == 3)
                {
                    tabControlMain.TabPages.Add(tabPageOutput);
                    tabControlMain.SelectedTab = tabPageOutput;
                }
                else if (treeViewServers.SelectedNode.Level == 4 || treeViewServers.SelectedNode.Level == 3)
                {
                    tabControlMain.TabPages.Add(tabPageOutput);
                    tabControlMain.SelectedTab = tabPageOutput;
                }
                else if (treeViewServers.SelectedNode.Level == 2 )
                {
                    this.tabControlMain.TabPages.Add(this.tabPageUserInfo);
                    this.tabControlMain.SelectedTab =  this.tabPageUserInfo;
                }
                else if (treeViewServers.SelectedNode.Level == 1 )
                {
                    tabControlMain.Visible = true;
                }
                else
                {
                    tabControlMain.Visible= true;
                }

                // Run is disabled here as well and re-enabled by AfterSelect only where a load
                // applies.
                toolStripButtonRun.Enabled = false;
                panelBack.Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a report for the selected instance alone: one row from its dbmcfg table and one
        /// row per database node. Columns are the union of the table columns, and cells are filled
        /// by column name, so tables with different parameter sets still line up.
        /// </summary>
        private void GenerateInstReport()
        {
            //Database grid info

            TreeNode instance = treeViewServers.SelectedNode;

            // Clears the instance grid; it is rebuilt from the dbmcfg table when that table exists
            // and stays empty otherwise.
            dataGridViewInstcfg.Rows.Clear();
            dataGridViewInstcfg.Columns.Clear();

            //Add columns
            if (logs.Tables.Contains(instance.Parent.Text + "-" + instance.Text + "-dbmcfg"))
            {
                for (int l = 0; l < logs.Tables[instance.Parent.Text + "-" + instance.Text + "-dbmcfg"].Columns.Count; l++)
                {
                    String colname = logs.Tables[instance.Parent.Text + "-" + instance.Text + "-dbmcfg"].Columns[l].ToString();
                    if (!dataGridViewInstcfg.Columns.Contains(colname))
                    {
                        dataGridViewInstcfg.Columns.Add(colname, colname);
                    }
                }

                dataGridViewInstcfg.Rows.Clear();
                dataGridViewInstcfg.Rows.Add(1);
                // Column 0 is "blob", the first column of every table, holding the raw output.
                dataGridViewInstcfg.Columns[0].Visible = false;//Blob not required

                for (int l = 0; l < logs.Tables[instance.Parent.Text + "-" + instance.Text + "-dbmcfg"].Columns.Count; l++)
                {
                    dataGridViewInstcfg.Rows[0].Cells[l].Value = logs.Tables[instance.Parent.Text + "-" + instance.Text + "-dbmcfg"].Rows[0].ItemArray[l];
                }
            }


            //InstDB grid info
            dataGridViewInst.Rows.Clear();
            dataGridViewInst.Columns.Clear();
            //Add columns
            for (int i = 1; i < instance.Nodes.Count; i++)
            {
                // The loop starts at 1 to skip the dbmcfg child. Instances without database tables
                // add no columns.
                if (logs.Tables.Contains(instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text))
                {
                    int l = 0;
                    while (l < logs.Tables[instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text].Columns.Count)
                    {
                        String colname = logs.Tables[instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text].Columns[l].ToString();
                        if (!dataGridViewInst.Columns.Contains(colname))
                        {
                            dataGridViewInst.Columns.Add(colname, colname);
                        }
                        l = l + 1;
                    }
                }
            }
            dataGridViewInst.Rows.Clear();
            if (dataGridViewInst.Columns.Count > 0)
            {
                // One grid row per database node, and node i fills row i-1: children dbmcfg,
                // SAMPLE and TESTDB give rows 0 and 1.
                dataGridViewInst.Rows.Add(instance.Nodes.Count - 1);
                dataGridViewInst.Columns[0].Visible = false;//Blob not required
            }
            for (int i = 1; i < instance.Nodes.Count; i++)
            {
                if (logs.Tables.Contains(instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text))
                {
                    int l = 0;
                    while (l < logs.Tables[instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text].Columns.Count)
                    {
                        String colname = logs.Tables[instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text].Columns[l].ToString();
                        // Cells are addressed by name; every column of this table exists in the
                        // grid because the loop above added it.
                        dataGridViewInst.Rows[i - 1].Cells[colname].Value = logs.Tables[instance.Parent.Text + "-" + instance.Text + "-" + instance.Nodes[i].Text].Rows[0][colname];
                        l = l + 1;
                    }
                }
            }
            // Shows the instance report page alone.
            tabControlMain.TabPages.Clear();
            this.tabControlMain.TabPages.Add(this.tabPageInstanceReport);
            tabControlMain.SelectedTab =  this.tabPageInstanceReport;

        }

        /// <summary>
        /// Reports every server, whatever is selected. Both grids are cleared once, and each server
        /// with instances then appends its columns and rows.
        /// </summary>
        private void GenerateReport()
        {
            try
            {
                dataGridViewInstcfg.Rows.Clear();
                dataGridViewInstcfg.Columns.Clear();
                dataGridViewInst.Rows.Clear();
                dataGridViewInst.Columns.Clear();

                for (int i = 0; i < treeViewServers.Nodes[0].Nodes.Count; i++)
                {
                    if (treeViewServers.Nodes[0].Nodes[i].Nodes.Count > 0)
                    {
                        this.GenerateServerReport(treeViewServers.Nodes[0].Nodes[i]);
                    }
                }

                // Any call of GenerateServerReport adds Server, Instance and Database to the
                // database grid and Server and Instance to the instance grid, so a non-empty
                // database grid means the frozen indexes exist. Frozen columns stay visible during
                // horizontal scrolling.
                if (dataGridViewInst.Columns.Count > 0)
                {
                    dataGridViewInstcfg.Columns[0].Frozen  = true;
                    dataGridViewInstcfg.Columns[1].Frozen = true;

                    dataGridViewInst.Columns[0].Frozen = true;
                    dataGridViewInst.Columns[1].Frozen = true;
                    dataGridViewInst.Columns[2].Frozen = true;
                }

                // Shows the report page alone; the grids stay filled until the next report.
                tabControlMain.TabPages.Clear();
                this.tabControlMain.TabPages.Add(this.tabPageInstanceReport);
                tabControlMain.SelectedTab =  this.tabPageInstanceReport;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Appends one server's rows to both grids without clearing them, so GenerateReport can
        /// call it once per server.
        /// </summary>
        private void GenerateServerReport(TreeNode  server)
        {
            //Instance grid info

            //Add servername & instance columns
            if (!dataGridViewInstcfg.Columns.Contains("Server"))
            {
                // Server and Instance are added before any parameter column, so they keep indexes
                // 0 and 1 for every server.
                dataGridViewInstcfg.Columns.Add("Server", "Server");
            }
            if (!dataGridViewInstcfg.Columns.Contains("Instance"))
            {
                dataGridViewInstcfg.Columns.Add("Instance", "Instance");
            }
            //Add dbmcfg columns
            int i = 0;
            while (i < server.Nodes.Count)
            {
                // Builds the column union from each instance's dbmcfg table; Contains keeps each
                // name once.
                if (logs.Tables.Contains(server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"))
                {
                    int ll = 0;
                    while (ll < logs.Tables[server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"].Columns.Count)
                    {
                        String colnamell = logs.Tables[server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"].Columns[ll].ToString();
                        if (!dataGridViewInstcfg.Columns.Contains(colnamell))
                        {
                            dataGridViewInstcfg.Columns.Add(colnamell, colnamell);
                        }
                        ll = ll + 1;
                    }

                }
                i = i + 1;
            }

            // Rows already present belong to earlier servers, and this server's rows start after
            // them. A first server with two instances fills rows 0–1; a second with three fills
            // rows 2–4.
            int inststartindex = dataGridViewInstcfg.Rows.Count;

            // One row per instance, even without a dbmcfg table; such rows hold only the server
            // and instance names.
            dataGridViewInstcfg.Rows.Add(server.Nodes.Count);

            // Index 2 is "blob", the first dbmcfg column added after Server and Instance.
            // linkLabelInstance_LinkClicked skips the same index.
            if (dataGridViewInstcfg.Columns.Count > 2)
            {
                dataGridViewInstcfg.Columns[2].Visible = false;//Blob not required
            }

            for (i = 0; i < server.Nodes.Count; i++)
            {
                dataGridViewInstcfg.Rows[i + inststartindex].Cells[0].Value = server.Text;
                dataGridViewInstcfg.Rows[i + inststartindex].Cells[1].Value = server.Nodes[i].Text;

                if (logs.Tables.Contains(server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"))
                {
                    int ll = 0;
                    while (ll < logs.Tables[server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"].Columns.Count)
                    {
                        String colnamell = logs.Tables[server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"].Columns[ll].ToString();
                        // Each cell is set by name; every table column was added to the grid
                        // above.
                        dataGridViewInstcfg.Rows[i + inststartindex].Cells[colnamell].Value = logs.Tables[server.Text + "-" + server.Nodes[i].Text + "-dbmcfg"].Rows[0][colnamell];
                        ll = ll + 1;
                    }

                }

            }


            //Database grid info

            //Add servername & instance columns
            if (!dataGridViewInst.Columns.Contains("Server"))
            {
                // The database grid starts with Server, Instance and Database, at indexes 0, 1 and
                // 2.
                dataGridViewInst.Columns.Add("Server", "Server");
            }
            if (!dataGridViewInst.Columns.Contains("Instance"))
            {
                dataGridViewInst.Columns.Add("Instance", "Instance");
            }
            if (!dataGridViewInst.Columns.Contains("Database"))
            {
                dataGridViewInst.Columns.Add("Database", "Database");
            }
            //Add dbcfg columns
            for (int l = 0; l < server.Nodes.Count; l++)
            {
                // ind starts at 1 to skip the dbmcfg child. The tables' own "Database" column,
                // added by PopulateDBInfo, matches the grid's third column by name and is not
                // added twice; its value fills that column.
                for (int ind = 1; ind < server.Nodes[l].Nodes.Count; ind++)
                {
                    if (logs.Tables.Contains(server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text))
                    {
                        int ll = 0;
                        while (ll < logs.Tables[server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text].Columns.Count)
                        {
                            String colnamell = logs.Tables[server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text].Columns[ll].ToString();
                            if (!dataGridViewInst.Columns.Contains(colnamell))
                            {
                                dataGridViewInst.Columns.Add(colnamell, colnamell);
                            }
                            ll = ll + 1;
                        }
                    }
                }
            }
            // Index 3 is the tables' "blob" column; the export of this grid skips index 3 too.
            if (dataGridViewInst.Columns.Count > 3)
            {
                dataGridViewInst.Columns[3].Visible = false;//Blob not required
            }

            //Add grid rows & data
            int rownumber = 0;
            // rownumber counts this server's database rows across all its instances; instrowstart
            // offsets them past earlier servers.
            int instrowstart = dataGridViewInst.Rows.Count;

            for (int l = 0; l < server.Nodes.Count; l++)
            {
                // An instance with only its dbmcfg child adds no rows, and the inner loop does not
                // run for it.
                if (server.Nodes[l].Nodes.Count > 1)
                {
                    dataGridViewInst.Rows.Add(server.Nodes[l].Nodes.Count - 1);
                }
                for (int ind = 1; ind < server.Nodes[l].Nodes.Count; ind++)
                {

                    dataGridViewInst.Rows[rownumber + instrowstart].Cells[0].Value = server.Text;
                    dataGridViewInst.Rows[rownumber + instrowstart].Cells[1].Value = server.Nodes[l].Text;
                    dataGridViewInst.Rows[rownumber + instrowstart].Cells[2].Value = server.Nodes[l].Nodes[ind].Text;

                    if (logs.Tables.Contains(server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text))
                    {
                        int ll = 0;
                        while (ll < logs.Tables[server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text].Columns.Count)
                        {
                            String colnamell = logs.Tables[server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text].Columns[ll].ToString();
                            // Filled by name, as in the instance grid; a database without a table
                            // keeps only its three name cells.
                            dataGridViewInst.Rows[rownumber + instrowstart].Cells[colnamell].Value = logs.Tables[server.Text + "-" + server.Nodes[l].Text + "-" + server.Nodes[l].Nodes[ind].Text].Rows[0][colnamell];
                            ll = ll + 1;
                        }
                    }
                    rownumber = rownumber + 1;
                }
            }
        }

        private void getAllInstances()
        {
            TreeNode servers = treeViewServers.SelectedNode;
            // Starts a separate background load for each idle instance of the selected server.
            // They run at the same time, and diagloads counts them.
            for (int i = 0; i < servers.Nodes.Count; i++)
            {
                // Skip the instances already running (image index 6)
                if (!(servers.Nodes[i].ImageIndex == 6 && servers.Nodes[i].SelectedImageIndex == 6))
                {

                    // Each call starts its own diagwork on the thread pool and returns at once.
                    TreeNode instnode = servers.Nodes[i];
                    this.load(instnode, "getdb");

                }
            }
        }

        private void load(TreeNode cnode, String level)
        {
            try
            {
                // Starts diagwork on a thread-pool thread with the delegate's BeginInvoke. The
                // delegate itself is passed as the state, so enddiagwork can call EndInvoke on it.
                // Both "dbmcfg" and "getdb" take this branch.
                if (level == "dbmcfg" || level == "getdb")
                {
                   
                    tnode = treeViewServers.SelectedNode.Parent;
                    // Raised on the UI thread before the work starts, so diagwork's decrement can
                    // never come first.
                    diagloads = diagloads + 1;
                    Delegate loadwork = new Delegate(diagwork);
                    AsyncCallback loadcallback = new AsyncCallback(enddiagwork);
                    // Returns at once; the UI keeps responding while diagwork runs.
                    loadwork.BeginInvoke(cnode, loadcallback, loadwork);
                }
                else if (level == "getdb")
                {
                    tnode = treeViewServers.SelectedNode.Parent;
                    DelegateTwo loadwork = new DelegateTwo(nfywork);
                    AsyncCallback loadcallback = new AsyncCallback(endnfywork);
                    loadwork.BeginInvoke(cnode, loadcallback, loadwork);
                }          

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // sheduled diag work
        #region ...
        public string diagwork(TreeNode name)
        {
            // Runs on a pool thread. Status fields and node images change only inside Invoke, on
            // the UI thread, while loadlog does the slow SSH work on this thread.
            try
            {
                this.Invoke((MethodInvoker)delegate
                {
                    diagrunning = true;
                    readyfornext = false;
                    // Image 6 marks the instance as loading; the Remove checks and the reload
                    // checks look for it.
                    name.ImageIndex = 6;
                    name.SelectedImageIndex = 6;
                });

                loadlog(name);
            }
            catch (Exception ex)
            {
                // loadlog reports its own errors, so this catch sees only failures outside it,
                // such as from the Invoke calls.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.Invoke((MethodInvoker)delegate
                {
                    // other instances' loads may still run
                    diagloads = diagloads - 1;
                    // With two loads started, diagloads is 2. The first to finish leaves 1, so
                    // diagrunning stays true and Run stays disabled; the second leaves 0, and Run
                    // and the menus are enabled again.
                    diagrunning = diagloads > 0;
                    // Image 11 marks the instance as finished, whether the load succeeded or not.
                    name.ImageIndex = 11;
                    name.SelectedImageIndex = 11;
                    if (diagrunning == false && nfyrunning == false)
                    {
                        this.readyfornext = true;
                        this.toolStripButtonRun.Enabled = true;
                        this.ToolStripMenuItemDiagMessages.Enabled = true;
                        this.ToolStripMenuItemGetDatabases.Enabled = true;
                    }
                });
            }
            // The result string is discarded by enddiagwork.
            return string.Format("Hello {0}!", name);
        }        

        // called when diagwork() is finished
        public void enddiagwork(IAsyncResult iar)
        {
            // The callback first runs on the pool thread, so it posts itself to the UI thread and
            // returns. On the second pass EndInvoke completes the call there and rethrows anything
            // diagwork let escape, which is then shown here.
            try
            {
                ISynchronizeInvoke invoke = this;
                if (invoke.InvokeRequired)
                {
                    AsyncCallback loadcallback = new AsyncCallback(enddiagwork);
                    invoke.BeginInvoke(loadcallback, new Object[] { iar });
                    return;
                }

                Delegate loadwork = (Delegate)iar.AsyncState;
                loadwork.EndInvoke(iar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        // update the tree with the list of databases
        public String AddDatabases(TreeNode nodetoadddatabases, String db)
        {
            //get the databases and populate to the treeview
            if (db.Trim().Length > 0)
            {
                // db is a comma list as built by loadlog, such as ",SAMPLE ,TESTDB ". Pieces are
                // trimmed and empty ones skipped, which gives SAMPLE and TESTDB.
                String[] sep;
                sep = db.Trim().Split(',');

                for (Int32 udb = 0; udb < sep.Length; udb++)
                {
                    if (sep[udb].Trim().Length > 0)
                    {
                        // A name already present as a child, by exact text match, is not added
                        // again, so repeated loads keep one node per database.
                        Boolean dbexists = false;
                        for (int l = 0; l < nodetoadddatabases.Nodes.Count; l++)
                        {
                            if (nodetoadddatabases.Nodes[l].Text == sep[udb].Trim())
                            {
                                dbexists = true;
                            }
                        }
                        if (dbexists == false)
                        {
                            nodetoadddatabases.Nodes.Add(sep[udb].Trim());
                            // Image 35 marks database nodes; new ones go after the existing
                            // children, so dbmcfg stays at index 0.
                            nodetoadddatabases.LastNode.ImageIndex = 35;
                            nodetoadddatabases.LastNode.SelectedImageIndex = 35;
                            nodetoadddatabases.LastNode.Expand();
                        }
                    }
                }
            }
            // The return value exists only to fit DelegateDatabases.
            return "done";
        }

        public void PopulateInstInfo(TreeNode nodetoadddatabases)
        {
            // Parses the raw dbm cfg text in the instance's dbmcfg table into one column per
            // parameter on row 0. Runs on the UI thread, in the same Invoke in which loadlog
            // creates the table.
            if (logs.Tables.Contains(nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"))
            {
                     
                String col = "";
                // Lines are split on '\n'; a trailing '\r' stays on the line and is removed by the
                // Trim below.
                String[] scopes = logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Rows[0].ItemArray[0].ToString().Split('\n');
                Boolean begin = false;
                for (int i = 0; i < scopes.Length; i++)
                {
                    if (begin == false)
                    {
                        // Lines before the one containing "Database Manager Configuration" are
                        // skipped, and after it only lines containing both '(' and ')' are parsed.
                        if (scopes[i].Contains("Database Manager Configuration"))
                        {
                            begin = true;
                        }
                    }
                    if (begin == true && scopes[i].Contains("(") && scopes[i].Contains(")"))
                    {
                        // Splits on single spaces, so runs of spaces give empty tokens; only
                        // positions counted from the end are used. For "Some text (NAME) = VALUE"
                        // the last three tokens are "(NAME)", "=" and "VALUE".
                        string[] cols = scopes[i].Trim().Split(' ');
                        // Empty value: "... (NAME) =" ends in "=", so the column is "(NAME)" and
                        // the cell holds a single space.
                        if (cols[cols.Length - 1].Trim() == "=")
                        {
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Columns.Add(cols[cols.Length - 2], typeof(string));
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Rows[0][cols[cols.Length - 2]] = " ";
                            if (!col.Contains(cols[cols.Length - 2]))
                            {
                                col = col + "^" + cols[cols.Length - 2];
                            }
                        }
                        else if (cols[cols.Length - 3].Trim() == "=")
                        {
                            // Two-token value: in "... (NAME) = A B" the "=" is third from the
                            // end, so the column is "(NAME)" and the cell gets only the last
                            // token, "B".
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Columns.Add(cols[cols.Length - 4]);
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Rows[0][cols[cols.Length - 4]] = cols[cols.Length - 1];
                            if (!col.Contains(cols[cols.Length - 4]))
                            {
                                col = col + "^" + cols[cols.Length - 4];
                            }
                        }
                        else
                        {
                            // Single-token value: in "... (NAME) = VALUE" the column is "(NAME)",
                            // third from the end, with the value "VALUE". Column names keep their
                            // parentheses.
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Columns.Add(cols[cols.Length - 3]);
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-dbmcfg"].Rows[0][cols[cols.Length - 3]] = cols[cols.Length - 1];
                            if (!col.Contains(cols[cols.Length - 3]))
                            {
                                col = col + "^" + cols[cols.Length - 3];
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same parse as PopulateInstInfo for each database named in db, starting after the line
        /// containing "Database Configuration for Database". Runs on the UI thread after all db cfg
        /// tables of the load exist.
        /// </summary>
        public void PopulateDBInfo(TreeNode nodetoadddatabases, String db)
        {
            //get the instance and database list and populate to the treeview
            if (db.Trim().Length > 0)
            {
                // db has the form loadlog builds, such as ",SAMPLE ,TESTDB "; pieces are trimmed
                // and empty ones skipped.
                String col = "";
                String[] sep;
                sep = db.Trim().Split(',');

                for (Int32 udb = 0; udb < sep.Length; udb++)
                {
                    if (sep[udb].Trim().Length > 0)
                    {
                        // Names without a table in logs are skipped, as when a load stopped before
                        // fetching that database.
                        if (logs.Tables.Contains(nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()))
                        {
                            // Adds a "Database" column right after "blob" holding the trimmed
                            // name; the report grid matches it by name to its own Database column.
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Columns.Add("Database", typeof(string));
                            logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Rows[0]["Database"] = sep[udb].Trim();

                            String[] scopes = logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Rows[0].ItemArray[0].ToString().Split('\n');
                            Boolean begin = false;
                            for (int i = 0; i < scopes.Length; i++)
                            {
                                if (begin == false)
                                {
                                    // The parse begins at the line containing "Database
                                    // Configuration for Database"; lines before it are skipped.
                                    if (scopes[i].Contains("Database Configuration for Database"))
                                    {
                                        begin = true;
                                    }
                                }
                                if (begin == true && scopes[i].Contains("(") && scopes[i].Contains(")"))
                                {
                                    string[] cols = scopes[i].Trim().Split(' ');
                                    if (cols[cols.Length - 1].Trim() == "=")
                                    {
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Columns.Add(cols[cols.Length - 2], typeof(string));
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Rows[0][cols[cols.Length - 2]] = " ";
                                        if (!col.Contains(cols[cols.Length - 2]))
                                        {
                                            col = col + "^" + cols[cols.Length - 2];
                                        }
                                    }
                                    else if (cols[cols.Length - 3].Trim() == "=")
                                    {
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Columns.Add(cols[cols.Length - 4]);
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Rows[0][cols[cols.Length - 4]] = cols[cols.Length - 1];
                                        if (!col.Contains(cols[cols.Length - 4]))
                                        {
                                            col = col + "^" + cols[cols.Length - 4];
                                        }
                                    }
                                    else
                                    {
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Columns.Add(cols[cols.Length - 3]);
                                        logs.Tables[nodetoadddatabases.Parent.Text + "-" + nodetoadddatabases.Text + "-" + sep[udb].Trim()].Rows[0][cols[cols.Length - 3]] = cols[cols.Length - 1];
                                        if (!col.Contains(cols[cols.Length - 3]))
                                        {
                                            col = col + "^" + cols[cols.Length - 3];
                                        }
                                    }
                                }
                            }
                        }    
                    }
                }

            }
        }

        private void loadlog(TreeNode instname)
        {
            // conn always holds the latest session, so the finally block can dispose one left open
            // by an exception.
            SshStream conn = null;
            try
            {
                // Does one instance's remote work on the load's pool thread: an SSH session for
                // dbm cfg, one for the database directory and one per database for db cfg. Each
                // result is written to logs through Invoke. The dbmcfg child shows image 6
                // meanwhile, and both catch and finally set it back to 32.
                this.Invoke((MethodInvoker)delegate
                {
                    instname.Nodes[0].ImageIndex = 6;
                    instname.Nodes[0].SelectedImageIndex = 6;
                    this.toolStripButtonRun.Enabled = false;
                    this.toolStripButtonRemove.Enabled = false;
                    this.ToolStripMenuItemDiagMessages.Enabled = false;
                    this.ToolStripMenuItemGetDatabases.Enabled = false;
                });

                String databases = "";
                //GET LOGIN INFO
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DB2Doc\Servers\" + instname.Parent.Text + @"\" + instname.Text, false);

                // Reads the credentials on this worker thread with the same key and IV as
                // getLoginInfo. A missing value or a decryption failure ends the load here and is
                // reported by the catch.
                byte[] deskey = System.Text.Encoding.ASCII.GetBytes("KEYPLACEHOLDER16");
                Decryptor instdecryptor = new Decryptor(EncryptionAlgorithm.TripleDes);
                instdecryptor.IV = System.Text.Encoding.ASCII.GetBytes("IVPLACE8");
                Byte[] instdecryptedBytes = instdecryptor.Decrypt(Convert.FromBase64String(localKey.GetValue("instanceuser").ToString()), deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));
                Byte[] pwddecryptedBytes = instdecryptor.Decrypt(Convert.FromBase64String(localKey.GetValue("Password").ToString()), deskey, System.Text.Encoding.ASCII.GetBytes("IVPLACE8"));

                String diaglogin = System.Text.Encoding.ASCII.GetString(instdecryptedBytes);
                String diagpassword = System.Text.Encoding.ASCII.GetString(pwddecryptedBytes);
                String diagprompt = localKey.GetValue("prompt").ToString();
                localKey.Close();
                string buffer = "";
                // Clears the output box before the first remote call.
                this.Invoke((MethodInvoker)delegate { richTextBoxResponse.Text = " "; });
                // Opens an SSH session to the host named by the server node's text, with the
                // decrypted user and password.
                conn = new SshStream(instname.Parent.Text, diaglogin, diagpassword);
                // Strips terminal control sequences, so the text checks and the parsing see plain
                // output.
                conn.RemoveTerminalEmulationCharacters = true;
                conn.Write("db2 get dbm cfg");
                bool done = true;
                // The deadline is fixed before the loop and checked only between reads, each of
                // which is followed by a one-second sleep.
                DateTime giveup = DateTime.Now.AddSeconds(30);
                        
                while (done)
                {
                    // Done when the trimmed output ends with the prompt, such as "$", and contains
                    // START_STOP_TIME, SQLSTATE or "not found". A prompt that never appears, for
                    // example a wrong saved one, ends in the TimeoutException below.
                    if (buffer.Trim().EndsWith(diagprompt) && (
                          buffer.Contains("START_STOP_TIME") || 
                          buffer.Contains("SQLSTATE") ||
                          buffer.Contains("not found")))
                    {
                        done = false;
                    }
                    else if (DateTime.Now > giveup)
                    {
                        throw new TimeoutException("No answer ending in the prompt \"" + diagprompt + "\" within 30 seconds");
                    }
                    else
                    {
                        buffer = buffer + conn.ReadResponse();
                        Thread.Sleep(1000);
                    }
                }
                // Each command gets its own session, closed once its output is complete.
                conn.Close();
                conn.Dispose();

            //Dataset-diag storage, on the UI thread that reads it
                this.Invoke((MethodInvoker)delegate
                {
                    // Replaces any table from an earlier load, so the results always come from the
                    // latest run; PopulateInstInfo parses it in the same UI call.
                    if (this.logs.Tables.Contains(instname.Parent.Text + "-" + instname.Text + "-dbmcfg"))
                    {
                        this.logs.Tables.Remove(instname.Parent.Text + "-" + instname.Text + "-dbmcfg");
                    }
                    DataTable dbmtable = this.logs.Tables.Add(instname.Parent.Text + "-" + instname.Text + "-dbmcfg");
                    dbmtable.Columns.Add("blob");
                    dbmtable.Rows.Add(buffer);
                    PopulateInstInfo(instname);
                });

                // A new session runs the directory listing.
                conn = new SshStream(instname.Parent.Text, diaglogin, diagpassword);
                conn.RemoveTerminalEmulationCharacters = true;
                //Get Databases
                conn.Flush();           
                conn.Write("db2 list db directory");
                done = true;
                giveup = DateTime.Now.AddSeconds(30);
                string temp = " ";
                while (done)
                {
                    // Either capitalization of the directory header counts, as long as the prompt
                    // ends the output.
                    if (temp.Trim().EndsWith(diagprompt) && temp.Contains("System Database Directory") || temp.Trim().EndsWith(diagprompt) && temp.Contains("system database directory"))
                    {
                        conn.Flush();
                        done = false;
                    }
                    else if (DateTime.Now > giveup)
                    {
                        throw new TimeoutException("No answer ending in the prompt \"" + diagprompt + "\" within 30 seconds");
                    }
                    else
                    {
                        temp = temp + conn.ReadResponse();
                        Thread.Sleep(1000);
                    }
                }
                conn.Close();
                conn.Dispose();


                //Divide up string into string arrays
                string[] sep = temp.Split('=');
                string db = "";
                // Splitting on '=' puts each value at the start of the piece after its label.
                // "Database alias = SAMPLE\n Database name = X" gives the pieces "...Database
                // alias ", " SAMPLE\n Database name " and " X". The value is cut from index 1 up
                // to "Database", giving "SAMPLE\n ", which AddDatabases trims.
                for (int qr = 0; qr < sep.Length; qr++)
                {
                    if (sep[qr].Trim().Contains("Database alias"))
                    {
                        db = sep[qr + 1].Substring(1, sep[qr + 1].IndexOf("Database") - 1);
                    }
                    // An alias is kept only when its directory entry type reads "Indirect". The
                    // next piece is cut up to "Catalog" and trimmed before the comparison; with
                    // any other type, db is overwritten by the next alias.
                    if (sep[qr].Trim().Contains("Directory entry type"))
                    {
                        if (sep[qr + 1].Substring(1, sep[qr + 1].IndexOf("Catalog") - 1).Trim() == "Indirect")
                        {
                            // databases gains a leading comma per entry, for example ",SAMPLE\n
                            // ,TESTDB\n ". Its consumers split on ',' and drop empty pieces.
                            databases = databases + "," + db;
                            db = "";
                        }
                    }
                }

                //Add Databases to tree
                if (databases.Trim().Length > 0)
                {
                    DelegateDatabases dlgt1 = new DelegateDatabases(AddDatabases);
                    // Control.Invoke waits until AddDatabases has run on the UI thread, so the
                    // child count checked next includes the new database nodes.
                    this.treeViewServers.Invoke(dlgt1, instname, databases);
                }

                // Only instances that now have at least one database child fetch db cfg.
                if (instname.Nodes.Count > 1)
                {

                    //Databases
                    for (int i = 1; i < instname.Nodes.Count; i++)
                    {
                        // Covers every child after dbmcfg, including database nodes added by
                        // earlier loads, with a new session for each.
                        conn = new SshStream(instname.Parent.Text, diaglogin, diagpassword);
                        conn.RemoveTerminalEmulationCharacters = true;
                        //Fetch information
                        conn.Flush();
                        // Single quotes are removed from the name before it is wrapped in single
                        // quotes for the command.
                        conn.Write("db2 get db cfg for '" + instname.Nodes[i].Text.Replace("'", "") + "'");
                        done = true;
                        giveup = DateTime.Now.AddSeconds(30);
                        temp = "";
                        String nodest = instname.Nodes[i].Text;
                        // Invoke runs the delegate before returning, so the captured i still names
                        // this node. The "(processing...)" suffix shows progress and is removed
                        // after success and after a timeout.
                        this.Invoke((MethodInvoker)delegate { instname.Nodes[i].Text = nodest + "(processing...)"; });
                        while (done)
                        {
                            // Done when the prompt ends the output and it contains "Database
                            // Configuration" or the text "No start database manager command was
                            // issued".
                            if (temp.Trim().EndsWith(diagprompt) && temp.Contains("Database Configuration") || temp.Trim().EndsWith(diagprompt) && temp.Contains("No start database manager command was issued"))
                            {
                                conn.Flush();
                                done = false;
                            }
                            else if (DateTime.Now > giveup)
                            {
                                this.Invoke((MethodInvoker)delegate { instname.Nodes[i].Text = nodest; });
                                throw new TimeoutException("No answer ending in the prompt \"" + diagprompt + "\" within 30 seconds");
                            }
                            else
                            {
                                temp = temp + conn.ReadResponse();
                                Thread.Sleep(1000);
                            }
                        }
                        // The text must be restored before the table key below is built from it,
                        // or the key would carry the suffix.
                        this.Invoke((MethodInvoker)delegate { instname.Nodes[i].Text = nodest; });
                        conn.Close();
                        conn.Dispose();


                        //Dataset-diag storage
                        this.Invoke((MethodInvoker)delegate
                        {
                            // Key example: "srv1-inst1-SAMPLE". The raw output goes into its
                            // "blob" column and is parsed later by PopulateDBInfo.
                            if (this.logs.Tables.Contains(instname.Parent.Text + "-" + instname.Text + "-" + instname.Nodes[i].Text))
                            {
                                this.logs.Tables.Remove(instname.Parent.Text + "-" + instname.Text + "-" + instname.Nodes[i].Text);
                            }
                            this.logs.Tables.Add(instname.Parent.Text + "-" + instname.Text + "-" + instname.Nodes[i].Text);
                            this.logs.Tables[instname.Parent.Text + "-" + instname.Text + "-" + instname.Nodes[i].Text].Columns.Add("blob");
                            this.logs.Tables[instname.Parent.Text + "-" + instname.Text + "-" + instname.Nodes[i].Text].Rows.Add(temp);
                        });

                    }

                }


                // Only the databases named in this run's directory listing are parsed; other
                // tables keep just their blob.
                if(databases.Trim().Length > 0)
                {
                    this.Invoke((MethodInvoker)delegate { PopulateDBInfo(instname, databases); });
                }
            }
            catch (Exception ex)
            {
                // On failure the dbmcfg image returns to 32, and the message is shown from this
                // pool thread.
                this.Invoke((MethodInvoker)delegate
                {
                    instname.Nodes[0].ImageIndex = 32;
                    instname.Nodes[0].SelectedImageIndex = 32;
                });
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Disposes the last session if an exception left it open; after success it was
                // already closed and disposed.
                if (conn != null)
                {
                    conn.Dispose();
                }
                // Resets the dbmcfg image on every path, success included.
                this.Invoke((MethodInvoker)delegate
                {
                    instname.Nodes[0].ImageIndex = 32;
                    instname.Nodes[0].SelectedImageIndex = 32;
                });
            }
        }

        private void loadnfy(TreeNode instname)
        {
            try
            {
            }
            finally
            {
                instname.Nodes[1].ImageIndex = 32;
                instname.Nodes[1].SelectedImageIndex = 32;
            }
        }
        #region ...
        public string nfywork(TreeNode name)
        {
            try
            {
                nfyrunning = true;
                readyfornext = false;
                name.ImageIndex = 6;
                name.SelectedImageIndex = 6;

                loadnfy(name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                nfyrunning = false;
                if (diagrunning == false && nfyrunning == false)
                {
                    name.ImageIndex = 11;
                    name.SelectedImageIndex = 11;

                    this.readyfornext = true;
                    this.toolStripButtonRun.Enabled = true;
                    this.ToolStripMenuItemDiagMessages.Enabled = true;
                    this.ToolStripMenuItemGetDatabases.Enabled = true;
                }
            }
            return string.Format("Hello {0}!", name);
        }

        // called when nfywork() is finished
        public void endnfywork(IAsyncResult iar)
        {
            // Same two-pass marshalling as enddiagwork, but casting AsyncState to DelegateTwo.
            try
            {
                ISynchronizeInvoke invoke = this;
                if (invoke.InvokeRequired)
                {
                    AsyncCallback loadcallback = new AsyncCallback(endnfywork);
                    invoke.BeginInvoke(loadcallback, new Object[] { iar });
                    return;
                }

                DelegateTwo loadwork = (DelegateTwo)iar.AsyncState;
                loadwork.EndInvoke(iar);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Builds the report for all servers, not just the instance clicked; GenerateReport ignores
        /// the selection.
        /// </summary>
        private void ToolStripMenuItemGenerateInstanceReport_Click(object sender, EventArgs e)
        {
            this.GenerateReport();
        }

        /// <summary>
        /// Same all-server report as the toolbar button.
        /// </summary>
        private void ToolStripMenuItemGetServerReport_Click(object sender, EventArgs e)
        {
            this.GenerateReport();
        }

        /// <summary>
        /// Writes the database grid as tab-separated text under an .xls name: a header line of
        /// column names, then one line per row, with a tab after every field.
        /// </summary>
        private void linkLabelDatabase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                SaveFileDialog savedb = new SaveFileDialog();
                savedb.FileName = "Databases-Report";
                // Set filter options
                savedb.DefaultExt = ".xls";
                savedb.Filter = "Excel files (.xls)|*.xls";


                DialogResult result = savedb.ShowDialog();
                if (result == DialogResult.OK)
                {
                    String destination = savedb.FileName;
                    // FileMode.Create truncates an existing file. The StreamWriter owns the stream
                    // and closes it along with itself at the end of the using block.
                    FileStream fs = new FileStream(destination, FileMode.Create, FileAccess.Write);
                    using (StreamWriter writedb = new StreamWriter(fs))
                    {
                        writedb.BaseStream.Seek(0, SeekOrigin.End);
                        //Write Headers
                        String line = "";
                        for (int i = 0; i < dataGridViewInst.ColumnCount; i++)
                        {
                            // Index 3 is the hidden blob column, so the export matches the visible
                            // grid.
                            if (i != 3)//Dont take blob
                            {
                                line = line + dataGridViewInst.Columns[i].Name + '\t';
                            }
                        }

                        writedb.WriteLine(line);
                        writedb.BaseStream.Seek(0, SeekOrigin.End);

                        //Write data
                        for (int i = 0; i < dataGridViewInst.RowCount ; i++)
                        {
                            line = "";
                            for (int j = 0; j < dataGridViewInst.ColumnCount; j++)
                            {
                                if (j != 3)//Dont take blob
                                {
                                    // An empty cell still writes a space and a tab, so every line
                                    // has as many fields as the header.
                                    if (dataGridViewInst.Rows[i].Cells[j].Value != null)
                                    {
                                        line = line + dataGridViewInst.Rows[i].Cells[j].Value.ToString() + '\t';
                                    }
                                    else
                                    { line = line + " " + '\t'; }
                                }
                            }
                            writedb.WriteLine(line);
                        }
                        writedb.Flush();
                        writedb.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same tab-separated export for the instance grid, skipping index 2, its blob column.
        /// </summary>
        private void linkLabelInstance_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                SaveFileDialog saveinst = new SaveFileDialog();
                saveinst.FileName = "Instances-Report";

                // Set filter options
                saveinst.DefaultExt = ".xls";
                saveinst.Filter = "Excel files (.xls)|*.xls";

                DialogResult result = saveinst.ShowDialog();
                if (result == DialogResult.OK)
                {
                    String destination = saveinst.FileName;
                    FileStream fs = new FileStream(destination, FileMode.Create, FileAccess.Write);
                    using (StreamWriter writeinst = new StreamWriter(fs))
                    {
                        writeinst.BaseStream.Seek(0, SeekOrigin.End);
                        //Write Headers
                        String line = "";
                        for (int i = 0; i < dataGridViewInstcfg.ColumnCount; i++)
                        {
                            if (i != 2)//Dont take blob
                            {
                                line = line + dataGridViewInstcfg.Columns[i].Name + '\t';
                            }
                        }

                        writeinst.WriteLine(line);
                        writeinst.BaseStream.Seek(0, SeekOrigin.End);

                        //Write data
                        for (int i = 0; i < dataGridViewInstcfg.RowCount; i++)
                        {
                            line = "";
                            // A row with at most one cell is written as an empty line.
                            if (dataGridViewInstcfg.Rows[i].Cells.Count > 1)
                            {
                                for (int j = 0; j < dataGridViewInstcfg.ColumnCount; j++)
                                {
                                    if (j != 2)//Dont take blob
                                    {
                                        if (dataGridViewInstcfg.Rows[i].Cells[j].Value != null)
                                        {
                                            line = line + dataGridViewInstcfg.Rows[i].Cells[j].Value.ToString() + '\t';
                                        }
                                        else
                                        { line = line + " " + '\t'; }
                                    }
                                }
                            }
                            writeinst.WriteLine(line);
                        }
                        writeinst.Flush();
                        writeinst.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same all-server report as the context-menu items.
        /// </summary>
        private void toolStripButtonReport_Click(object sender, EventArgs e)
        {
            this.GenerateReport();
        }

        private void ToolStripMenuItemgetInstanceInfoall_Click(object sender, EventArgs e)
        {
            // The menu opens on server nodes, the selection getAllInstances needs.
            this.getAllInstances();
        }



	}
}
