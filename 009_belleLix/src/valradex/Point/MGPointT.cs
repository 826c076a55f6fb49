/*
 * A serializable three-component point, generic over numeric value types, with X, Y and Z held as
 * plain public fields. Every arithmetic or cross-type step goes through NumericExtensions, which
 * resolves operators at run time and converts results with Convert.ChangeType, so rounding and
 * overflow follow those rules. Points combine with MGVectorT by translation and by explicit cast,
 * and raw float or double buffers are read and written through the unsafe copy and copyTo methods.
 * The == operator and the Equals overloads compare components exactly, while IsAlmostZero and
 * IsEqual first convert to float or double and apply a tolerance.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using valradex.Math;

namespace valradex.Point
{
    /// <summary>
    /// A value type: assignment and argument passing copy all three fields, so a copy changed
    /// through copy() leaves the source untouched.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("X: {X}, Y: {Y}, Z: {Z}")]
    public struct MGPointT<T> : IEquatable<MGPointT<T>> where T : struct, IComparable, IComparable<T>, IConvertible,
        IEquatable<T>, IFormattable
    {
        // Exported elements
        public T X;
        public T Y;
        public T Z;

        /// <summary>
        /// Field-by-field copy of another point of the same T.
        /// </summary>
        public MGPointT(MGPointT<T> point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
        }

        public MGPointT(T x = default(T), T y = default(T), T z = default(T))
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        ///     This ctor just for X/Y/Z vector, look out!
        /// </summary>
        public MGPointT(MGVectorT<T> v = new MGVectorT<T>())
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
        }

        /// <summary>
        /// Reads only the first three elements and ignores any extras; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public MGPointT(T[] inArr)
        {
            X = inArr[0];
            Y = inArr[1];
            Z = inArr[2];
        }

        /// <summary>
        /// Each float is converted with ChangeType, so for T = int the array {1.5f, 2.5f, 3.7f}
        /// gives (2, 2, 4).
        /// </summary>
        public MGPointT(float[] inArr)
        {
            X = NumericExtensions.ConvertTo<T>(inArr[0]);
            Y = NumericExtensions.ConvertTo<T>(inArr[1]);
            Z = NumericExtensions.ConvertTo<T>(inArr[2]);
        }

        /// <summary>
        /// A struct constructor must assign every field before calling an instance method, so the
        /// fields are zeroed before copy() reads the three floats at pointArray.
        /// </summary>
        public unsafe MGPointT(float* pointArray)
        {
            X = Y = Z = default(T);
            copy(pointArray);
        }

        public T[] ToArray()
        {
            // Returns a new array on each call, so writing to it does not change the point.
            return new[] {X, Y, Z};
        }

        /// <summary>
        /// Builds a new point and leaves this one unchanged; each component is rounded separately,
        /// so (1.25, 2.35, 0.125) at one decimal gives (1.2, 2.4, 0.1) after binary representation
        /// is applied.
        /// </summary>
        public MGPointT<T> Round(int decimals) =>
                                       new MGPointT<T>(NumericExtensions.Round(X, decimals),
                                           NumericExtensions.Round(Y, decimals),
                                           NumericExtensions.Round(Z, decimals)
                                       );

        #region Equal

        public static bool operator ==(MGPointT<T> point, MGPointT<T> other)
        {
            // Exact component equality with no tolerance, so 0.1 + 0.2 does not equal 0.3 for
            // double.
            return point.Equals(other);
        }

        public static bool operator !=(MGPointT<T> point, MGPointT<T> other)
        {
            return !point.Equals(other);
        }

        /// <summary>
        /// The default float.Epsilon is the smallest positive subnormal, so without an explicit
        /// tolerance each component must be 0 or within that tiny margin; pass a real tolerance
        /// such as 1e-5f for computed values.
        /// </summary>
        public bool IsAlmostZero(float tolerance = float.Epsilon)
        {
            return !(System.Math.Abs(NumericExtensions.ConvertTo<float>(X)) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<float>(Y)) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<float>(Z)) > tolerance);
        }

        public bool IsAlmostZero(double tolerance = double.Epsilon)
        {
            return !(System.Math.Abs(NumericExtensions.ConvertTo<double>(X)) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<double>(Y)) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<double>(Z)) > tolerance);
        }

        /// <summary>
        /// This point is converted to float before comparing, so an MGPointT&lt;int&gt; (1, 2, 3)
        /// matches a float point (1.0f, 2.0f, 3.2f) at tolerance 0.25f.
        /// </summary>
        public bool IsEqual(MGPointT<float> other, float tolerance = float.Epsilon)
        {
            return !(System.Math.Abs(NumericExtensions.ConvertTo<float>(X) - other.X) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<float>(Y) - other.Y) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<float>(Z) - other.Z) > tolerance);
        }

        public bool IsEqual(MGPointT<double> other, double tolerance = double.Epsilon)
        {
            return !(System.Math.Abs(NumericExtensions.ConvertTo<double>(X) - other.X) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<double>(Y) - other.Y) > tolerance) &&
                   !(System.Math.Abs(NumericExtensions.ConvertTo<double>(Z) - other.Z) > tolerance);
        }

        /// <summary>
        /// Reads three consecutive floats; the caller must ensure the pointer addresses at least
        /// three.
        /// </summary>
        public unsafe void copy(float* vectorArray)
        {
            X = NumericExtensions.ConvertTo<T>(*vectorArray);
            Y = NumericExtensions.ConvertTo<T>(vectorArray[1]);
            Z = NumericExtensions.ConvertTo<T>(vectorArray[2]);
        }

        /// <summary>
        /// Converts across component types, so copying MGPointT&lt;double&gt; (1.6, -0.4, 2.5) into
        /// MGPointT&lt;int&gt; gives (2, 0, 2).
        /// </summary>
        public void copy<TOther>(MGPointT<TOther> otherToCopy) where TOther : struct, IComparable, IComparable<TOther>,
            IConvertible, IEquatable<TOther>, IFormattable
        {
            X = NumericExtensions.ConvertTo<T>(otherToCopy.X);
            Y = NumericExtensions.ConvertTo<T>(otherToCopy.Y);
            Z = NumericExtensions.ConvertTo<T>(otherToCopy.Z);
        }

        /// <summary>
        /// Writes exactly three consecutive floats, so the destination must have room for them.
        /// </summary>
        public unsafe void copyTo(float* destVector)
        {
            *destVector = NumericExtensions.ConvertTo<float>(X);
            destVector[1] = NumericExtensions.ConvertTo<float>(Y);
            destVector[2] = NumericExtensions.ConvertTo<float>(Z);
        }

        public unsafe void copyTo(double* destVector)
        {
            *destVector = NumericExtensions.ConvertTo<double>(X);
            destVector[1] = NumericExtensions.ConvertTo<double>(Y);
            destVector[2] = NumericExtensions.ConvertTo<double>(Z);
        }
        #endregion

        #region Math

        /// <summary>
        /// Translates the point by the vector component-wise, giving a point.
        /// </summary>
        public static MGPointT<T> operator +(MGPointT<T> point, MGVectorT<T> other)
        {
            return new MGPointT<T>(NumericExtensions.Add(point.X, other.X),
                NumericExtensions.Add(point.Y, other.Y),
                NumericExtensions.Add(point.Z, other.Z));
        }

        public static MGPointT<T> operator -(MGPointT<T> point, MGVectorT<T> other)
        {
            return new MGPointT<T>(NumericExtensions.Subtract(point.X, other.X),
                NumericExtensions.Subtract(point.Y, other.Y),
                NumericExtensions.Subtract(point.Z, other.Z));
        }

        /// <summary>
        /// Explicit because it changes the meaning from a position to a displacement, with the same
        /// numbers.
        /// </summary>
        public static explicit operator MGVectorT<T>(MGPointT<T> point)
        {
            return new MGVectorT<T>(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Subtracts in T and only then widens to double, so the result follows T's subtraction;
        /// from (0, 0, 0) to (1, 2, 2) gives sqrt(1 + 4 + 4) = 3.
        /// </summary>
        public static double Distance(MGPointT<T> point1, MGPointT<T> point2)
        {
            double dx = NumericExtensions.ConvertTo<double>(NumericExtensions.Subtract(point1.X, point2.X));
            double dy = NumericExtensions.ConvertTo<double>(NumericExtensions.Subtract(point1.Y, point2.Y));
            double dz = NumericExtensions.ConvertTo<double>(NumericExtensions.Subtract(point1.Z, point2.Z));
            return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        #endregion

        #region Object overrides

        public bool Equals(MGPointT<T> other)
        {
            return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
        }

        public bool Equals(MGVectorT<T> other)
        {
            return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
        }

        /// <summary>
        /// A boxed MGVectorT&lt;T&gt; with the same components also counts as equal here, in
        /// addition to a boxed point.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (obj is MGVectorT<T> && Equals((MGVectorT<T>) obj))
            {
                return true;
            }

            return obj is MGPointT<T> && Equals((MGPointT<T>) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 and XOR-ing mixes the component hashes so that (1, 2, 3) and (3,
            // 2, 1) usually differ; the hash uses the same components as Equals(MGPointT<T>),
            // keeping equal points on equal hashes.
            unchecked
            {
                int hashCode = X.GetHashCode();
                hashCode = (hashCode * 397) ^ Y.GetHashCode();
                hashCode = (hashCode * 397) ^ Z.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        public override string ToString()
        {
            // Uses the current culture, so in a culture with a comma decimal separator (1.5, 2, 3)
            // prints as "1,5, 2, 3".
            return X.ToString(CultureInfo.CurrentCulture) + ", " + Y.ToString(CultureInfo.CurrentCulture) + ", " +
                   Z.ToString(CultureInfo.CurrentCulture);
        }
    }
}
