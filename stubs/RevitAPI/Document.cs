// Stands in for the Revit API (RevitAPI.dll): the document, read from a plain XML model file and saved back to one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A model. The model file's XML stays the store: elements and parameters read and write it, and
    /// SaveAs writes it out again.
    /// </summary>
    public class Document
    {
        private readonly XDocument mXml;
        private readonly List<Element> mElements;

        /// <summary>Revit's own thread, the one that opened the model: the only one its API may be called on.</summary>
        internal readonly Thread mThread = Thread.CurrentThread;

        internal Document(string path)
        {
            mXml = XDocument.Load(path);
            var types = typeof(Element).Assembly.GetTypes();
            mElements = mXml.Root.Elements("Element").Select(x =>
            {
                var type = types.Single(t => t.Name == (string)x.Attribute("class") && typeof(Element).IsAssignableFrom(t));
                var element = (Element)Activator.CreateInstance(type);
                element.mDocument = this;
                element.mXml = x;
                return element;
            }).ToList();
            Settings = new Settings(this);
            ParameterBindings = new BindingMap(this);
        }

        /// <summary>The model's title.</summary>
        public string Title => (string)mXml.Root.Attribute("title");

        /// <summary>True for a family document.</summary>
        public bool IsFamilyDocument => (bool?)mXml.Root.Attribute("familyDocument") ?? false;

        /// <summary>The project information element.</summary>
        public ProjectInfo ProjectInformation => mElements.OfType<ProjectInfo>().FirstOrDefault();

        /// <summary>The document settings (its categories).</summary>
        public Settings Settings { get; }

        /// <summary>The project units.</summary>
        public ProjectUnit ProjectUnit { get; } = new ProjectUnit();

        /// <summary>The parameters bound to categories of this document.</summary>
        public BindingMap ParameterBindings { get; }

        /// <summary>The element with this id, or null.</summary>
        public Element get_Element(ElementId id) => mElements.FirstOrDefault(e => e.Id.IntegerValue == id.IntegerValue);

        /// <summary>Writes the model, parameter values included, to the file in the form it was read from.</summary>
        public void SaveAs(string fileName) => mXml.Save(fileName);

        internal IList<Element> Elements => mElements;

        internal XElement Root => mXml.Root;

        internal Category GetCategory(int? id)
        {
            var x = Root.Elements("Category").FirstOrDefault(c => (int)c.Attribute("id") == id);
            return x == null ? null : new Category(new ElementId(id.Value), (string)x.Attribute("name"));
        }
    }

    /// <summary>The document settings.</summary>
    public class Settings
    {
        internal Settings(Document document) { Categories = new Categories(document); }

        /// <summary>The categories the model uses.</summary>
        public Categories Categories { get; }
    }

    /// <summary>The categories the model uses.</summary>
    public class Categories
    {
        private readonly Document mDocument;

        internal Categories(Document document) { mDocument = document; }

        /// <summary>The category, or null when the model lacks it.</summary>
        public Category this[BuiltInCategory category] => mDocument.GetCategory((int)category);
    }

    /// <summary>A category: its built-in id and name.</summary>
    public class Category
    {
        internal Category(ElementId id, string name) { Id = id; Name = name; }

        /// <summary>The built-in category id.</summary>
        public ElementId Id { get; }

        /// <summary>The category name.</summary>
        public string Name { get; }
    }

    /// <summary>An element id.</summary>
    public class ElementId
    {
        /// <summary>Makes an id.</summary>
        public ElementId(int id) { IntegerValue = id; }

        /// <summary>The id's value.</summary>
        public int IntegerValue { get; }

        /// <summary>The id's value as text.</summary>
        public override string ToString() => IntegerValue.ToString();
    }

    /// <summary>Collects the document's elements.</summary>
    public class FilteredElementCollector
    {
        private IEnumerable<Element> mElements;

        /// <summary>Starts with all elements of the document.</summary>
        public FilteredElementCollector(Document document) { mElements = document.Elements; }

        /// <summary>Keeps the elements that are not element types.</summary>
        public FilteredElementCollector WhereElementIsNotElementType()
        {
            mElements = mElements.Where(e => !(e is ElementType));
            return this;
        }

        /// <summary>Keeps the view independent elements: all of them, as a model holds no views.</summary>
        public FilteredElementCollector WhereElementIsViewIndependent() => this;

        /// <summary>The elements, in model order.</summary>
        public IList<Element> ToElements() => mElements.ToList();
    }

    /// <summary>The project units.</summary>
    public class ProjectUnit
    {
        /// <summary>The format options of a unit type.</summary>
        public FormatOptions get_FormatOptions(UnitType unitType) => new FormatOptions();
    }

    /// <summary>The format options of a unit type.</summary>
    public class FormatOptions { }

    /// <summary>Unit types.</summary>
    public enum UnitType { UT_Length, UT_Area, UT_Volume }

    /// <summary>Built-in categories, with their ids.</summary>
    public enum BuiltInCategory
    {
        OST_CableTray = -2008130, OST_CableTrayFitting = -2008126, OST_Ceilings = -2000038, OST_Columns = -2000100,
        OST_Conduit = -2008132, OST_ConduitFitting = -2008128, OST_CurtainWallPanels = -2000170,
        OST_CurtainWallMullions = -2000171, OST_Doors = -2000023, OST_DuctCurves = -2008000, OST_DuctFitting = -2008010,
        OST_DuctTerminal = -2008013, OST_DuctSystem = -2008015, OST_ElectricalEquipment = -2001040,
        OST_ElectricalFixtures = -2001060, OST_FlexDuctCurves = -2008020, OST_Floors = -2000032,
        OST_GenericModel = -2000151, OST_LightingDevices = -2008087, OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140, OST_PipeCurves = -2008044, OST_PipeFitting = -2008049,
        OST_PipingSystem = -2008043, OST_PlumbingFixtures = -2001160, OST_ProjectInformation = -2003101,
        OST_Ramps = -2000180, OST_StairsRailing = -2000126, OST_SpecialityEquipment = -2001350,
        OST_Sprinklers = -2008099, OST_Stairs = -2000120, OST_StructuralColumns = -2001330, OST_Walls = -2000011
    }
}
