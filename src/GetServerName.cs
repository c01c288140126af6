/*
 * Asks for a server name and hands it back in two public fields. OK stores the trimmed text in
 * ServerName and sets LoginResult to "success" only when that text is non-empty. The dialog still
 * closes with OK, so an empty name shows up as LoginResult staying empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DB2Viewer
{
    // Asks for the name of a new server.
    public class GetServerName : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public String ServerName = "";
        public String LoginResult = "";

        public GetServerName()
        {
            InitializeComponent();
        }

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(80, 20);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Server name";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(95, 12);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(180, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(119, 45);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(200, 45);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // GetServerName
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(290, 80);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetServerName";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add new server";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Trimming stores "  dbhost " as "dbhost" and turns "   " into an empty name.
            ServerName = textBoxName.Text.Trim();
            if (ServerName.Length > 0)
            {
                LoginResult = "success";
            }
        }
    }
}
