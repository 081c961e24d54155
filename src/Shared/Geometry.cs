namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A point or direction in three dimensions.
    /// </summary>
    public struct Vector3
    {
        /// <summary>The vector (1, 1, 1).</summary>
        public static readonly Vector3 One = new Vector3(1, 1, 1);

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        /// <summary>Scales each component by the number.</summary>
        public static Vector3 operator *(double scale, Vector3 vector)
        {
            return new Vector3(scale * vector.X, scale * vector.Y, scale * vector.Z);
        }
    }

    /// <summary>
    /// A column of a 4 x 4 matrix.
    /// </summary>
    public struct Vector4
    {
        public Vector4(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double W { get; }
    }

    /// <summary>
    /// A 4 x 4 transform held as four columns: the first three are the axes, the fourth the translation.
    /// </summary>
    public struct Matrix4
    {
        /// <summary>The transform that changes nothing.</summary>
        public static readonly Matrix4 Identity = new Matrix4
        {
            Column1 = new Vector4(1, 0, 0, 0),
            Column2 = new Vector4(0, 1, 0, 0),
            Column3 = new Vector4(0, 0, 1, 0),
            Column4 = new Vector4(0, 0, 0, 1)
        };

        public Vector4 Column1 { get; set; }
        public Vector4 Column2 { get; set; }
        public Vector4 Column3 { get; set; }
        public Vector4 Column4 { get; set; }

        /// <summary>The translation part, the first three values of the fourth column.</summary>
        public Vector3 Translation
        {
            get { return new Vector3(Column4.X, Column4.Y, Column4.Z); }
            set { Column4 = new Vector4(value.X, value.Y, value.Z, Column4.W); }
        }
    }
}
