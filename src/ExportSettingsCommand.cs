/*
 * Reads the list, copies each family and type pair into a grid row, and after OK rebuilds the
 * dictionary from the rows before writing it; any other close returns Cancelled without touching
 * the file.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TALLENEX.Applications.StruWalker.RevitImportAddIn.Resources;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    /// <summary>
    /// Shows the list converting Revit family names to BIM-Review types in an editable grid and, on OK,
    /// writes it back to the file the export reads.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Automatic)]
    [Journaling(JournalingMode.NoCommandData)]
    public class ExportSettingsCommand : IExternalCommand
    {
        private const string ConversionsFileName = "BIMReviewPluginConversions.xml";

        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var conversions = new FamilyToBIMReview();
            // A relative name resolves beside the add-in assembly; if the file cannot be loaded
            // the exception leaves before any dialog opens.
            conversions.ReadFromFile(ConversionsFileName);

            using (var form = new Form { Text = AddinStrings.ExportBIMReviewSettingsButtonCaption, Width = 520, Height = 400, StartPosition = FormStartPosition.CenterScreen })
            {
                var grid = new DataGridView { Name = "mConversionsGrid", Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                grid.Columns.Add("Family", "Revit family");
                grid.Columns.Add("Type", "BIM-Review type");
                foreach (var conversion in conversions.Conversions)
                {
                    grid.Rows.Add(conversion.Key, conversion.Value);
                }

                var okButton = new Button { Name = "mOkButton", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                var cancelButton = new Button { Name = "mCancelButton", Text = AddinStrings.CancelCaption, DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                buttonPanel.Controls.Add(okButton);
                buttonPanel.Controls.Add(cancelButton);
                // Docking lays out the control added last first, so the panel claims its 30 pixels
                // at the bottom before the grid fills the rest; likewise Cancel, added second,
                // sits rightmost with OK to its left.
                form.Controls.Add(grid);
                form.Controls.Add(buttonPanel);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;

                if (form.ShowDialog() != DialogResult.OK)
                {
                    return Result.Cancelled;
                }

                // Commits a cell still in edit mode, so the value typed last is read from the rows
                // below instead of being lost.
                grid.EndEdit();
                conversions.Conversions.Clear();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    var family = row.Cells[0].Value as string;
                    if (!row.IsNewRow && !string.IsNullOrEmpty(family))
                    {
                        // Rows without a family name, including the blank new-row placeholder, are
                        // dropped; a repeated family keeps the type of its lowest row, and an
                        // empty type cell is stored as an empty string.
                        conversions.Conversions[family] = row.Cells[1].Value as string ?? string.Empty;
                    }
                }
            }

            conversions.WriteToFile(ConversionsFileName);
            return Result.Succeeded;
        }
    }
}
