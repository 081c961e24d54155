// Replaces the third-party Infragistics.Win types that the forms use: Appearance and its enums, and the value list items.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>The look of a control or grid part; the controls apply BackColor, ForeColor and the images.</summary>
    public class Appearance
    {
        public FontData FontData { get; } = new FontData();
        public string ForceApplyResources { get; set; }
        public Image ImageBackground { get; set; }
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public Alpha BorderAlpha { get; set; }
        public short AlphaLevel { get; set; }
        public GradientStyle BackGradientStyle { get; set; }

        /// <summary>Sets the colours and image that are given on a WinForms control.</summary>
        internal void ApplyTo(Control control)
        {
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            if (ImageBackground != null) control.BackgroundImage = ImageBackground;
            if (control is Label label && Image is Image image) label.Image = image;
        }
    }

    /// <summary>Font settings; the resources the forms apply to it are empty.</summary>
    public class FontData
    {
    }

    /// <summary>An item of a combo editor: DisplayText is shown, DataValue is its value.</summary>
    public class ValueListItem
    {
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public string ForceApplyResources { get; set; }

        public override string ToString()
        {
            return DisplayText ?? DataValue?.ToString() ?? "";
        }
    }

    /// <summary>The items of an UltraComboEditor, kept in its ComboBox.</summary>
    public class ValueListItemsCollection
    {
        private readonly ComboBox mComboBox;

        internal ValueListItemsCollection(ComboBox comboBox)
        {
            mComboBox = comboBox;
        }

        public void AddRange(ValueListItem[] items)
        {
            mComboBox.Items.AddRange(items);
        }
    }

    public enum Alpha { Opaque, Transparent, UseAlphaLevel }
    public enum DefaultableBoolean { Default, True, False }
    public enum DropDownStyle { DropDownList }
    public enum GradientStyle { Vertical, ForwardDiagonal, Rectangular }
    public enum HAlign { Left }
    public enum HeaderStyle { WindowsVista }
    public enum UIElementBorderStyle { Solid, WindowsVista }
}
