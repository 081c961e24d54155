using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    /// <summary>
    /// The list that converts Revit family names to BIM-Review types, kept in an XML file beside the add-in.
    /// </summary>
    public class FamilyToBIMReview
    {
        /// <summary>The BIM-Review type for each listed Revit family name.</summary>
        public Dictionary<string, string> Conversions { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Reads the list from the file; a relative name is found beside the add-in assembly.
        /// </summary>
        public void ReadFromFile(string fileName)
        {
            Conversions.Clear();
            foreach (var conversion in XDocument.Load(FullPath(fileName)).Root.Elements("Conversion"))
            {
                Conversions[(string)conversion.Attribute("Family")] = (string)conversion.Attribute("Type");
            }
        }

        /// <summary>
        /// Writes the list to the file; a relative name is found beside the add-in assembly.
        /// </summary>
        public void WriteToFile(string fileName)
        {
            new XDocument(new XElement("Conversions", Conversions.Select(conversion => new XElement("Conversion",
                new XAttribute("Family", conversion.Key), new XAttribute("Type", conversion.Value))))).Save(FullPath(fileName));
        }

        /// <summary>
        /// The BIM-Review type listed for the family, or the name unchanged where none is listed.
        /// </summary>
        public string ConvertRevitFamilyToBIMReview(string familyName)
        {
            string type;
            return Conversions.TryGetValue(familyName, out type) ? type : familyName;
        }

        private static string FullPath(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(StruWalkerExport.AddInPath), fileName);
        }
    }
}
