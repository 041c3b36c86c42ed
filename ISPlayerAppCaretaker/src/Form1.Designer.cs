namespace ISPlayerAppCaretaker
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnStartPlayer = new System.Windows.Forms.Button();
            this.btnStopPlayer = new System.Windows.Forms.Button();
            this.lWatchdogStatus = new System.Windows.Forms.Label();
            this.lPlayerStatus = new System.Windows.Forms.Label();
            this.lWatchdog = new System.Windows.Forms.Label();
            this.lPlayer = new System.Windows.Forms.Label();
            this.btnMinimise = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pbBackground = new System.Windows.Forms.PictureBox();
            this.lCaretaker = new System.Windows.Forms.Label();
            this.lCaretakerStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbBackground)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStartPlayer
            // 
            this.btnStartPlayer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStartPlayer.ForeColor = System.Drawing.Color.RoyalBlue;
            this.btnStartPlayer.Location = new System.Drawing.Point(32, 20);
            this.btnStartPlayer.Name = "btnStartPlayer";
            this.btnStartPlayer.Size = new System.Drawing.Size(75, 23);
            this.btnStartPlayer.TabIndex = 0;
            this.btnStartPlayer.Text = "Start";
            this.btnStartPlayer.UseVisualStyleBackColor = false;
            this.btnStartPlayer.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnStopPlayer
            // 
            this.btnStopPlayer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStopPlayer.ForeColor = System.Drawing.Color.RoyalBlue;
            this.btnStopPlayer.Location = new System.Drawing.Point(32, 49);
            this.btnStopPlayer.Name = "btnStopPlayer";
            this.btnStopPlayer.Size = new System.Drawing.Size(75, 23);
            this.btnStopPlayer.TabIndex = 1;
            this.btnStopPlayer.Text = "Stop";
            this.btnStopPlayer.UseVisualStyleBackColor = true;
            this.btnStopPlayer.Click += new System.EventHandler(this.button2_Click);
            // 
            // lWatchdogStatus
            // 
            this.lWatchdogStatus.AutoSize = true;
            this.lWatchdogStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lWatchdogStatus.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lWatchdogStatus.Location = new System.Drawing.Point(234, 41);
            this.lWatchdogStatus.Name = "lWatchdogStatus";
            this.lWatchdogStatus.Size = new System.Drawing.Size(0, 13);
            this.lWatchdogStatus.TabIndex = 2;
            // 
            // lPlayerStatus
            // 
            this.lPlayerStatus.AutoSize = true;
            this.lPlayerStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lPlayerStatus.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lPlayerStatus.Location = new System.Drawing.Point(234, 62);
            this.lPlayerStatus.Name = "lPlayerStatus";
            this.lPlayerStatus.Size = new System.Drawing.Size(0, 13);
            this.lPlayerStatus.TabIndex = 3;
            // 
            // lWatchdog
            // 
            this.lWatchdog.AutoSize = true;
            this.lWatchdog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lWatchdog.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lWatchdog.Location = new System.Drawing.Point(143, 41);
            this.lWatchdog.Name = "lWatchdog";
            this.lWatchdog.Size = new System.Drawing.Size(91, 13);
            this.lWatchdog.TabIndex = 4;
            this.lWatchdog.Text = "Watchdog status:";
            // 
            // lPlayer
            // 
            this.lPlayer.AutoSize = true;
            this.lPlayer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lPlayer.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lPlayer.Location = new System.Drawing.Point(164, 62);
            this.lPlayer.Name = "lPlayer";
            this.lPlayer.Size = new System.Drawing.Size(70, 13);
            this.lPlayer.TabIndex = 5;
            this.lPlayer.Text = "Player status:";
            // 
            // btnMinimise
            // 
            this.btnMinimise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMinimise.AutoSize = true;
            this.btnMinimise.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnMinimise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimise.Image = ((System.Drawing.Image)(resources.GetObject("btnMinimise.Image")));
            this.btnMinimise.Location = new System.Drawing.Point(292, 12);
            this.btnMinimise.Name = "btnMinimise";
            this.btnMinimise.Size = new System.Drawing.Size(33, 31);
            this.btnMinimise.TabIndex = 6;
            this.btnMinimise.UseVisualStyleBackColor = true;
            this.btnMinimise.Click += new System.EventHandler(this.btnMinimise_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.Location = new System.Drawing.Point(321, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(33, 31);
            this.btnClose.TabIndex = 7;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbBackground
            // 
            this.pbBackground.BackColor = System.Drawing.Color.Black;
            this.pbBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbBackground.Location = new System.Drawing.Point(308, 59);
            this.pbBackground.Name = "pbBackground";
            this.pbBackground.Size = new System.Drawing.Size(46, 19);
            this.pbBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBackground.TabIndex = 8;
            this.pbBackground.TabStop = false;
            // 
            // lCaretaker
            // 
            this.lCaretaker.AutoSize = true;
            this.lCaretaker.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lCaretaker.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lCaretaker.Location = new System.Drawing.Point(147, 20);
            this.lCaretaker.Name = "lCaretaker";
            this.lCaretaker.Size = new System.Drawing.Size(87, 13);
            this.lCaretaker.TabIndex = 10;
            this.lCaretaker.Text = "Caretaker status:";
            // 
            // lCaretakerStatus
            // 
            this.lCaretakerStatus.AutoSize = true;
            this.lCaretakerStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lCaretakerStatus.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lCaretakerStatus.Location = new System.Drawing.Point(234, 20);
            this.lCaretakerStatus.Name = "lCaretakerStatus";
            this.lCaretakerStatus.Size = new System.Drawing.Size(0, 13);
            this.lCaretakerStatus.TabIndex = 9;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(366, 90);
            this.ControlBox = false;
            this.Controls.Add(this.lCaretakerStatus);
            this.Controls.Add(this.pbBackground);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnMinimise);
            this.Controls.Add(this.lPlayer);
            this.Controls.Add(this.lWatchdog);
            this.Controls.Add(this.lPlayerStatus);
            this.Controls.Add(this.lWatchdogStatus);
            this.Controls.Add(this.btnStopPlayer);
            this.Controls.Add(this.btnStartPlayer);
            this.Controls.Add(this.lCaretaker);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Caretaker";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbBackground)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStartPlayer;
        private System.Windows.Forms.Button btnStopPlayer;
        private System.Windows.Forms.Label lWatchdogStatus;
        private System.Windows.Forms.Label lPlayerStatus;
        private System.Windows.Forms.Label lWatchdog;
        private System.Windows.Forms.Label lPlayer;
        private System.Windows.Forms.Button btnMinimise;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pbBackground;
        private System.Windows.Forms.Label lCaretaker;
        private System.Windows.Forms.Label lCaretakerStatus;
    }
}
