// Replaces the third-party Infragistics.Win.UltraWinScrollBar look settings that the grid designer code sets; kept without effect.
namespace Infragistics.Win.UltraWinScrollBar
{
    /// <summary>Scroll bar appearances, kept without effect.</summary>
    public class ScrollBarLook
    {
        public Appearance AppearanceHorizontal { get; set; }
        public Appearance AppearanceVertical { get; set; }
        public Appearance ButtonAppearanceHorizontal { get; set; }
        public Appearance ButtonAppearanceVertical { get; set; }
        public Appearance ThumbAppearanceHorizontal { get; set; }
        public Appearance ThumbAppearanceVertical { get; set; }
        public Appearance TrackAppearanceHorizontal { get; set; }
        public Appearance TrackAppearanceVertical { get; set; }
        public ScrollBarViewStyle ViewStyle { get; set; }
    }

    public enum ScrollBarViewStyle { VisualStudio2013 }
}
