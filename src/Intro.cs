/*
 * A borderless white splash form, kept out of the taskbar and centred on screen, with the assembly
 * title as its heading and "Loading ..." beneath. Its labels and picture boxes are public, so code
 * outside the form can change them while it shows.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DB2Viewer
{
    // Splash screen shown while the main console loads.
    public class Intro : System.Windows.Forms.Form
    {
        public System.Windows.Forms.Label labelSplash1;
        public System.Windows.Forms.Label labelSplash2;
        public System.Windows.Forms.PictureBox pictureBoxSplash;
        public System.Windows.Forms.PictureBox pictureBoxSplash1;
        public System.Windows.Forms.PictureBox pictureBoxSplash2;
        public System.Windows.Forms.PictureBox pictureBoxSplash3;

        public Intro()
        {
            InitializeComponent();
            this.labelSplash1.Text = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title;
        }

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            this.labelSplash1 = new System.Windows.Forms.Label();
            this.labelSplash2 = new System.Windows.Forms.Label();
            this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
            this.pictureBoxSplash1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSplash2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSplash3 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // labelSplash1
            // 
            this.labelSplash1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.labelSplash1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.labelSplash1.Location = new System.Drawing.Point(60, 30);
            this.labelSplash1.Name = "labelSplash1";
            this.labelSplash1.Size = new System.Drawing.Size(300, 40);
            this.labelSplash1.TabIndex = 0;
            // 
            // labelSplash2
            // 
            this.labelSplash2.Location = new System.Drawing.Point(60, 80);
            this.labelSplash2.Name = "labelSplash2";
            this.labelSplash2.Size = new System.Drawing.Size(300, 20);
            this.labelSplash2.TabIndex = 1;
            this.labelSplash2.Text = "Loading ...";
            // 
            // pictureBoxSplash
            // 
            this.pictureBoxSplash.Location = new System.Drawing.Point(12, 30);
            this.pictureBoxSplash.Name = "pictureBoxSplash";
            this.pictureBoxSplash.Size = new System.Drawing.Size(40, 40);
            this.pictureBoxSplash.TabIndex = 2;
            this.pictureBoxSplash.TabStop = false;
            // 
            // pictureBoxSplash1
            // 
            this.pictureBoxSplash1.Location = new System.Drawing.Point(60, 120);
            this.pictureBoxSplash1.Name = "pictureBoxSplash1";
            this.pictureBoxSplash1.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSplash1.TabIndex = 3;
            this.pictureBoxSplash1.TabStop = false;
            // 
            // pictureBoxSplash2
            // 
            this.pictureBoxSplash2.Location = new System.Drawing.Point(84, 120);
            this.pictureBoxSplash2.Name = "pictureBoxSplash2";
            this.pictureBoxSplash2.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSplash2.TabIndex = 4;
            this.pictureBoxSplash2.TabStop = false;
            // 
            // pictureBoxSplash3
            // 
            this.pictureBoxSplash3.Location = new System.Drawing.Point(108, 120);
            this.pictureBoxSplash3.Name = "pictureBoxSplash3";
            this.pictureBoxSplash3.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSplash3.TabIndex = 5;
            this.pictureBoxSplash3.TabStop = false;
            // 
            // Intro
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 160);
            this.Controls.Add(this.labelSplash1);
            this.Controls.Add(this.labelSplash2);
            this.Controls.Add(this.pictureBoxSplash);
            this.Controls.Add(this.pictureBoxSplash1);
            this.Controls.Add(this.pictureBoxSplash2);
            this.Controls.Add(this.pictureBoxSplash3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Intro";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
