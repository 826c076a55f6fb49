// Part of the PrizMetrik stand-in: the small vector type its geometry computes with.
namespace PrizMetrik.Geometry
{
    internal readonly record struct Vec(double X, double Y, double Z)
    {
        public static Vec operator +(Vec a, Vec b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vec operator -(Vec a, Vec b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vec operator *(Vec a, double s) => new(a.X * s, a.Y * s, a.Z * s);
        public double Dot(Vec b) => X * b.X + Y * b.Y + Z * b.Z;
        public Vec Cross(Vec b) => new(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);
        public double Length => Math.Sqrt(Dot(this));
        public Vec Unit() => Length > 0 ? this * (1 / Length) : new Vec(0, 0, 1);
        /// <summary>Rodrigues rotation about a unit axis.</summary>
        public Vec Rotate(Vec axis, double angle) =>
            this * Math.Cos(angle) + axis.Cross(this) * Math.Sin(angle) + axis * (axis.Dot(this) * (1 - Math.Cos(angle)));
        /// <summary>A unit vector square to this one.</summary>
        public Vec AnyPerpendicular() => (Math.Abs(X) < 0.9 ? new Vec(1, 0, 0) : new Vec(0, 1, 0)).Cross(this).Cross(this).Unit() * -1;
    }
}
