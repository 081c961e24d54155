// Replaces the third-party Infragistics.Win.UltraWinProgressBar.UltraProgressBar with the WinForms ProgressBar.
namespace Infragistics.Win.UltraWinProgressBar
{
    /// <summary>A ProgressBar from 0 to 100; BorderStyle and Style are kept without effect.</summary>
    public class UltraProgressBar : System.Windows.Forms.ProgressBar
    {
        public UIElementBorderStyle BorderStyle { get; set; }
        public new ProgressBarStyle Style { get; set; }
    }

    public enum ProgressBarStyle { SegmentedPartial }
}
