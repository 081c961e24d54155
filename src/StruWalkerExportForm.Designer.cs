namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    partial class StruWalkerExportForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StruWalkerExportForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.mDetailLabel = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // mProgressBar
            // 
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            this.mProgressBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.SegmentedPartial;
            // 
            // mDetailLabel
            // 
            resources.ApplyResources(this.mDetailLabel, "mDetailLabel");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.mDetailLabel.Appearance = appearance1;
            this.mDetailLabel.Name = "mDetailLabel";
            // 
            // StruWalkerExportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.mDetailLabel);
            this.Controls.Add(this.mProgressBar);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StruWalkerExportForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.StruWalkerExportForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StruWalkerExportForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar mProgressBar;
        private Infragistics.Win.Misc.UltraLabel mDetailLabel;
    }
}
