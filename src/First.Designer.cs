using System;
using System.Diagnostics;
using System.Windows.Forms;
using Zenrator.Properties;

namespace Zenrator
{
    partial class First
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        
        #region Windows Forms Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(First));
            this.button1 = new System.Windows.Forms.Button();
            this.bHelp = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbMixers = new System.Windows.Forms.ComboBox();
            this.bTest = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lConfigure = new System.Windows.Forms.Label();
            this.cbMixers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.process1 = new System.Diagnostics.Process();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.process2 = new System.Diagnostics.Process();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(174, 329);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 29);
            this.button1.TabIndex = 2;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1Click);
            // 
            // bHelp
            // 
            this.bHelp.Location = new System.Drawing.Point(21, 329);
            this.bHelp.Name = "bHelp";
            this.bHelp.Size = new System.Drawing.Size(64, 29);
            this.bHelp.TabIndex = 5;
            this.bHelp.Text = "Help";
            this.bHelp.UseVisualStyleBackColor = true;
            this.bHelp.Click += new System.EventHandler(BHelpClick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lbMixers);
            this.panel1.Controls.Add(this.bTest);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lConfigure);
            this.panel1.Controls.Add(this.cbMixers);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(12, 140);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(236, 166);
            this.panel1.TabIndex = 8;
            this.panel1.MouseEnter += new System.EventHandler(FirstMouseEnter);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackgroundImage = global::Zenrator.Properties.Resources.pbGrey3;
            this.pictureBox3.Location = new System.Drawing.Point(7, 125);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(20, 20);
            this.pictureBox3.TabIndex = 19;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = global::Zenrator.Properties.Resources.pbGrey2;
            this.pictureBox2.Location = new System.Drawing.Point(7, 75);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 20);
            this.pictureBox2.TabIndex = 18;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::Zenrator.Properties.Resources.pbOrange1;
            this.pictureBox1.Location = new System.Drawing.Point(7, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 20);
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // lbMixers
            // 
            this.lbMixers.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbMixers.Enabled = false;
            this.lbMixers.FormattingEnabled = true;
            this.lbMixers.Location = new System.Drawing.Point(37, 81);
            this.lbMixers.Name = "lbMixers";
            this.lbMixers.Size = new System.Drawing.Size(187, 21);
            this.lbMixers.TabIndex = 16;
            this.lbMixers.Text = "Select";
            this.lbMixers.Visible = false;
            this.lbMixers.SelectedIndexChanged += new System.EventHandler(LbMixersSelectedIndexChanged);
            // 
            // bTest
            // 
            this.bTest.BackColor = System.Drawing.SystemColors.Control;
            this.bTest.Enabled = false;
            this.bTest.Location = new System.Drawing.Point(160, 122);
            this.bTest.Name = "bTest";
            this.bTest.Size = new System.Drawing.Size(64, 29);
            this.bTest.TabIndex = 15;
            this.bTest.Text = "Test";
            this.bTest.UseVisualStyleBackColor = false;
            this.bTest.Visible = false;
            this.bTest.Click += new System.EventHandler(BTestClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(34, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Audio test";
            this.label2.Visible = false;
            // 
            // lConfigure
            // 
            this.lConfigure.AutoSize = true;
            this.lConfigure.Enabled = false;
            this.lConfigure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lConfigure.Location = new System.Drawing.Point(34, 65);
            this.lConfigure.Name = "lConfigure";
            this.lConfigure.Size = new System.Drawing.Size(145, 13);
            this.lConfigure.TabIndex = 10;
            this.lConfigure.Text = "Please select a recording line";
            this.lConfigure.Visible = false;
            // 
            // cbMixers
            // 
            this.cbMixers.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.cbMixers.FormattingEnabled = true;
            this.cbMixers.Location = new System.Drawing.Point(37, 29);
            this.cbMixers.Name = "cbMixers";
            this.cbMixers.Size = new System.Drawing.Size(187, 21);
            this.cbMixers.TabIndex = 12;
            this.cbMixers.Text = "Select";
            this.cbMixers.SelectedIndexChanged += new System.EventHandler(CbMixersSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Please select a recording option";
            // 
            // process1
            // 
            this.process1.EnableRaisingEvents = true;
            this.process1.StartInfo.Domain = "";
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = "";
            this.process1.SynchronizingObject = this;
            this.process1.Exited += new System.EventHandler(this.Process1Exited);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(Timer1Tick);
            // 
            // process2
            // 
            this.process2.StartInfo.Domain = "";
            this.process2.StartInfo.LoadUserProfile = false;
            this.process2.StartInfo.Password = null;
            this.process2.StartInfo.StandardErrorEncoding = null;
            this.process2.StartInfo.StandardOutputEncoding = null;
            this.process2.StartInfo.UserName = "";
            this.process2.SynchronizingObject = this;
            this.process2.Exited += new System.EventHandler(this.Process2Exited);
            // 
            // First
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.BackgroundImage = global::Zenrator.Properties.Resources.interface_back;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(260, 370);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "First";
            this.ShowInTaskbar = false;
            this.Text = "Zenrator";
            this.Load += new System.EventHandler(FirstLoad);
            this.MouseEnter += new System.EventHandler(this.FirstMouseEnter);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(FirstFormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FirstFormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        private Button button1;
        private Button bHelp;
        private Panel panel1;
        private ComboBox cbMixers;
        private Process process1;
        private Label label2;
        private Button bTest;
        private ComboBox lbMixers;
        private Timer timer1;
        private Label lConfigure;
        private Label label1;
        private Process process2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
    }
}
