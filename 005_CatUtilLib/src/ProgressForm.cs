using System;
using System.Drawing;
using System.Windows.Forms;

namespace CatUtilLib
{
    /// <summary>
    /// The hourglass window shown while the album is filled.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly ProgressBar progressBar = new ProgressBar();
        private DateTime shownUntil;

        public ProgressForm()
        {
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Location = new Point(12, 12);
            progressBar.Size = new Size(260, 20);
            Controls.Add(progressBar);
            ClientSize = new Size(284, 44);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Please wait";
        }

        /// <summary>
        /// Starts the bar; the window stays at least this long once shown.
        /// </summary>
        public void SetupProgressbar(int minimumMilliseconds)
        {
            shownUntil = DateTime.Now.AddMilliseconds(minimumMilliseconds);
            progressBar.MarqueeAnimationSpeed = 30;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = DateTime.Now < shownUntil && e.CloseReason == CloseReason.UserClosing;
            base.OnFormClosing(e);
        }
    }
}
