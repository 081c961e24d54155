/*
 * Drives the export commands through Host.Run, which opens the sample model, runs a command on its
 * own thread and answers each window it raises with the action given for that window's title.
 * Every export test writes to the same file in the temp folder and deletes it first, so a file
 * left by an earlier run cannot satisfy the assertions. The saved XML is then read back as Entity
 * and Assembly elements, each described by Attribute children that carry a Name and a Value. One
 * test checks the point comparer without opening a model.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TALLENEX.Applications.StruWalker.RevitImportAddIn;
using Xunit;

namespace Tests
{
    public class ExportTests
    {
        /// <summary>
        /// This path is shared by every test in the class; xUnit runs one class's tests in
        /// sequence, so they never write the file at the same time.
        /// </summary>
        private static readonly string Output = Path.Combine(Path.GetTempPath(), "export-test.bswx");

        private static XElement[] Entities()
        {
            return XDocument.Load(Output).Descendants("Entity").ToArray();
        }

        private static string Attribute(XElement item, string name)
        {
            // Returns null when the entity has no attribute of that name, so a missing attribute
            // fails the equality assertions instead of throwing.
            return item.Elements("Attribute").Where(a => (string)a.Attribute("Name") == name).Select(a => (string)a.Attribute("Value")).FirstOrDefault();
        }

        [Fact]
        public void ExportModelSavesEveryElementWithItsAttributesAndFacets()
        {
            File.Delete(Output);
            // Each tuple pairs a window title with the action that answers it. Here the first
            // window gets the whole-model export button and the save dialog gets the output path.
            var run = Host.Run(new ExportCommand(), Host.SampleModel,
                ("StruWalker", f => Ui.Click(f, "Export To StruWalker")),
                ("Save As", f => Host.SaveAs(f, Output)));

            Assert.Equal(Result.Succeeded, run.Result);
            var entities = Entities();
            var wall = entities.Single(e => Attribute(e, "ElementID") == "100");
            Assert.Equal("9144", Attribute(wall, "length"));
            Assert.Equal("Walls", Attribute(wall, "Category"));
            Assert.Equal("Wall", Attribute(wall, "ElementType"));
            Assert.Equal(12, wall.Descendants("Facet").Count());
            Assert.Equal("Curtain Wall 1", Attribute(entities.Single(e => Attribute(e, "ElementID") == "102"), "ElementType"));
            // Both beams of this family must share one Mark while the wall's Mark differs, so the
            // export groups elements under a shared Mark rather than giving each element its own.
            var beams = entities.Where(e => Attribute(e, "Family") == "UB 305x165x40").ToArray();
            Assert.Equal(2, beams.Length);
            Assert.Equal(Attribute(beams[0], "Mark"), Attribute(beams[1], "Mark"));
            Assert.NotEqual(Attribute(wall, "Mark"), Attribute(beams[0], "Mark"));
            Assert.Equal(2, XDocument.Load(Output).Descendants("Assembly").Count());
        }

        [Fact]
        public void PointsThatCountAsEqualShareTheirHash()
        {
            var comparer = new RevitXYZEqualityComparer();
            // An offset of 1e-13 is small enough for the comparer to treat the points as equal.
            // The hash assertion then checks that equal points also share a hash, which hash sets
            // and dictionaries built on this comparer rely on.
            XYZ point = new XYZ(1, 2, 3), nearby = new XYZ(1 + 1e-13, 2, 3);

            Assert.True(comparer.Equals(point, nearby));
            Assert.Equal(comparer.GetHashCode(point), comparer.GetHashCode(nearby));
        }

        [Fact]
        public void ExportSelectionSavesOnlyThePickedElements()
        {
            File.Delete(Output);
            var run = Host.Run(new ExportCommand(), Host.SampleModel,
                ("StruWalker", f => Ui.Click(f, "Export Selected Elements To StruWalker")),
                ("Pick elements", f =>
                {
                    var list = Ui.All<ListBox>(f).Single();
                    // Items start with the element id followed by a space, so "100 " cannot also
                    // match an id such as 1000.
                    list.SetSelected(list.Items.IndexOf(list.Items.Cast<string>().First(i => i.StartsWith("100 "))), true);
                    list.SetSelected(list.Items.IndexOf(list.Items.Cast<string>().First(i => i.StartsWith("130 "))), true);
                    Ui.Click(f, "OK");
                }),
                ("Save As", f => Host.SaveAs(f, Output)));

            Assert.Equal(Result.Succeeded, run.Result);
            // The ids are sorted before comparing, so the check does not depend on the order in
            // which the export writes its entities.
            Assert.Equal(new[] { "100", "130" }, Entities().Select(e => Attribute(e, "ElementID")).OrderBy(id => id));
        }

        [Fact]
        public void EscapeWhilePickingCancelsAndSavesNothing()
        {
            File.Delete(Output);
            var run = Host.Run(new ExportCommand(), Host.SampleModel,
                ("StruWalker", f => Ui.Click(f, "Export Selected Elements To StruWalker")),
                ("Pick elements", f => Ui.Click(f, "Cancel")));

            // No step answers a save dialog, and the output file deleted at the start must still
            // be absent once the pick is cancelled.
            Assert.Equal(Result.Cancelled, run.Result);
            Assert.False(File.Exists(Output));
        }
    }
}
