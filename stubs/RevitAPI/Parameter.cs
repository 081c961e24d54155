// Stands in for the Revit API (RevitAPI.dll): parameters, shared parameter files and parameter bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A parameter of an element, kept in its &lt;Parameter name type [builtIn] [guid] [value]&gt; of the model
    /// file. Text and URL values are strings, Integer and YesNo integers, all others doubles in internal units (feet).
    /// </summary>
    public class Parameter
    {
        internal readonly XElement mXml;

        internal Parameter(XElement xml) { mXml = xml; }

        private string Value => (string)mXml.Attribute("value");

        private ParameterType Type => (ParameterType)Enum.Parse(typeof(ParameterType), (string)mXml.Attribute("type"));

        private bool IsText => Type == ParameterType.Text || Type == ParameterType.URL;

        private bool IsInteger => Type == ParameterType.Integer || Type == ParameterType.YesNo;

        /// <summary>The definition: name and type (with the GUID for a shared parameter).</summary>
        public Definition Definition
        {
            get
            {
                var guid = (Guid?)mXml.Attribute("guid");
                var definition = guid == null ? new Definition() : new ExternalDefinition { GUID = guid.Value };
                definition.Name = (string)mXml.Attribute("name");
                definition.ParameterType = Type;
                return definition;
            }
        }

        /// <summary>The value of a double parameter, else 0.</summary>
        public double AsDouble() => IsText || IsInteger || Value == null ? 0 : double.Parse(Value, CultureInfo.InvariantCulture);

        /// <summary>The value of an integer parameter, else 0.</summary>
        public int AsInteger() => IsInteger && Value != null ? int.Parse(Value, CultureInfo.InvariantCulture) : 0;

        /// <summary>The value of a text parameter, else null.</summary>
        public string AsString() => IsText ? Value : null;

        /// <summary>The value as text: Yes or No for YesNo, the number for numbers.</summary>
        public string AsValueString()
        {
            if (IsText)
                return Value;
            if (Type == ParameterType.YesNo)
                return AsInteger() != 0 ? "Yes" : "No";
            return IsInteger ? AsInteger().ToString(CultureInfo.InvariantCulture) : AsDouble().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Sets a text parameter's value; false for other parameters.</summary>
        public bool Set(string value)
        {
            if (!IsText)
                return false;
            mXml.SetAttributeValue("value", value);
            return true;
        }
    }

    /// <summary>An element's parameters by name.</summary>
    public class ParameterMap
    {
        private readonly Dictionary<string, Parameter> mParameters = new Dictionary<string, Parameter>();

        internal ParameterMap(IEnumerable<Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                var name = (string)parameter.mXml.Attribute("name");
                if (!mParameters.ContainsKey(name))
                    mParameters.Add(name, parameter);
            }
        }

        /// <summary>True when the element has a parameter of that name.</summary>
        public bool Contains(string key) => mParameters.ContainsKey(key);

        /// <summary>The parameter of that name, or null.</summary>
        public Parameter this[string key] => Contains(key) ? mParameters[key] : null;
    }

    /// <summary>A parameter definition.</summary>
    public class Definition
    {
        /// <summary>The name.</summary>
        public string Name { get; internal set; }

        /// <summary>The type.</summary>
        public ParameterType ParameterType { get; internal set; }
    }

    /// <summary>A shared parameter definition, from a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        /// <summary>The GUID.</summary>
        public Guid GUID { get; internal set; }
    }

    /// <summary>
    /// A shared parameter file, plain text: a "GROUP&lt;tab&gt;name" line for each group, followed by a
    /// "PARAM&lt;tab&gt;name&lt;tab&gt;type&lt;tab&gt;GUID" line for each of its definitions.
    /// </summary>
    public class DefinitionFile
    {
        private readonly string mPath;

        internal DefinitionFile(string path)
        {
            mPath = path;
            Groups = new DefinitionGroups(this);
            DefinitionGroup group = null;
            foreach (var fields in File.ReadAllLines(path).Select(line => line.Split('\t')))
            {
                if (fields[0] == "GROUP")
                    Groups.mItems.Add(group = new DefinitionGroup(this, fields[1]));
                else if (fields[0] == "PARAM")
                    group.Definitions.mItems.Add(new ExternalDefinition
                    {
                        Name = fields[1],
                        ParameterType = (ParameterType)Enum.Parse(typeof(ParameterType), fields[2]),
                        GUID = new Guid(fields[3])
                    });
            }
        }

        /// <summary>The groups.</summary>
        public DefinitionGroups Groups { get; }

        internal void Save()
        {
            File.WriteAllLines(mPath, Groups.mItems.SelectMany(g => new[] { "GROUP\t" + g.Name }.Concat(
                g.Definitions.mItems.Select(d => string.Format("PARAM\t{0}\t{1}\t{2}", d.Name, d.ParameterType, d.GUID)))));
        }
    }

    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups : IEnumerable
    {
        private readonly DefinitionFile mFile;
        internal readonly List<DefinitionGroup> mItems = new List<DefinitionGroup>();

        internal DefinitionGroups(DefinitionFile file) { mFile = file; }

        /// <summary>The group of that name, or null.</summary>
        public DefinitionGroup this[string name] => mItems.FirstOrDefault(g => g.Name == name);

        /// <summary>Adds a group and saves the file.</summary>
        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(mFile, name);
            mItems.Add(group);
            mFile.Save();
            return group;
        }

        /// <summary>An iterator over the groups.</summary>
        public IEnumerator GetEnumerator() => mItems.GetEnumerator();
    }

    /// <summary>A group of shared parameter definitions.</summary>
    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file);
        }

        /// <summary>The group name.</summary>
        public string Name { get; }

        /// <summary>The definitions.</summary>
        public Definitions Definitions { get; }
    }

    /// <summary>The definitions of a group.</summary>
    public class Definitions : IEnumerable
    {
        private readonly DefinitionFile mFile;
        internal readonly List<ExternalDefinition> mItems = new List<ExternalDefinition>();

        internal Definitions(DefinitionFile file) { mFile = file; }

        /// <summary>Adds a definition with a new GUID and saves the file.</summary>
        public Definition Create(string name, ParameterType type, bool visible)
        {
            var definition = new ExternalDefinition { Name = name, ParameterType = type, GUID = Guid.NewGuid() };
            mItems.Add(definition);
            mFile.Save();
            return definition;
        }

        /// <summary>An iterator over the definitions.</summary>
        public IEnumerator GetEnumerator() => mItems.GetEnumerator();
    }

    /// <summary>A binding of a parameter to the instances of some categories.</summary>
    public class InstanceBinding
    {
        internal InstanceBinding(CategorySet categories) { Categories = categories; }

        /// <summary>The categories.</summary>
        public CategorySet Categories { get; }
    }

    /// <summary>
    /// The document's parameter bindings, kept as &lt;Binding guid name type categories&gt; in the model file.
    /// Binding a definition gives every instance of the bound categories a parameter with its GUID.
    /// </summary>
    public class BindingMap
    {
        private readonly Document mDocument;

        internal BindingMap(Document document) { mDocument = document; }

        private XElement Find(Definition key) =>
            mDocument.Root.Elements("Binding").FirstOrDefault(b => (Guid)b.Attribute("guid") == ((ExternalDefinition)key).GUID);

        /// <summary>True when the definition is bound.</summary>
        public bool Contains(Definition key) => Find(key) != null;

        /// <summary>Binds a definition that is not bound yet.</summary>
        public bool Insert(Definition key, InstanceBinding item) => !Contains(key) && ReInsert(key, item);

        /// <summary>Binds a definition, replacing its earlier binding.</summary>
        public bool ReInsert(Definition key, InstanceBinding item)
        {
            if (System.Threading.Thread.CurrentThread != mDocument.mThread)
                throw new InvalidOperationException("Revit's API was called outside Revit's thread.");
            var guid = ((ExternalDefinition)key).GUID;
            Find(key)?.Remove();
            var ids = item.Categories.mItems.Select(c => c.Id.IntegerValue).ToList();
            mDocument.Root.Add(new XElement("Binding", new XAttribute("guid", guid), new XAttribute("name", key.Name),
                new XAttribute("type", key.ParameterType), new XAttribute("categories", string.Join(" ", ids))));
            foreach (var element in mDocument.Elements.Where(e => !(e is ElementType) && e.Category != null &&
                ids.Contains(e.Category.Id.IntegerValue) && e.get_Parameter(guid) == null))
            {
                var parameter = new XElement("Parameter", new XAttribute("name", key.Name),
                    new XAttribute("type", key.ParameterType), new XAttribute("guid", guid));
                var last = element.mXml.Elements("Parameter").LastOrDefault();
                if (last != null)
                    last.AddAfterSelf(parameter);
                else
                    element.mXml.AddFirst(parameter);
            }
            return true;
        }
    }

    /// <summary>Parameter types.</summary>
    public enum ParameterType
    {
        Text, URL, Integer, YesNo, Number, Length, Area, Volume, Angle, Slope, Force, LinearForce, AreaForce, Stress
    }

    /// <summary>Built-in parameters.</summary>
    public enum BuiltInParameter
    {
        CURVE_ELEM_LENGTH, INSTANCE_LENGTH_PARAM, STRUCTURAL_FRAME_CUT_LENGTH, WALL_USER_HEIGHT_PARAM
    }
}
