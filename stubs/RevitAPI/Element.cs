// Stands in for the Revit API (RevitAPI.dll): elements, each a view over its <Element> in the model file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>An element of the model; its data stays in its XML element of the model file.</summary>
    public class Element
    {
        internal Document mDocument;
        internal XElement mXml;

        /// <summary>The element id.</summary>
        public ElementId Id => new ElementId((int)mXml.Attribute("id"));

        /// <summary>The unique id, stable across saves.</summary>
        public string UniqueId => (string)mXml.Attribute("uniqueId");

        /// <summary>The element name.</summary>
        public string Name => (string)mXml.Attribute("name");

        /// <summary>The category, or null.</summary>
        public Category Category => mDocument.GetCategory((int?)mXml.Attribute("category"));

        /// <summary>The id of the element type, or -1.</summary>
        public ElementId GetTypeId() => new ElementId((int?)mXml.Attribute("type") ?? -1);

        /// <summary>The location point, or null.</summary>
        public Location Location => mXml.Attribute("point") == null ? null : new LocationPoint(XYZ.Parse(mXml.Attribute("point").Value)[0]);

        /// <summary>The parameters.</summary>
        public IList<Parameter> Parameters => mXml.Elements("Parameter").Select(x => new Parameter(x)).ToList();

        /// <summary>The parameters by name.</summary>
        public ParameterMap ParametersMap => new ParameterMap(Parameters);

        /// <summary>The parameter for a built-in parameter, or null.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            Parameters.FirstOrDefault(p => (string)p.mXml.Attribute("builtIn") == parameterId.ToString());

        /// <summary>The shared parameter with this GUID, or null.</summary>
        public Parameter get_Parameter(Guid guid) => Parameters.FirstOrDefault(p => (Guid?)p.mXml.Attribute("guid") == guid);

        /// <summary>The materials.</summary>
        public MaterialSet Materials
        {
            get
            {
                var set = new MaterialSet();
                set.mItems.AddRange(mXml.Elements("Material").Select(x => new Material { mDocument = mDocument, mXml = x }));
                return set;
            }
        }

        /// <summary>The geometry in model coordinates, or null when the element has none.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            var geometry = new GeometryElement(mXml, Transform.Identity);
            return geometry.Objects.Size > 0 ? geometry : null;
        }

        internal ElementSet GetElements(XElement xml, string name)
        {
            var set = new ElementSet();
            foreach (var id in ((string)xml?.Attribute(name) ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                set.Add(mDocument.get_Element(new ElementId(int.Parse(id))));
            return set;
        }
    }

    /// <summary>An element type.</summary>
    public class ElementType : Element
    {
        /// <summary>A blank preview image of that size.</summary>
        public Bitmap GetPreviewImage(Size size) => new Bitmap(size.Width, size.Height);
    }

    /// <summary>A family type.</summary>
    public class FamilySymbol : ElementType { }

    /// <summary>A host element (floor, roof, ceiling...).</summary>
    public class HostObject : Element { }

    /// <summary>A wall.</summary>
    public class Wall : HostObject
    {
        /// <summary>The curtain grid, or null for a wall without one.</summary>
        public CurtainGrid CurtainGrid => mXml.Element("CurtainGrid") == null ? null : new CurtainGrid(this);
    }

    /// <summary>A curtain grid: its mullions and panels.</summary>
    public class CurtainGrid
    {
        private readonly Wall mWall;

        internal CurtainGrid(Wall wall) { mWall = wall; }

        /// <summary>The mullions.</summary>
        public ElementSet Mullions => mWall.GetElements(mWall.mXml.Element("CurtainGrid"), "mullions");

        /// <summary>The panels.</summary>
        public ElementSet Panels => mWall.GetElements(mWall.mXml.Element("CurtainGrid"), "panels");
    }

    /// <summary>An instance.</summary>
    public class Instance : Element { }

    /// <summary>A family instance.</summary>
    public class FamilyInstance : Instance
    {
        /// <summary>The family type.</summary>
        public FamilySymbol Symbol => mDocument.get_Element(GetTypeId()) as FamilySymbol;

        /// <summary>The nested instances.</summary>
        public ElementSet SubComponents => GetElements(mXml, "subComponents");
    }

    /// <summary>A curtain grid mullion.</summary>
    public class Mullion : FamilyInstance { }

    /// <summary>A curtain grid panel.</summary>
    public class Panel : FamilyInstance { }

    /// <summary>An imported instance.</summary>
    public class ImportInstance : Instance { }

    /// <summary>A group.</summary>
    public class Group : Element
    {
        /// <summary>The members.</summary>
        public ElementSet Members => GetElements(mXml, "members");
    }

    /// <summary>A topography surface.</summary>
    public class TopographySurface : Element { }

    /// <summary>An extrusion.</summary>
    public class Extrusion : Element { }

    /// <summary>A sweep.</summary>
    public class Sweep : Element { }

    /// <summary>An MEP system.</summary>
    public class MEPSystem : Element { }

    /// <summary>The project information; its Name is the project name.</summary>
    public class ProjectInfo : Element { }

    /// <summary>A material.</summary>
    public class Material : Element
    {
        /// <summary>The colour.</summary>
        public Color Color
        {
            get
            {
                var rgb = ((string)mXml.Attribute("color")).Split(' ').Select(byte.Parse).ToArray();
                return new Color(rgb[0], rgb[1], rgb[2]);
            }
        }
    }

    /// <summary>A colour.</summary>
    public class Color
    {
        /// <summary>Makes a colour.</summary>
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }

        /// <summary>The red part.</summary>
        public byte Red { get; }

        /// <summary>The green part.</summary>
        public byte Green { get; }

        /// <summary>The blue part.</summary>
        public byte Blue { get; }
    }

    /// <summary>An element's location.</summary>
    public class Location { }

    /// <summary>A location given by a point.</summary>
    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }

        /// <summary>The point.</summary>
        public XYZ Point { get; }
    }

    /// <summary>A reference to a picked element.</summary>
    public class Reference
    {
        internal Reference(Element element) { Element = element; }

        /// <summary>The element.</summary>
        public Element Element { get; }
    }

    /// <summary>A plain set of objects.</summary>
    public class ObjectSet<T> : IEnumerable
    {
        internal readonly List<T> mItems = new List<T>();

        /// <summary>The number of items.</summary>
        public int Size => mItems.Count;

        /// <summary>An iterator over the items.</summary>
        public IEnumerator ForwardIterator() => mItems.GetEnumerator();

        /// <summary>An iterator over the items.</summary>
        public IEnumerator GetEnumerator() => mItems.GetEnumerator();
    }

    /// <summary>A set of elements.</summary>
    public class ElementSet : ObjectSet<Element>
    {
        /// <summary>Adds an element.</summary>
        public void Add(Element element) => mItems.Add(element);

        /// <summary>Removes all elements.</summary>
        public void Clear() => mItems.Clear();
    }

    /// <summary>A set of materials.</summary>
    public class MaterialSet : ObjectSet<Material> { }

    /// <summary>A set of categories.</summary>
    public class CategorySet : ObjectSet<Category>
    {
        /// <summary>Adds a category.</summary>
        public bool Insert(Category category)
        {
            mItems.Add(category);
            return true;
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A reinforcement bar.</summary>
    public class Rebar : Element { }
}
