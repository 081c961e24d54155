// Stands in for the Revit API (RevitAPI.dll): geometry, read from an element's <Solid>, <Mesh> and <Instance> children.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector.</summary>
    public class XYZ
    {
        /// <summary>Makes a point.</summary>
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        /// <summary>The X coordinate.</summary>
        public double X { get; }

        /// <summary>The Y coordinate.</summary>
        public double Y { get; }

        /// <summary>The Z coordinate.</summary>
        public double Z { get; }

        /// <summary>True when every coordinate differs by no more than the tolerance.</summary>
        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        /// <summary>Reads points written as "x y z, x y z, ...".</summary>
        internal static List<XYZ> Parse(string text) => text.Split(',').Select(point =>
        {
            var c = point.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(c[0], c[1], c[2]);
        }).ToList();
    }

    /// <summary>A transform: origin and basis vectors.</summary>
    public class Transform
    {
        internal static readonly Transform Identity =
            new Transform(new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(0, 0, 1));

        internal Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        /// <summary>The origin.</summary>
        public XYZ Origin { get; }

        /// <summary>The X basis vector.</summary>
        public XYZ BasisX { get; }

        /// <summary>The Y basis vector.</summary>
        public XYZ BasisY { get; }

        /// <summary>The Z basis vector.</summary>
        public XYZ BasisZ { get; }

        /// <summary>True for the identity transform.</summary>
        public bool IsIdentity => Origin.IsAlmostEqualTo(Identity.Origin, 1e-9) && BasisX.IsAlmostEqualTo(Identity.BasisX, 1e-9) &&
            BasisY.IsAlmostEqualTo(Identity.BasisY, 1e-9) && BasisZ.IsAlmostEqualTo(Identity.BasisZ, 1e-9);

        private XYZ OfVector(XYZ v) => new XYZ(
            BasisX.X * v.X + BasisY.X * v.Y + BasisZ.X * v.Z,
            BasisX.Y * v.X + BasisY.Y * v.Y + BasisZ.Y * v.Z,
            BasisX.Z * v.X + BasisY.Z * v.Y + BasisZ.Z * v.Z);

        internal XYZ OfPoint(XYZ p)
        {
            var v = OfVector(p);
            return new XYZ(Origin.X + v.X, Origin.Y + v.Y, Origin.Z + v.Z);
        }

        internal Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
    }

    /// <summary>Options for getting geometry.</summary>
    public class Options
    {
        /// <summary>Whether references are computed.</summary>
        public bool ComputeReferences { get; set; }

        /// <summary>The detail level.</summary>
        public DetailLevels DetailLevel { get; set; }
    }

    /// <summary>Detail levels.</summary>
    public enum DetailLevels { Coarse, Medium, Fine }

    /// <summary>A geometry object.</summary>
    public class GeometryObject { }

    /// <summary>
    /// Geometry read from XML children: &lt;Solid&gt; of &lt;Face&gt;s (each a point list of a planar polygon),
    /// &lt;Mesh&gt; (a point list, each three points a triangle) and &lt;Instance transform="origin, basisX, basisY, basisZ"&gt;
    /// holding geometry of its own. All points are mapped by the given transform.
    /// </summary>
    public class GeometryElement : GeometryObject
    {
        internal GeometryElement(XElement xml, Transform transform)
        {
            foreach (var x in xml.Elements())
            {
                if (x.Name == "Solid")
                {
                    var solid = new Solid();
                    solid.Faces.mItems.AddRange(x.Elements("Face").Select(f => new Face(XYZ.Parse(f.Value).Select(transform.OfPoint).ToList())));
                    Objects.mItems.Add(solid);
                }
                else if (x.Name == "Mesh")
                {
                    var points = XYZ.Parse(x.Value).Select(transform.OfPoint).ToList();
                    Objects.mItems.Add(new Mesh(points, Enumerable.Range(0, points.Count).ToList()));
                }
                else if (x.Name == "Instance")
                {
                    var t = XYZ.Parse((string)x.Attribute("transform"));
                    Objects.mItems.Add(new GeometryInstance(x, transform.Multiply(new Transform(t[0], t[1], t[2], t[3]))));
                }
            }
        }

        /// <summary>The geometry objects.</summary>
        public GeometryObjectArray Objects { get; } = new GeometryObjectArray();
    }

    /// <summary>An array of geometry objects.</summary>
    public class GeometryObjectArray : ObjectSet<GeometryObject>
    {
        /// <summary>The object at that index.</summary>
        public GeometryObject this[int index] => mItems[index];
    }

    /// <summary>A solid bounded by faces.</summary>
    public class Solid : GeometryObject
    {
        /// <summary>The faces.</summary>
        public FaceArray Faces { get; } = new FaceArray();
    }

    /// <summary>An array of faces.</summary>
    public class FaceArray : ObjectSet<Face>
    {
        /// <summary>The face at that index.</summary>
        public Face get_Item(int index) => mItems[index];
    }

    /// <summary>A planar face given by its boundary points.</summary>
    public class Face : GeometryObject
    {
        private readonly List<XYZ> mPoints;

        internal Face(List<XYZ> points) { mPoints = points; }

        /// <summary>The face as a mesh: a fan of triangles over its points.</summary>
        public Mesh Triangulate() =>
            new Mesh(mPoints, Enumerable.Range(1, Math.Max(0, mPoints.Count - 2)).SelectMany(i => new[] { 0, i, i + 1 }).ToList());
    }

    /// <summary>A triangle mesh.</summary>
    public class Mesh : GeometryObject
    {
        private readonly List<int> mIndices;

        internal Mesh(List<XYZ> vertices, List<int> indices)
        {
            Vertices = vertices;
            mIndices = indices;
        }

        /// <summary>The vertices.</summary>
        public IList<XYZ> Vertices { get; }

        /// <summary>The number of triangles.</summary>
        public int NumTriangles => mIndices.Count / 3;

        /// <summary>The triangle at that index.</summary>
        public MeshTriangle get_Triangle(int index) => new MeshTriangle(mIndices.GetRange(3 * index, 3).ToArray());
    }

    /// <summary>A mesh triangle.</summary>
    public class MeshTriangle
    {
        private readonly int[] mIndices;

        internal MeshTriangle(int[] indices) { mIndices = indices; }

        /// <summary>The vertex index of a corner (0, 1 or 2).</summary>
        public uint get_Index(int index) => (uint)mIndices[index];
    }

    /// <summary>An instance of symbol geometry placed by a transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly XElement mXml;

        internal GeometryInstance(XElement xml, Transform transform)
        {
            mXml = xml;
            Transform = transform;
        }

        /// <summary>The transform placing the symbol geometry.</summary>
        public Transform Transform { get; }

        /// <summary>The geometry in the symbol's own coordinates.</summary>
        public GeometryElement SymbolGeometry => new GeometryElement(mXml, Transform.Identity);

        /// <summary>The geometry placed by the transform.</summary>
        public GeometryElement GetInstanceGeometry() => new GeometryElement(mXml, Transform);
    }
}
