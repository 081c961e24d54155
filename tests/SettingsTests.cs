/*
 * Tests the settings command, which edits a conversions XML file stored next to the add-in
 * assembly, and the check that decides when the commands are available. Both settings tests read
 * the file's text first. The saving test restores that text in a finally block, so a failed
 * assertion cannot leave the added row in place for later exports. The cancel test instead
 * compares the file with its original text. The availability test loads a family model from a
 * small XML file it writes itself.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using TALLENEX.Applications.StruWalker.RevitImportAddIn;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        private static readonly string ConversionsFile = Path.Combine(Path.GetDirectoryName(typeof(ExportCommand).Assembly.Location), "BIMReviewPluginConversions.xml");

        [Fact]
        public void ConversionAddedInTheSettingsIsSavedAndUsedByTheNextExport()
        {
            var original = File.ReadAllText(ConversionsFile);
            try
            {
                var run = Host.Run(new ExportSettingsCommand(), Host.SampleModel, ("BIM Review Settings", f =>
                {
                    var grid = Ui.All<DataGridView>(f).Single();
                    // The new grid row maps the family name "Frame Group" to "Frame". The export
                    // that follows must then label the assembly of that family with ElementType
                    // Frame.
                    grid.Rows.Add("Frame Group", "Frame");
                    Ui.Click(f, "OK");
                }));
                Assert.Equal(Result.Succeeded, run.Result);

                var output = Path.Combine(Path.GetTempPath(), "settings-test.bswx");
                File.Delete(output);
                Host.Run(new ExportCommand(), Host.SampleModel,
                    ("StruWalker", f => Ui.Click(f, "Export To StruWalker")),
                    ("Save As", f => Host.SaveAs(f, output)));
                // Single also fails when more than one assembly carries this family, not only when
                // none does.
                var group = XDocument.Load(output).Descendants("Assembly")
                    .Single(a => a.Elements("Attribute").Any(x => (string)x.Attribute("Name") == "Family" && (string)x.Attribute("Value") == "Frame Group"));
                Assert.Contains(group.Elements("Attribute"), x => (string)x.Attribute("Name") == "ElementType" && (string)x.Attribute("Value") == "Frame");
            }
            finally
            {
                File.WriteAllText(ConversionsFile, original);
            }
        }

        [Fact]
        public void CancelLeavesTheConversionsAsTheyWere()
        {
            var original = File.ReadAllText(ConversionsFile);
            var run = Host.Run(new ExportSettingsCommand(), Host.SampleModel, ("BIM Review Settings", f =>
            {
                // Every row is cleared before Cancel, so a cancel that still wrote the grid back
                // would leave a changed file.
                Ui.All<DataGridView>(f).Single().Rows.Clear();
                Ui.Click(f, "Cancel");
            }));

            Assert.Equal(Result.Cancelled, run.Result);
            Assert.Equal(original, File.ReadAllText(ConversionsFile));
        }

        [Fact]
        public void CommandsAreAvailableOnlyForAnOpenProjectDocument()
        {
            var familyModel = Path.Combine(Path.GetTempPath(), "family.xml");
            File.WriteAllText(familyModel, "<Model title=\"Bracket\" familyDocument=\"true\" />");
            // Checked three times on one application: with no document open, with a document whose
            // XML sets familyDocument, and with the sample project model. Only the last must
            // report the command as available. Null is passed for the selected categories.
            var availability = new LorviViaCommandAvailability();
            var application = new UIApplication();

            Assert.False(availability.IsCommandAvailable(application, null));
            application.OpenAndActivateDocument(familyModel);
            Assert.False(availability.IsCommandAvailable(application, null));
            application.OpenAndActivateDocument(Host.SampleModel);
            Assert.True(availability.IsCommandAvailable(application, null));
        }
    }
}
