// Replaces the third-party Infragistics.Win.UltraWinGrid.UltraGrid, its layout, bands, columns and groups, with the WinForms DataGrid.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// A DataGrid over a DataSet: its first table is shown, the child tables through the relation links. The
    /// bands the designer adds are matched to the tables by key; each band shows its data columns that are not
    /// hidden, headed by their captions.
    /// </summary>
    public class UltraGrid : DataGrid
    {
        private DataSet mDataSet;
        private string mMember;

        public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout();

        public event InitializeLayoutEventHandler InitializeLayout;

        /// <summary>The rows of the top band.</summary>
        public List<UltraGridRow> Rows { get; } = new List<UltraGridRow>();

        /// <summary>Binds a DataSet's first table, raising InitializeLayout once the bands are matched.</summary>
        public new object DataSource
        {
            get { return mDataSet; }
            set
            {
                mDataSet = (DataSet)value;
                DisplayLayout.Bands.Clear();
                Rows.Clear();
                ParentRowsVisible = false;
                ReadOnly = DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False;
                if (DisplayLayout.Appearance != null && !DisplayLayout.Appearance.BackColor.IsEmpty) BackgroundColor = DisplayLayout.Appearance.BackColor;
                if (mDataSet == null || mDataSet.Tables.Count == 0)
                {
                    TableStyles.Clear();
                    SetDataBinding(null, "");
                    return;
                }
                var table = mDataSet.Tables[0];
                AddBand(table, table.TableName);
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                ShowBand(table.TableName);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    Rows.Add(new UltraGridRow(this, i));
                }
            }
        }

        /// <summary>Adds the designer's band with this key (or a new one) for the table, then one for each child relation.</summary>
        private void AddBand(DataTable table, string key)
        {
            var band = DisplayLayout.BandsSerializer.FirstOrDefault(b => b.Key == key) ?? new UltraGridBand(key, -1);
            foreach (DataColumn column in table.Columns)
            {
                if (!band.Columns.Any(c => c.Key == column.ColumnName))
                {
                    band.Columns.Add(new UltraGridColumn(column.ColumnName, 0, null, 0, int.MaxValue));
                }
            }
            band.Table = table;
            DisplayLayout.Bands.Add(band);
            foreach (DataRelation relation in table.ChildRelations)
            {
                AddBand(relation.ChildTable, relation.RelationName);
            }
        }

        /// <summary>
        /// Binds the data member (a table, or a path of relations) with its band's columns. Mono's DataGrid cannot
        /// switch table styles while it navigates, so only the shown band has a style, set up after each move. The
        /// first binding fills the empty style with the columns and relation links; the second takes the columns kept.
        /// </summary>
        private void ShowBand(string member)
        {
            mMember = member;
            var band = DisplayLayout.Bands.First(b => b.Key == member.Substring(member.LastIndexOf('.') + 1));
            var style = new DataGridTableStyle { MappingName = band.Table.TableName };
            var header = DisplayLayout.Override.HeaderAppearance;
            if (header != null && !header.BackColor.IsEmpty) style.HeaderBackColor = header.BackColor;
            TableStyles.Clear();
            TableStyles.Add(style);
            SetDataBinding(mDataSet, member);
            var shown = band.Columns.Where(c => !c.Hidden).OrderBy(c => c.Order)
                .Select(c => new { Column = c, Style = style.GridColumnStyles[c.Key] }).Where(x => x.Style != null).ToList();
            style.GridColumnStyles.Clear();
            foreach (var x in shown)
            {
                x.Style.HeaderText = x.Column.Header.Caption ?? x.Column.Key;
                if (x.Column.Width > 0) x.Style.Width = x.Column.Width;
                style.GridColumnStyles.Add(x.Style);
            }
            SetDataBinding(mDataSet, member);
            CaptionText = band.Groups.Count > 0 ? band.Groups[0].Header.Caption ?? band.Groups[0].Key : band.Key;
        }

        /// <summary>A click on a relation link moves to a child band.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            FollowMember();
        }

        /// <summary>A click on the back button moves to the parent band.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            FollowMember();
        }

        private void FollowMember()
        {
            if (mDataSet != null && DataMember != mMember) ShowBand(DataMember);
        }
    }

    /// <summary>A row of the top band.</summary>
    public class UltraGridRow
    {
        private readonly DataGrid mGrid;
        private readonly int mIndex;

        internal UltraGridRow(DataGrid grid, int index)
        {
            mGrid = grid;
            mIndex = index;
        }

        /// <summary>Expands the row to show the links to its child rows.</summary>
        public void ExpandAll()
        {
            mGrid.Expand(mIndex);
        }
    }

    /// <summary>The grid's layout: the designer's bands, the bound bands, and look settings kept without effect.</summary>
    public class UltraGridLayout
    {
        public List<UltraGridBand> BandsSerializer { get; } = new List<UltraGridBand>();
        public List<UltraGridBand> Bands { get; } = new List<UltraGridBand>();
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public Appearance Appearance { get; set; }
        public ScrollBarLook ScrollBarLook { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public Color RowConnectorColor { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
    }

    /// <summary>The box for grouping by a column, which is not shown.</summary>
    public class GroupByBox
    {
        public bool Hidden { get; set; }
    }

    /// <summary>Settings for the grid or a band; the grid's AllowUpdate and header colour are applied.</summary>
    public class UltraGridOverride
    {
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public Appearance ActiveCellColumnHeaderAppearance { get; set; }
        public Appearance ActiveCellRowSelectorAppearance { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public Appearance HotTrackHeaderAppearance { get; set; }
        public Appearance HotTrackRowSelectorAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public Appearance SelectedRowAppearance { get; set; }
        public UIElementBorderStyle BorderStyleHeader { get; set; }
        public UIElementBorderStyle BorderStyleRowSelector { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
    }

    /// <summary>A level of the data: the top table, or a child table keyed by its relation's name.</summary>
    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
        }

        public string Key { get; }
        public ColumnsCollection Columns { get; } = new ColumnsCollection();
        public List<UltraGridGroup> Groups { get; } = new List<UltraGridGroup>();
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        internal DataTable Table { get; set; }
    }

    /// <summary>The columns of a band.</summary>
    public class ColumnsCollection : List<UltraGridColumn>
    {
        public void AddRange(object[] columns)
        {
            AddRange(columns.Cast<UltraGridColumn>());
        }
    }

    /// <summary>A column of a band, keyed by its data column's name; order is its place in the designer's group.</summary>
    public class UltraGridColumn
    {
        public UltraGridColumn(string key, int index = 0, object valueList = null, int groupId = 0, int order = 0,
            int rowOrigin = 0, int spanY = 0, SortIndicator sortIndicator = SortIndicator.None, bool flag = false)
        {
            Key = key;
            Order = order;
        }

        public string Key { get; }
        internal int Order { get; }
        public HeaderBase Header { get; } = new HeaderBase();
        public bool Hidden { get; set; }
        public int Width { get; set; }
        public Activation CellActivation { get; set; }
        public Appearance CellAppearance { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public string ForceApplyResources { get; set; }
    }

    /// <summary>A group of a band's columns under one header.</summary>
    public class UltraGridGroup
    {
        public UltraGridGroup(string key, int id)
        {
            Key = key;
        }

        public string Key { get; set; }
        public HeaderBase Header { get; } = new HeaderBase();
        public RowLayoutGroupInfo RowLayoutGroupInfo { get; } = new RowLayoutGroupInfo();
    }

    /// <summary>A column's or group's header; Caption is the text shown.</summary>
    public class HeaderBase
    {
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
        public Appearance Appearance { get; set; }
    }

    /// <summary>A group's place in the row layout, kept without effect.</summary>
    public class RowLayoutGroupInfo
    {
        public int LabelSpan { get; set; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public enum Activation { Disabled }
    public enum CellClickAction { CellSelect, RowSelect }
    public enum HeaderClickAction { SortMulti }
    public enum RowConnectorStyle { Dotted }
    public enum ScrollBounds { ScrollToFill }
    public enum ScrollStyle { Immediate }
    public enum SortIndicator { None, Ascending }
    public enum SupportDataErrorInfo { RowsAndCells }
    public enum TabNavigation { NextControlOnLastCell }
    public enum ViewStyleBand { OutlookGroupBy }
}
