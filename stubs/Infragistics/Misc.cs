// Replaces the third-party Infragistics.Win.Misc controls UltraPanel, UltraLabel and UltraButton with WinForms ones.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>A Panel whose child controls go in ClientArea, a panel that fills it.</summary>
    public class UltraPanel : Panel
    {
        private Appearance mAppearance;

        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            Controls.Add(ClientArea);
        }

        public Panel ClientArea { get; }

        public Appearance Appearance
        {
            get { return mAppearance; }
            set { mAppearance = value; value.ApplyTo(this); }
        }
    }

    /// <summary>A Label whose Appearance gives its colours and image.</summary>
    public class UltraLabel : Label
    {
        private Appearance mAppearance;

        public Appearance Appearance
        {
            get { return mAppearance; }
            set { mAppearance = value; value.ApplyTo(this); }
        }

        public Appearance HotTrackAppearance { get; set; }
        public Size ImageSize { get; set; }
    }

    /// <summary>A plain Button.</summary>
    public class UltraButton : Button
    {
    }
}
