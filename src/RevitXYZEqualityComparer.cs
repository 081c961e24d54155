using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn {
    public class RevitXYZEqualityComparer : IEqualityComparer<XYZ> {
        /// <summary>
        /// Two points count as equal when they differ by no more than 1e-12.
        /// </summary>
        public bool Equals(XYZ x, XYZ y) {
            return x.IsAlmostEqualTo(y, 0.000000000001);
        }

        /// <summary>
        /// Builds the hash from the text of the three coordinates, rounded to 1e-9, far coarser than the 1e-12
        /// that Equals allows, so that points that count as equal share it but where they lie either side of a rounding step.
        /// </summary>
        public int GetHashCode(XYZ obj) {
            return string.Format("({0},{1},{2})", Math.Round(obj.X, 9), Math.Round(obj.Y, 9), Math.Round(obj.Z, 9)).GetHashCode();
        }
    }

  
}
