/*
 * Status and control window for a Caretaker object. On load it creates the Caretaker and sizes the
 * window from the player's Fullscreen setting. If unlicensed, it shows only an image and stops
 * there; otherwise it reveals the controls, starts a one-second timer and runs caretaker.start on
 * its own thread. Each tick copies the caretaker's status texts and button flags into the labels
 * and buttons, and closing the form ends the whole process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace ISPlayerAppCaretaker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Created in Form1_Load; the timer that reads it is enabled only after creation and the
        /// license check.
        /// </summary>
        private Caretaker caretaker = null;

        public Form1()
        {
            InitializeComponent();
            
            // Controls stay hidden until load confirms a license, so an unlicensed run shows only
            // the background picture.
            ShowUI(false);
            pbBackground.Dock = DockStyle.Fill;
            pbBackground.SendToBack();
        }

        /// <summary>
        /// Puts the window at the top-right of the primary screen's working area; for a working
        /// width of 1920 and a form width of 366, Location becomes (1554, 0).
        /// </summary>
        void PositionWindow()
        {
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            int windowWidth = workingArea.Width;
            int windowHeight = workingArea.Height;
            this.Location = new Point(windowWidth - this.Width, 0);
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // Exceptions are swallowed; one thrown before ShowUI(true) leaves the controls hidden
            // and the timer off.
            try
            {              
                caretaker = new Caretaker();
                if (caretaker.playerRegistry.Settings.Fullscreen)
                {
                    this.WindowState = FormWindowState.Maximized;
                    this.FormBorderStyle = FormBorderStyle.None;
                }
                else
                {
                    PositionWindow();
                }
                OrganiseWindows();
                // Returning here skips the timer and caretaker.start, so nothing is polled or run.
                if (!caretaker.IsLicensed)
                {
                    ShowUnlicensedImage();
                    return;
                }

                ShowBackImage(caretaker.caretakerRegistry.Settings.ShowBackImage);
                // Re-applies the back image whenever the caretaker registry raises a change.
                caretaker.caretakerRegistry.RegistryChangedEvent += (s, ea) =>
                {
                    ShowBackImage(caretaker.caretakerRegistry.Settings.ShowBackImage);
                };
                ShowUI(true);
                timer1.Enabled = true;
                // Runs on a separate thread so the UI thread stays free for timer ticks;
                // Environment.Exit in Shutdown ends the process even while this thread runs.
                Thread t = new Thread(() => { caretaker.start(); });
                t.Start();  
            }            
            catch (Exception)
            {
            }
        }

        private void ShowBackImage(bool show)
        {
            if (!show)
            {
                pbBackground.Image = null;
                return;
            }
            pbBackground.Image = Images.GetBackImage(caretaker.playerRegistry.Settings.AspectX, caretaker.playerRegistry.Settings.AspectY);
        }

        private void ShowUnlicensedImage()
        {
            pbBackground.Image = Images.GetUnlicensedImage(caretaker.playerRegistry.Settings.AspectX, caretaker.playerRegistry.Settings.AspectY); 
        }


        private void button1_Click(object sender, EventArgs e)
        {
            // Disabled at once so it cannot be clicked again; the next UpdateUI tick re-enables it
            // from PlayerStartButtonEnabled.
            btnStartPlayer.Enabled = false;
            caretaker.Enabled = true;
            caretaker.StartPlayer("Caretaker Start button");
        }

        private void button2_Click(object sender, EventArgs e)
        {
            btnStopPlayer.Enabled = false;
            caretaker.StopPlayer("Caretaker Stop button");
            // Cleared after StopPlayer, mirroring the start handler, which sets Enabled before
            // StartPlayer.
            caretaker.Enabled = false;
        }

        private void btnMinimise_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            System.Diagnostics.Process.Start("explorer");
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Shutdown exits the process with code 0, which also stops the caretaker thread.
            Shutdown();
        }

        private void Shutdown()
        {
            Environment.Exit(0);
        }

        void OrganiseWindows()
        {
            this.TopMost = true;     
            this.BringToFront();
            this.Focus();
        }

        void ShowUI(bool show)
        {
            lPlayerStatus.Visible = show;
            lWatchdogStatus.Visible = show;
            lCaretakerStatus.Visible = show;
            lPlayer.Visible = show;
            lWatchdog.Visible = show;
            lCaretaker.Visible = show;
            btnClose.Visible = show;
            btnMinimise.Visible = show;
            btnStartPlayer.Visible = show;
            btnStopPlayer.Visible = show;
        }

        private void UpdateUI()
        {
            // Tells the caretaker on every tick whether the form is minimised.
            caretaker.Minimised = (this.WindowState == FormWindowState.Minimized);
            lPlayerStatus.Text = caretaker.PlayerStatusText;
            lWatchdogStatus.Text = caretaker.WatchdogStatusText;         
            lCaretakerStatus.Text = caretaker.CaretakerStatusText;
            this.Text = "IS Caretaker (" + caretaker.CaretakerStatusText + ")";

            // Enabled buttons are drawn RoyalBlue and disabled ones DarkGray.
            if (caretaker.PlayerStartButtonEnabled)
            { 
                btnStartPlayer.Enabled = true;
                btnStartPlayer.ForeColor = Color.RoyalBlue;
            }
            else
            {
                btnStartPlayer.Enabled = false;
                btnStartPlayer.ForeColor = Color.DarkGray;
            }
            if (caretaker.PlayerStopButtonEnabled)
            {
                btnStopPlayer.Enabled = true;
                btnStopPlayer.ForeColor = Color.RoyalBlue;
            }
            else
            {
                btnStopPlayer.Enabled = false;
                btnStopPlayer.ForeColor = Color.DarkGray;
            }
        }

        /// <summary>
        /// Fires every 1000 ms once Form1_Load has enabled the timer.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
