// Replaces the third-party Infragistics.Win.UltraWinEditors controls UltraTextEditor, UltraComboEditor and UltraPictureBox with WinForms ones.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A TextBox.</summary>
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A ComboBox of ValueListItems; Value is the selected item's DataValue.</summary>
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public UltraComboEditor()
        {
            Items = new ValueListItemsCollection(this);
        }

        public new ValueListItemsCollection Items { get; }

        public new DropDownStyle DropDownStyle
        {
            get { return DropDownStyle.DropDownList; }
            set { base.DropDownStyle = ComboBoxStyle.DropDownList; }
        }

        public object Value
        {
            get { return (SelectedItem as ValueListItem)?.DataValue; }
            set
            {
                SelectedIndex = -1;
                foreach (ValueListItem item in base.Items)
                {
                    if (Equals(item.DataValue, value)) SelectedItem = item;
                }
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A PictureBox that fits its image in; Image takes any object and shows it if it is an Image.</summary>
    public class UltraPictureBox : PictureBox
    {
        public UltraPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public new object Image
        {
            get { return base.Image; }
            set { base.Image = value as Image; }
        }

        public Color BorderShadowColor { get; set; }

        private UIElementBorderStyle mBorderStyle;

        /// <summary>Any border style draws a single line.</summary>
        public new UIElementBorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set { mBorderStyle = value; base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}
