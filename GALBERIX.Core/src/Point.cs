/*
 * A mutable value type of two floats whose equality compares X and Y exactly. Equals, == and the
 * hash code therefore agree, and positions that differ only by float rounding count as different
 * points.
 */
using System;

namespace GALBERIX.Core
{
    /// <summary>
    /// A position on the line-up field.
    /// </summary>
    public struct Point : IEquatable<Point>
    {
        public static readonly Point Zero = new Point(0, 0);

        public float X { get; set; }

        public float Y { get; set; }

        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public bool Equals(Point other) => X == other.X && Y == other.Y;

        public override bool Equals(object obj) => obj is Point other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(X, Y);

        public static bool operator ==(Point left, Point right) => left.Equals(right);

        public static bool operator !=(Point left, Point right) => !left.Equals(right);
    }
}
