/*
 * Sets up the add-in's ribbon when Revit starts and holds static values that its commands share.
 * At startup, OnStartup creates one panel with four push buttons, loading the icons from an Images
 * folder next to the assembly. Each button names its command class and LorviViaCommandAvailability
 * as full type-name strings inside this assembly. The unit format fields stay null until a command
 * such as StruMISTrackItemCommand fills them. LorviViaCommandAvailability enables the buttons only
 * while a project document is active.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Reflection;

using TALLENEX.Shared.Utility;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    [Transaction(TransactionMode.Automatic)]
    [Journaling(JournalingMode.UsingCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class StruWalkerExport : IExternalApplication
    {
        #region Public Static Properties
        /// <summary>
        /// This path is used both as the assembly every button loads its command from and as the
        /// base folder for the images and the shared parameter file.
        /// </summary>
        public static readonly string AddInPath = typeof(StruWalkerExport).Assembly.Location;
        /// <summary>
        /// These three fields are null until a command assigns them, so any reader must handle
        /// null.
        /// </summary>
        public static FormatOptions ProjectLengthUnitType = null;
        public static FormatOptions ProjectAreaUnitType = null;
        public static FormatOptions ProjectVolumeUnitType = null;

        /// <summary>
        /// Computed from AddInPath, which is declared above it; static fields initialise in order,
        /// so AddInPath is already set here.
        /// </summary>
        private static readonly String ImagePath = Path.Combine(Path.GetDirectoryName(AddInPath), "Images");
        #endregion

        #region Private Methods
        /// <summary>
        /// Any failure here, such as a missing icon file or an unknown class name, reaches
        /// OnStartup's catch block.
        /// </summary>
        private void CreateRibbonPanel(UIControlledApplication application)
        {
            #region Bug 1725 - Changed to Use REVITSTRUWALKEREXPORT Instead of LORVIVIA BIM Markups
            // Property changes on a BitmapImage only take effect between BeginInit and EndInit.
            // DecodePixelHeight and DecodePixelWidth make the icon decode at 32 by 32 pixels.
            Uri largeUri = new Uri(Path.Combine(ImagePath, "REVITSTRUWALKEREXPORT32.ico"));
            BitmapImage largeImage = new BitmapImage();
            largeImage.BeginInit();
            largeImage.DecodePixelHeight = 32;
            largeImage.DecodePixelWidth = 32;
            largeImage.UriSource = largeUri;
            largeImage.EndInit();

            Uri smallUri = new Uri(Path.Combine(ImagePath, "REVITSTRUWALKEREXPORT16.ico"));
            BitmapImage smallImage = new BitmapImage();
            smallImage.BeginInit();
            smallImage.DecodePixelHeight = 16;
            smallImage.DecodePixelWidth = 16;
            smallImage.UriSource = smallUri;
            smallImage.EndInit();

            // Every button below is added to this single panel.
            RibbonPanel ribbonPanel = application.CreateRibbonPanel("BIMProject");

            // The last argument must be the exact full name of an IExternalCommand class in
            // AddInPath, or Revit cannot start the command when the button is clicked.
            PushButtonData revitMarkupsButtonData = new PushButtonData("StruWalkerExport", AddinStrings.ExportStruWalkerButtonCaption, AddInPath, "TALLENEX.Applications.StruWalker.RevitImportAddIn.ExportCommand");
            // Revit calls this class to grey out the button. All four buttons share the same
            // availability rule.
            revitMarkupsButtonData.AvailabilityClassName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.LorviViaCommandAvailability";
            PushButton revitMarkupsButton = ribbonPanel.AddItem(revitMarkupsButtonData) as PushButton;
            revitMarkupsButton.ToolTip = AddinStrings.ExportSrtuWalkerTooltipCaption;
            revitMarkupsButton.LargeImage = largeImage;
            revitMarkupsButton.Image = smallImage;
            #endregion

            #region Bug 1725 - Changed to Use REVITEXPORTSETTINGS Instead of LORVIVIA SaveMap
            BitmapImage exportSettingsImage = new BitmapImage();
            exportSettingsImage.BeginInit();
            exportSettingsImage.DecodePixelHeight = 32;
            exportSettingsImage.DecodePixelWidth = 32;
            exportSettingsImage.UriSource = new Uri(Path.Combine(ImagePath, "REVITEXPORTSETTINGS.ico"));
            exportSettingsImage.EndInit();

            PushButtonData documentSetupButtonData = new PushButtonData("BIMReviewExportSettings", AddinStrings.ExportBIMReviewSettingsButtonCaption, AddInPath, "TALLENEX.Applications.StruWalker.RevitImportAddIn.ExportSettingsCommand");
            documentSetupButtonData.AvailabilityClassName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.LorviViaCommandAvailability";
            PushButton documentSetupButton = ribbonPanel.AddItem(documentSetupButtonData) as PushButton;
            documentSetupButton.ToolTip = AddinStrings.ExportBIMReviewSettingsTooltipCaption;
            // Only a large image is set for this button, so no small icon is assigned.
            documentSetupButton.LargeImage = exportSettingsImage;
            #endregion

            #region Bug 1822, Bug 1839

            Uri StruMISStatusimage32Uri = new Uri(Path.Combine(ImagePath, "STRUMISITEMSTATUS32.ico"));
            BitmapImage StruMISStatusLargeImage = new BitmapImage();
            StruMISStatusLargeImage.BeginInit();            
            StruMISStatusLargeImage.DecodePixelHeight = 32;
            StruMISStatusLargeImage.DecodePixelWidth = 32;
            StruMISStatusLargeImage.UriSource = StruMISStatusimage32Uri;
            StruMISStatusLargeImage.EndInit();

            // This button launches StruMISTrackItemCommand, which stores the unit format options
            // in the static fields above.
            PushButtonData STruMISTrackItemButtonData = new PushButtonData("StruMISTackItem", AddinStrings.StruMISStatusButtonCaption, AddInPath, "TALLENEX.Applications.StruWalker.RevitImportAddIn.StruMISTrackItemCommand");
            STruMISTrackItemButtonData.AvailabilityClassName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.LorviViaCommandAvailability";
            PushButton STruMISTrackItemButton = ribbonPanel.AddItem(STruMISTrackItemButtonData) as PushButton;
            STruMISTrackItemButton.ToolTip = AddinStrings.StruMISStatusTooltipCaption;
            STruMISTrackItemButton.LargeImage = StruMISStatusLargeImage;

            PushButtonData ImportStruMISItemSTatusDataButtonData = new PushButtonData("StruMISGetItemData", AddinStrings.ImportStruMISDataButtonCaption, AddInPath, "TALLENEX.Applications.StruWalker.RevitImportAddIn.StruMISGetStatusDataCommand");
            ImportStruMISItemSTatusDataButtonData.AvailabilityClassName = "TALLENEX.Applications.StruWalker.RevitImportAddIn.LorviViaCommandAvailability";
            PushButton ImportStruMISItemSTatusDataButton = ribbonPanel.AddItem(ImportStruMISItemSTatusDataButtonData) as PushButton;
            ImportStruMISItemSTatusDataButton.ToolTip = AddinStrings.ImportStruMISDataTooltipCaption;
            // This button reuses the large image already loaded for the tracking button.
            ImportStruMISItemSTatusDataButton.LargeImage = StruMISStatusLargeImage;
            #endregion
        }
        #endregion

        #region IExternalApplication Members

        public Result OnShutdown(UIControlledApplication application)
        {
            // Nothing is created that needs releasing at shutdown.
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                // If building the ribbon fails, the full exception text is shown in a message box
                // and startup reports Failed instead of letting the exception escape.
                CreateRibbonPanel(application);

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), AddinStrings.LorviViaAddinCaption);
                return Result.Failed;
            }
        }
        #endregion
    }

    /// <summary>
    /// Bug 1737
    /// 
    /// This class is used to determine whether the LORVIVIA button should be available in
    /// the ribbon.  If this method returns true only then will the button be shown as being
    /// active, if not the button will be displayed grey, but not active.
    /// </summary>
    public class LorviViaCommandAvailability : IExternalCommandAvailability
    {
        /// <summary>
        /// Cases: no open document gives false, a family document gives false, and a project
        /// document gives true. The selected categories are not checked.
        /// </summary>
        public bool IsCommandAvailable(Autodesk.Revit.UI.UIApplication applicationData, CategorySet selectedCategories)
        {
            if (null != applicationData.ActiveUIDocument)
            {
                if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
                    return false;

                return true;
            }

            return false;
        }
    }
}
