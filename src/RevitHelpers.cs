/*
 * Converts a Revit XYZ point to the shared Vector3 type as an extension method.
 */
using TALLENEX.Shared.Geometry;
using Autodesk.Revit.DB;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn {
    internal static class RevitHelpers {
        public static Vector3 ToVector3(this XYZ point) {
            return new Vector3(point.X, point.Y, point.Z);
        }
    }
}
