using System.Collections.Generic;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A solid bounded by flat facets, each facet a list of indices into the points.
    /// </summary>
    public class FacetedSolid
    {
        public FacetedSolid() : this(new List<Vector3>(), new List<List<int>>()) { }

        public FacetedSolid(IList<Vector3> points, IList<List<int>> facets)
        {
            Points = points;
            Facets = facets;
        }

        public IList<Vector3> Points { get; }
        public IList<List<int>> Facets { get; }
    }

    /// <summary>
    /// A corner point of a solid.
    /// </summary>
    public class Vertex
    {
        public Vertex(Vector3 position) { Position = position; }

        public Vector3 Position { get; }
    }
}
