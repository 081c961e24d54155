/*
 * Shows a dialog for one Revit element. The title gives its category and name, the left panel
 * shows a 300x300 preview of its type and a property grid of its measured parameters, and the
 * right panel shows a banded grid of tracking status rows. The constructor first fills a
 * dictionary of rounded metric parameter values through UpdateUserInterface. It then passes that
 * same dictionary, together with the project's contract number, to StruMISDatabaseAccess to get
 * the grid's data. Column and group captions are replaced from localized resources when the grid
 * lays out its bands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TALLENEX.Applications.StruWalker.RevitImportAddIn;
using Infragistics.Win.UltraWinGrid;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    public class StruMISTrackItemForm : System.Windows.Forms.Form
    {
        private Autodesk.Revit.DB.Document mRevitDocument;
        private Autodesk.Revit.DB.Element mSelectedElement;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer mSplitContainer;
        private System.Windows.Forms.Button mCancelButton;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox mPreviewPictureBox;
        private Infragistics.Win.UltraWinGrid.UltraGrid mStatusGrid;
        private System.Windows.Forms.PropertyGrid mParameterGrid;
        private Infragistics.Win.Misc.UltraPanel mBannerPanel;
        private Infragistics.Win.Misc.UltraLabel mTitleLabel;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox mBannerPictureBox;
        /// <summary>
        /// Keyed by parameter name. PopulateParameterMap is the only writer; UpdateUserInterface
        /// and the status query both read it.
        /// </summary>
        private Dictionary<string, object> mElementParameterMap = new Dictionary<string, object>();

        /// <summary>
        /// Builds only the designer layout and leaves the document and element unset.
        /// </summary>
        public StruMISTrackItemForm()
        {
            InitializeComponent();
        }

        public StruMISTrackItemForm(Document document, Element element, Guid contractParamGuid)
        {
            mElementParameterMap = new Dictionary<string, object>();
            InitializeComponent();

            this.mRevitDocument = document;
            this.mSelectedElement = element;

            // The title reads "caption :: category :: name"; the category part is dropped when the
            // element has no category.
            this.mTitleLabel.Text = Resources.AddinStrings.StruMISStatusTitleCaption + " :: ";

            if (mSelectedElement.Category != null)
            {
                this.mTitleLabel.Text += mSelectedElement.Category.Name + " :: ";
            }

            this.mTitleLabel.Text += mSelectedElement.Name;

            // Must run before the status query below, because it fills mElementParameterMap, which
            // the query receives.
            UpdateUserInterface();

            // The contract number comes from the project information parameter identified by the
            // GUID the caller supplies.
            var contractNumber = 
                mRevitDocument.ProjectInformation.get_Parameter(contractParamGuid).AsString();

            mStatusGrid.DataSource = StruMISDatabaseAccess.GetSingleMarkStatusDataSet(mElementParameterMap, contractNumber);

            // Expands each top-level row and all of its descendants, so every child band is
            // visible when the dialog opens.
            foreach (UltraGridRow row in this.mStatusGrid.Rows)
            {
                row.ExpandAll();
            }
        }

        private void UpdateUserInterface()
        {
            var typeId = mSelectedElement.GetTypeId();
            // The preview image is taken from the element's type, not from the instance itself.
            var elementType = mRevitDocument.get_Element(typeId) as ElementType;

            var size = new System.Drawing.Size(300, 300);
            var thumbNailImage = elementType.GetPreviewImage(size);

            this.mPreviewPictureBox.Image = thumbNailImage;

            PopulateParameterMap();

            // The casts rely on PopulateParameterMap storing each numeric entry as a boxed double;
            // any other stored type would throw InvalidCastException when unboxed.
            var parameters = new ElementData(
                this.mElementParameterMap["Family"].ToString(),
                this.mElementParameterMap["Category"].ToString(),
                (double)this.mElementParameterMap["Length"],
                (double)this.mElementParameterMap["Width"],
                (double)this.mElementParameterMap["Height"],
                (double)this.mElementParameterMap["Perimeter"],
                (double)this.mElementParameterMap["Area"],
                (double)this.mElementParameterMap["Volume"],
                (double)this.mElementParameterMap["Size"],
                (double)this.mElementParameterMap["OverallWidth"],
                (double)this.mElementParameterMap["OverallHeight"]);

            this.mParameterGrid.SelectedObject = parameters;
        }

        /// <summary>
        /// Returns 0 when the element has no parameter by that name. Otherwise it reads the raw
        /// value, which Revit holds in feet-based units, and converts known dimensions to metric.
        /// </summary>
        private double GetParameterValue(string paramName)
        {
            if (!mSelectedElement.ParametersMap.Contains(paramName))
            {
                return 0;
            }

            var param = mSelectedElement.ParametersMap[paramName];

            if (param == null)
            {
                return 0;
            }

            var value = param.AsDouble();
            
            if (paramName == "Length" || paramName == "Width" || paramName == "Height" ||
                paramName == "Perimeter" ||
                paramName == "OverallHeight" || paramName == "OverallWidth")
            {
                // Feet to millimetres: 2.5 ft becomes 762.
                value *= 304.8;
            }
            else if (paramName == "Area")
            {
                // Square feet to square metres: 10 sq ft × 92903.04 gives 929030.4 mm², which
                // divided by 1,000,000 is about 0.929 m².
                value *= (304.8 * 304.8);
                value /= 1000000;
            }
            else if (paramName == "Volume")
            {
                // Cubic feet to cubic metres: 1 cu ft is 28316846.592 mm³, about 0.0283 m³.
                value *= (304.8 * 304.8 * 304.8);
                value /= 1000000000;
            }

            // "Size" and any name not listed above are returned without conversion.
            return value;
        }

        /// <summary>
        /// Every numeric value is rounded to three decimals, so a volume of 0.0283168 is stored as
        /// 0.028. A missing parameter is stored as 0.
        /// </summary>
        private void PopulateParameterMap()
        {
            this.mElementParameterMap["Family"] = this.mSelectedElement.Name;
            this.mElementParameterMap["Category"] = this.mSelectedElement
                .Category != null
                ? this.mSelectedElement.Category.Name
                : string.Empty;
            this.mElementParameterMap["Length"] = Math.Round(GetParameterValue("Length"), 3);
            this.mElementParameterMap["Width"] = Math.Round(GetParameterValue("Width"), 3);
            this.mElementParameterMap["Height"] = Math.Round(GetParameterValue("Height"), 3);
            this.mElementParameterMap["Perimeter"] = Math.Round(GetParameterValue("Perimeter"), 3);
            this.mElementParameterMap["Area"] = Math.Round(GetParameterValue("Area"), 3);
            this.mElementParameterMap["Volume"] = Math.Round(GetParameterValue("Volume"), 3);
            this.mElementParameterMap["Size"] = Math.Round(GetParameterValue("Size"), 3);
            this.mElementParameterMap["OverallWidth"] =
                Math.Round(GetParameterValue("OverallWidth"), 3);
            this.mElementParameterMap["OverallHeight"] =
                Math.Round(GetParameterValue("OverallHeight"), 3);
        }

        /// <summary>
        /// Each band's first group and every column get their caption from the resource key formed
        /// by the band or column key plus "GroupCaption" or "Caption", looked up in the current UI
        /// culture.
        /// </summary>
        private void StatusGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Any exception thrown during the caption lookup is caught and ignored, so the grid
            // still displays.
            try
            {
                foreach (UltraGridBand band in e.Layout.Bands)
                {
                    if (band.Groups.Count > 0)
                    {

                        band.Groups[0].Header.Caption =
                                Resources.AddinStrings.ResourceManager.GetString(band.Key + "GroupCaption",
                                                                                             System.Threading.Thread.CurrentThread.CurrentUICulture);
                    }

                    foreach (UltraGridColumn col in band.Columns)
                    {
                        col.Header.Caption = Resources.AddinStrings.ResourceManager.GetString(col.Key + "Caption",
                                                                                     System.Threading.Thread.CurrentThread.CurrentUICulture);

                    }
                }
            }
            catch
            { }
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on explicit disposal, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TALLENEX.Applications.StruWalker.RevitImportAddIn.StruMISTrackItemForm));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Mark", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhase");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkID", 0, null, 183656639, 2, 0);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 1, null, 183656639, 3, 0, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 2, null, 183656639, 5, 0);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityAssembled", 3, null, 183656639, 6, 0);
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOfParentAssembled", 4, null, 183656639, 7, 0);
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 5, null, 183656639, 8, 0);
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractListingID", 6, null, 183656639, 0, 0);
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 7, null, 183656639, 4, 0);
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ParentMarkID", 8, null, 183656639, 1, 0);
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHold", 9);
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHoldNotes", 10);
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreateProductionWorkOrder", 11, null, 183656639, 9, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup1 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Mark", 183656639);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhase", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLot");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseID", 0, null, 183656639, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkID", 1, null, 183656639, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Phase", 2, null, 183656639, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 3, null, 183656639, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 4, null, 183656639, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup2 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Phase / Zone", 183656639);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLot", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLotItem");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseID", 0, null, 183656639, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotID", 1, null, 183656639, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LotID", 2, null, 183656639, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Lot", 3, null, 183656639, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 4, null, 183656639, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 5, null, 183656639, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 6, null, 183656639, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductionStatus", 7, null, 183656639, 7, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup3 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Lotting", 183656639);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLotItem", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLotItemPurchaseOrder");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotID", 0, null, 183656639, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn31 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotItemID", 1, null, 183656639, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn32 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 2, null, 183656639, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn33 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOrdered", 3, null, 183656639, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn34 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityAllocated", 4, null, 183656639, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn35 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOutstanding", 5, null, 183656639, 7, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn36 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityCut", 6, null, 183656639, 8, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn37 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 7, null, 183656639, 9, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn38 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Item", 8, null, 183656639, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn39 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 9, null, 183656639, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn40 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHold", 10);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn41 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHoldNotes", 11);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn42 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductionStatus", 12, null, 183656639, 10, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn43 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PaintFinish", 13, null, 183656639, 11, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn44 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IgnoreForProcurement", 14, null, 183656639, 14, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn45 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreateProductionWorkOrder", 15, null, 183656639, 12, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn46 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Backflush", 16, null, 183656639, 13, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup4 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Component Mark Items", 183656639);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand5 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLotItemPurchaseOrder", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn47 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PurchaseOrderItemID", 0, null, 183656639, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn48 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PurchaseOrderID", 1, null, 183656639, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn49 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 2, null, 183656639, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn50 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OrderQuantity", 3, null, 183656639, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn51 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReceivedQuantity", 4, null, 183656639, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn52 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Supplier", 5, null, 183656639, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn53 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryDate", 6, null, 183656639, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup5 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Purchase Orders", 183656639);
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            this.mSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mParameterGrid = new System.Windows.Forms.PropertyGrid();
            this.mPreviewPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.mStatusGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mBannerPanel = new Infragistics.Win.Misc.UltraPanel();
            this.mTitleLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mBannerPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusGrid)).BeginInit();
            this.mBannerPanel.ClientArea.SuspendLayout();
            this.mBannerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSplitContainer
            // 
            resources.ApplyResources(this.mSplitContainer, "mSplitContainer");
            this.mSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            this.mSplitContainer.Panel1.Controls.Add(this.mParameterGrid);
            this.mSplitContainer.Panel1.Controls.Add(this.mPreviewPictureBox);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(this.mStatusGrid);
            // 
            // mParameterGrid
            // 
            this.mParameterGrid.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.mParameterGrid, "mParameterGrid");
            this.mParameterGrid.LineColor = System.Drawing.Color.Gainsboro;
            this.mParameterGrid.Name = "mParameterGrid";
            this.mParameterGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.mParameterGrid.ToolbarVisible = false;
            // 
            // mPreviewPictureBox
            // 
            this.mPreviewPictureBox.BackColor = System.Drawing.Color.White;
            this.mPreviewPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
            this.mPreviewPictureBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.mPreviewPictureBox, "mPreviewPictureBox");
            this.mPreviewPictureBox.Name = "mPreviewPictureBox";
            // 
            // mStatusGrid
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 12;
            ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            ultraGridColumn2.CellAppearance = appearance3;
            ultraGridColumn2.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn3.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance4.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            ultraGridColumn3.CellAppearance = appearance4;
            ultraGridColumn3.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn4.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            ultraGridColumn4.CellAppearance = appearance5;
            ultraGridColumn4.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn5.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            ultraGridColumn5.CellAppearance = appearance6;
            ultraGridColumn5.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            resources.ApplyResources(ultraGridColumn5.Header, "ultraGridColumn29.Header");
            ultraGridColumn5.ForceApplyResources = "Header";
            ultraGridColumn6.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance7.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance7, "appearance7");
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            appearance7.ForceApplyResources = "|FontData";
            ultraGridColumn6.CellAppearance = appearance7;
            ultraGridColumn6.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            resources.ApplyResources(ultraGridColumn6.Header, "ultraGridColumn30.Header");
            ultraGridColumn6.Hidden = true;
            ultraGridColumn6.ForceApplyResources = "Header";
            ultraGridColumn7.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance8.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            ultraGridColumn7.CellAppearance = appearance8;
            ultraGridColumn7.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            resources.ApplyResources(ultraGridColumn7.Header, "ultraGridColumn31.Header");
            ultraGridColumn7.Width = 137;
            ultraGridColumn7.ForceApplyResources = "Header";
            ultraGridColumn8.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance9.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            ultraGridColumn8.CellAppearance = appearance9;
            ultraGridColumn8.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn8.Hidden = true;
            ultraGridColumn9.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance10.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            resources.ApplyResources(appearance10, "appearance10");
            appearance10.ForceApplyResources = "FontData|";
            ultraGridColumn9.CellAppearance = appearance10;
            ultraGridColumn9.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn10.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance11.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            ultraGridColumn10.CellAppearance = appearance11;
            ultraGridColumn10.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn11.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance12.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            ultraGridColumn11.CellAppearance = appearance12;
            ultraGridColumn11.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn11.Header.VisiblePosition = 3;
            ultraGridColumn11.Hidden = true;
            ultraGridColumn12.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            appearance13.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            ultraGridColumn12.CellAppearance = appearance13;
            ultraGridColumn12.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn12.Header.VisiblePosition = 10;
            ultraGridColumn12.Hidden = true;
            resources.ApplyResources(ultraGridColumn13.Header, "ultraGridColumn37.Header");
            ultraGridColumn13.ForceApplyResources = "Header";
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13});
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            appearance14.ImageHAlign = Infragistics.Win.HAlign.Left;
            resources.ApplyResources(appearance14, "appearance14");
            appearance14.ForceApplyResources = "FontData|";
            ultraGridGroup1.Header.Appearance = appearance14;
            ultraGridGroup1.Key = "Mark";
            ultraGridGroup1.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand1.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup1});
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn14.Header.VisiblePosition = 5;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn16.Hidden = true;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19});
            ultraGridGroup2.Key = "Phase / Zone";
            ultraGridGroup2.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand2.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup2});
            ultraGridColumn20.Header.VisiblePosition = 8;
            ultraGridColumn21.Hidden = true;
            ultraGridColumn22.Hidden = true;
            ultraGridColumn23.Hidden = true;
            resources.ApplyResources(ultraGridColumn26.Header, "ultraGridColumn51.Header");
            ultraGridColumn26.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn28.Header, "ultraGridColumn53.Header");
            ultraGridColumn28.ForceApplyResources = "Header";
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn20,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28});
            ultraGridGroup3.Key = "Lotting";
            ultraGridGroup3.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand3.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup3});
            ultraGridColumn29.Header.VisiblePosition = 17;
            ultraGridColumn30.Hidden = true;
            ultraGridColumn31.Hidden = true;
            resources.ApplyResources(ultraGridColumn33.Header, "ultraGridColumn57.Header");
            ultraGridColumn33.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn34.Header, "ultraGridColumn58.Header");
            ultraGridColumn34.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn35.Header, "ultraGridColumn59.Header");
            ultraGridColumn35.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn36.Header, "ultraGridColumn60.Header");
            ultraGridColumn36.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn37.Header, "ultraGridColumn61.Header");
            ultraGridColumn37.ForceApplyResources = "Header";
            ultraGridColumn40.Header.VisiblePosition = 0;
            ultraGridColumn40.Hidden = true;
            ultraGridColumn41.Header.VisiblePosition = 11;
            ultraGridColumn41.Hidden = true;
            resources.ApplyResources(ultraGridColumn42.Header, "ultraGridColumn66.Header");
            ultraGridColumn42.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn43.Header, "ultraGridColumn67.Header");
            ultraGridColumn43.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn44.Header, "ultraGridColumn68.Header");
            ultraGridColumn44.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn45.Header, "ultraGridColumn69.Header");
            ultraGridColumn45.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn46.Header, "ultraGridColumn70.Header");
            ultraGridColumn46.ForceApplyResources = "Header";
            ultraGridBand4.Columns.AddRange(new object[] {
            ultraGridColumn29,
            ultraGridColumn30,
            ultraGridColumn31,
            ultraGridColumn32,
            ultraGridColumn33,
            ultraGridColumn34,
            ultraGridColumn35,
            ultraGridColumn36,
            ultraGridColumn37,
            ultraGridColumn38,
            ultraGridColumn39,
            ultraGridColumn40,
            ultraGridColumn41,
            ultraGridColumn42,
            ultraGridColumn43,
            ultraGridColumn44,
            ultraGridColumn45,
            ultraGridColumn46});
            ultraGridGroup4.Key = "Component Mark Items";
            ultraGridGroup4.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand4.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup4});
            ultraGridColumn47.Hidden = true;
            ultraGridColumn48.Hidden = true;
            resources.ApplyResources(ultraGridColumn50.Header, "ultraGridColumn74.Header");
            ultraGridColumn50.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn51.Header, "ultraGridColumn75.Header");
            ultraGridColumn51.ForceApplyResources = "Header";
            resources.ApplyResources(ultraGridColumn53.Header, "ultraGridColumn77.Header");
            ultraGridColumn53.ForceApplyResources = "Header";
            ultraGridBand5.Columns.AddRange(new object[] {
            ultraGridColumn47,
            ultraGridColumn48,
            ultraGridColumn49,
            ultraGridColumn50,
            ultraGridColumn51,
            ultraGridColumn52,
            ultraGridColumn53});
            ultraGridGroup5.Key = "Purchase Orders";
            ultraGridGroup5.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand5.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup5});
            this.mStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.mStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.mStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.mStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand4);
            this.mStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand5);
            this.mStatusGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.mStatusGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mStatusGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance15.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            appearance15.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance15, "appearance15");
            appearance15.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.ActiveCellColumnHeaderAppearance = appearance15;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance16.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            resources.ApplyResources(appearance16, "appearance16");
            appearance16.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.ActiveCellRowSelectorAppearance = appearance16;
            this.mStatusGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.mStatusGrid.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mStatusGrid.DisplayLayout.Override.BorderStyleRowSelector = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance17.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            resources.ApplyResources(appearance17, "appearance17");
            appearance17.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.CardAreaAppearance = appearance17;
            this.mStatusGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance19.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance19.BackColor2 = System.Drawing.Color.Silver;
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            appearance19.BorderColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            appearance19.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.HeaderAppearance = appearance19;
            this.mStatusGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mStatusGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance20.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            resources.ApplyResources(appearance20.FontData, "appearance20.FontData");
            appearance20.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(appearance20, "appearance20");
            appearance20.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.HotTrackHeaderAppearance = appearance20;
            appearance21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance21.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance21.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            resources.ApplyResources(appearance21, "appearance21");
            appearance21.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.HotTrackRowSelectorAppearance = appearance21;
            appearance37.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(appearance37.FontData, "appearance37.FontData");
            resources.ApplyResources(appearance37, "appearance37");
            appearance37.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.RowAppearance = appearance37;
            appearance23.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            resources.ApplyResources(appearance23, "appearance23");
            appearance23.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.RowSelectorAppearance = appearance23;
            appearance24.AlphaLevel = ((short)(128));
            appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance24.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance24.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance24.BackGradientStyle = Infragistics.Win.GradientStyle.Rectangular;
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            resources.ApplyResources(appearance24, "appearance24");
            appearance24.ForceApplyResources = "FontData|";
            this.mStatusGrid.DisplayLayout.Override.SelectedRowAppearance = appearance24;
            this.mStatusGrid.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            this.mStatusGrid.DisplayLayout.RowConnectorColor = System.Drawing.Color.Black;
            this.mStatusGrid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
            appearance30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance30.BorderColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(appearance30.FontData, "appearance30.FontData");
            resources.ApplyResources(appearance30, "appearance30");
            appearance30.ForceApplyResources = "FontData|";
            scrollBarLook1.AppearanceHorizontal = appearance30;
            appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance31.BorderColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(appearance31.FontData, "appearance31.FontData");
            resources.ApplyResources(appearance31, "appearance31");
            appearance31.ForceApplyResources = "FontData|";
            scrollBarLook1.AppearanceVertical = appearance31;
            appearance32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance32.BackColor2 = System.Drawing.Color.Gray;
            appearance32.BorderColor = System.Drawing.Color.Gray;
            resources.ApplyResources(appearance32.FontData, "appearance32.FontData");
            resources.ApplyResources(appearance32, "appearance32");
            appearance32.ForceApplyResources = "FontData|";
            scrollBarLook1.ButtonAppearanceHorizontal = appearance32;
            appearance33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance33.BackColor2 = System.Drawing.Color.Gray;
            appearance33.BorderColor = System.Drawing.Color.Gray;
            resources.ApplyResources(appearance33.FontData, "appearance33.FontData");
            resources.ApplyResources(appearance33, "appearance33");
            appearance33.ForceApplyResources = "FontData|";
            scrollBarLook1.ButtonAppearanceVertical = appearance33;
            appearance34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance34.BackColor2 = System.Drawing.Color.DarkGray;
            appearance34.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            resources.ApplyResources(appearance34.FontData, "appearance34.FontData");
            resources.ApplyResources(appearance34, "appearance34");
            appearance34.ForceApplyResources = "FontData|";
            scrollBarLook1.ThumbAppearanceHorizontal = appearance34;
            appearance35.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance35.BackColor2 = System.Drawing.Color.DarkGray;
            appearance35.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            resources.ApplyResources(appearance35.FontData, "appearance35.FontData");
            resources.ApplyResources(appearance35, "appearance35");
            appearance35.ForceApplyResources = "FontData|";
            scrollBarLook1.ThumbAppearanceVertical = appearance35;
            appearance29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance29.BackColor2 = System.Drawing.Color.White;
            resources.ApplyResources(appearance29.FontData, "appearance29.FontData");
            resources.ApplyResources(appearance29, "appearance29");
            appearance29.ForceApplyResources = "FontData|";
            scrollBarLook1.TrackAppearanceHorizontal = appearance29;
            appearance36.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance36.BackColor2 = System.Drawing.Color.White;
            resources.ApplyResources(appearance36.FontData, "appearance36.FontData");
            resources.ApplyResources(appearance36, "appearance36");
            appearance36.ForceApplyResources = "FontData|";
            scrollBarLook1.TrackAppearanceVertical = appearance36;
            scrollBarLook1.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.VisualStudio2013;
            this.mStatusGrid.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.mStatusGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.mStatusGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mStatusGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.mStatusGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.mStatusGrid, "mStatusGrid");
            this.mStatusGrid.Name = "mStatusGrid";
            this.mStatusGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.StatusGrid_InitializeLayout);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mBannerPanel
            // 
            appearance18.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance18.ImageBackground")));
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            resources.ApplyResources(appearance18, "appearance18");
            appearance18.ForceApplyResources = "FontData|";
            this.mBannerPanel.Appearance = appearance18;
            resources.ApplyResources(this.mBannerPanel, "mBannerPanel");
            // 
            // mBannerPanel.ClientArea
            // 
            this.mBannerPanel.ClientArea.Controls.Add(this.mTitleLabel);
            this.mBannerPanel.ClientArea.Controls.Add(this.mBannerPictureBox);
            this.mBannerPanel.Name = "mBannerPanel";
            // 
            // mTitleLabel
            // 
            resources.ApplyResources(this.mTitleLabel, "mTitleLabel");
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BackColor2 = System.Drawing.Color.Transparent;
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.ForeColor = System.Drawing.Color.Black;
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.mTitleLabel.Appearance = appearance1;
            appearance22.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            resources.ApplyResources(appearance22, "appearance22");
            appearance22.ForceApplyResources = "FontData|";
            this.mTitleLabel.HotTrackAppearance = appearance22;
            this.mTitleLabel.ImageSize = new System.Drawing.Size(64, 64);
            this.mTitleLabel.Name = "mTitleLabel";
            // 
            // mBannerPictureBox
            // 
            resources.ApplyResources(this.mBannerPictureBox, "mBannerPictureBox");
            this.mBannerPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mBannerPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
            this.mBannerPictureBox.Image = ((object)(resources.GetObject("mBannerPictureBox.Image")));
            this.mBannerPictureBox.Name = "mBannerPictureBox";
            // 
            // StruMISTrackItemForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mSplitContainer);
            this.Controls.Add(this.mBannerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StruMISTrackItemForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel2.ResumeLayout(false);
            this.mSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mStatusGrid)).EndInit();
            this.mBannerPanel.ClientArea.ResumeLayout(false);
            this.mBannerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
