// Stand-in for the CAD host's geometry and colour types (Teigha.Geometry, Teigha.Colors).
using System;

namespace Teigha.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public override string ToString() { return string.Format("({0},{1})", X, Y); }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d operator +(Point3d p, Vector3d v) { return new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z); }
        public static Point3d operator -(Point3d p, Vector3d v) { return new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z); }
        public static Vector3d operator -(Point3d p, Point3d q) { return new Vector3d(p.X - q.X, p.Y - q.Y, p.Z - q.Z); }
        public override string ToString() { return string.Format("({0},{1},{2})", X, Y, Z); }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d operator *(Vector3d v, double f) { return new Vector3d(v.X * f, v.Y * f, v.Z * f); }

        /// <summary>Returns this vector turned by angle (radians) about axis, counter-clockwise.</summary>
        public Vector3d RotateBy(double angle, Vector3d axis)
        {
            double len = Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y + axis.Z * axis.Z);
            double kx = axis.X / len, ky = axis.Y / len, kz = axis.Z / len;
            double c = Math.Cos(angle), s = Math.Sin(angle), dot = kx * X + ky * Y + kz * Z;
            return new Vector3d(
                X * c + (ky * Z - kz * Y) * s + kx * dot * (1 - c),
                Y * c + (kz * X - kx * Z) * s + ky * dot * (1 - c),
                Z * c + (kx * Y - ky * X) * s + kz * dot * (1 - c));
        }
    }

    /// <summary>The stand-in's coordinate systems are all the world system.</summary>
    public struct Matrix3d
    {
        /// <summary>
        /// Identity here is a struct with no entries, so every Matrix3d equals it; the real
        /// Matrix3d.Identity is the 4×4 identity transform.
        /// </summary>
        public static Matrix3d Identity { get { return new Matrix3d(); } }
    }
}

namespace Teigha.Colors
{
    public class Color
    {
        public System.Drawing.Color ColorValue { get; private set; }
        public static Color FromColor(System.Drawing.Color value) { return new Color { ColorValue = value }; }
    }
}
