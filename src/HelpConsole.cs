/*
 * Shows fixed, read-only usage text for the console in a dialog whose Close button, bound to both
 * Enter and Escape, returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SQLDailyCompare
{
    // How to use the console.
    public class HelpConsole : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBoxHelp;
        private System.Windows.Forms.Button buttonClose;

        public HelpConsole()
        {
            InitializeComponent();
        }

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            this.textBoxHelp = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxHelp
            // 
            this.textBoxHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxHelp.Multiline = true;
            this.textBoxHelp.Name = "textBoxHelp";
            this.textBoxHelp.ReadOnly = true;
            this.textBoxHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxHelp.Size = new System.Drawing.Size(520, 330);
            this.textBoxHelp.TabIndex = 0;
            this.textBoxHelp.Text = "The tree on the left holds your servers and, under each, its DB2 instances." +
                " Each instance has a \"dbmcfg\" node and, once read, a node for each of its local databases.\r\n\r\n" +
                "Right-click \"Servers\" and choose \"Add new server ...\" to add a server by its host name.\r\n" +
                "Right-click a server for \"Add instance ...\", \"Remove server ...\", \"Generate Report ...\" and" +
                " \"Get instance info (all) ...\".\r\n" +
                "Right-click an instance for \"Get instance info ...\", \"Remove Instance\" and \"Generate Report\";" +
                " right-click \"dbmcfg\" for \"Get Instance Info ...\".\r\n" +
                "The tool bar buttons Run, Add, Remove, Help and Report do the same for the selected node.\r\n\r\n" +
                "User Info tab: click an instance to see its login (user, password and shell prompt)." +
                " Click Edit, change them, then Save; Cancel reloads what is stored.\r\n" +
                "Get instance info logs in to the server over SSH as that user and reads the database manager" +
                " configuration, the database directory and each local database's configuration.\r\n\r\n" +
                "Configuration tab: click \"dbmcfg\" or a database to see what DB2 answered.\r\n" +
                "Instance Report tab: Generate Report puts one column per configuration parameter in the" +
                " INSTANCE CONFIGURATION and DATABASE CONFIGURATION grids; each grid's \"Download into Excel\"" +
                " link saves it as a tab-separated .xls file.";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(433, 338);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            // 
            // HelpConsole
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(520, 370);
            this.Controls.Add(this.textBoxHelp);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpConsole";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Help";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
