using System.Globalization;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// A length in millimetres.
    /// </summary>
    public struct Length
    {
        private Length(double millimeters) { Millimeters = millimeters; }

        public double Millimeters { get; }

        /// <summary>A length of the given number of millimetres.</summary>
        public static explicit operator Length(double millimeters) { return new Length(millimeters); }

        public override string ToString() { return Millimeters.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// An area in square millimetres.
    /// </summary>
    public struct Area
    {
        private Area(double squareMillimeters) { SquareMillimeters = squareMillimeters; }

        public double SquareMillimeters { get; }

        /// <summary>An area of the given number of square millimetres.</summary>
        public static explicit operator Area(double squareMillimeters) { return new Area(squareMillimeters); }

        public override string ToString() { return SquareMillimeters.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// A volume in cubic millimetres.
    /// </summary>
    public struct Volume
    {
        private Volume(double cubicMillimeters) { CubicMillimeters = cubicMillimeters; }

        public double CubicMillimeters { get; }

        /// <summary>A volume of the given number of cubic millimetres.</summary>
        public static explicit operator Volume(double cubicMillimeters) { return new Volume(cubicMillimeters); }

        public override string ToString() { return CubicMillimeters.ToString(CultureInfo.InvariantCulture); }
    }
}
