using System.Drawing;
using System.Windows.Forms;

namespace TALLENEX.Applications.StruWalker.Controls
{
    /// <summary>
    /// A small window, titled with the caption it is given, whose progress bar a long command moves on.
    /// </summary>
    public class CommandProgressForm : Form
    {
        private readonly ProgressBar mProgressBar = new ProgressBar { Location = new Point(12, 12), Size = new Size(360, 23) };

        public CommandProgressForm(string caption)
        {
            Text = caption;
            ClientSize = new Size(384, 47);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(mProgressBar);
        }

        /// <summary>
        /// Moves the bar on by the given step.
        /// </summary>
        public void UpdateProgress(int step)
        {
            mProgressBar.Value += step;
        }
    }
}
