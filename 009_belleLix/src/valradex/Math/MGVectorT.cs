using System;
using System.Diagnostics;
using valradex.Point;
using System.Globalization;
using NativeType = System.Double;

namespace valradex.Math
{
    using IndexType = Int32;

    /// <summary>
    /// MGVector structure with static methods
    /// </summary>
    [Serializable]
    [DebuggerDisplay("X: {X}, Y: {Y}, Z: {Z}")]
    public struct MGVectorT<T> : IEquatable<MGVectorT<T>> where T : struct, IConvertible, IComparable, IComparable<T>, IEquatable<T>, IFormattable
    {
        #region STATIC METHODS

        /// <summary>
        /// Return the x-axis vector
        /// </summary>
        public static MGVectorT<T> xAxis()
        {
            // Returns a copy of the cached unit vector (1,0,0), since the struct is copied by
            // value.
            return xAxisVector;
        }

        /// <summary>
        /// Return the y-axis vector
        /// </summary>
        public static MGVectorT<T> yAxis()
        {
            // Returns a copy of the cached unit vector (0,1,0).
            return yAxisVector;
        }

        /// <summary>
        /// Return the z-axis vector
        /// </summary>
        public static MGVectorT<T> zAxis()
        {
            // Returns a copy of the cached unit vector (0,0,1).
            return zAxisVector;
        }

        #endregion

        #region STATIC FIELDS

        /// <summary>
        /// Axis vectors are built once per closed generic type; 1 is converted into T, so for
        /// T=float the x axis is (1f,0f,0f).
        /// </summary>
        private static readonly MGVectorT<T> xAxisVector = new MGVectorT<T>(1.ConvertTo<T>(), default (T), default (T)); 
        private static readonly MGVectorT<T> yAxisVector = new MGVectorT<T>(default (T), 1.ConvertTo<T>(), default (T)); 
        private static readonly MGVectorT<T> zAxisVector = new MGVectorT<T>(default (T), default (T), 1.ConvertTo<T>());

        #endregion

        #region PUBLIC FIELDS

        /// <summary>
        /// x-axis coordinate
        /// </summary>
        public T X;

        /// <summary>
        /// y-axis coordinate
        /// </summary>
        public T Y;

        /// <summary>
        /// z-axis coordinate
        /// </summary>
        public T Z;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Copy constructor for an MGVector
        /// </summary>
        /// <param name="vector"></param>
        public MGVectorT(MGVectorT<T> vector)
        {
            // The copy is by value; the source vector is not affected by later changes.
            X = vector.X;
            Y = vector.Y;
            Z = vector.Z;
        }
        
        /// <summary>
        /// Every coordinate defaults to zero, so new MGVectorT&lt;T&gt;() is the zero vector.
        /// </summary>
        public MGVectorT(T x = default (T), T y = default (T), T z = default(T))
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Constructor for an MGVector from a T indexable container (like a simple array)
        /// </summary>
        /// <param name="inArr">The container whose values will initiate the MGVector</param>
        public MGVectorT(T[] inArr)
        {
            // The array needs at least three elements; extra elements are ignored and a shorter
            // array throws IndexOutOfRangeException.
            X = inArr[0];
            Y = inArr[1];
            Z = inArr[2];
        }

        /// <summary>
        /// Constructor from a native double array.
        /// </summary>
        public unsafe MGVectorT(double* vectorArray)
        {
            // A struct constructor must assign every field before it calls an instance method such
            // as copy.
            X = Y = Z = default (T);
            copy(vectorArray);
        }

        /// <summary>
        /// Constructor from a native float array.
        /// </summary>
        public unsafe MGVectorT(Single* vectorArray)
        {
            // Same rule as the double overload: fields are zeroed first so that copy may be
            // called.
            X = Y = Z = default(T);
            copy(vectorArray);
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Conversion to a Normal T array
        /// </summary>
        /// <returns>The MGVector as a T[3] managed array</returns>
        public T[] ToArray()
        {
            // Returns a new three-element array; writing to it does not change the vector.
            return new[] { X, Y, Z };
        }

        /// <summary>
        /// Rounds to the specified number of decimals
        /// </summary>
        /// <param name="decimals">The number of decimals</param>
        public MGVectorT<T> Round(int decimals)
        {
            // Returns a rounded copy and leaves this vector unchanged.
            return new MGVectorT<T>(X.Round(decimals), Y.Round(decimals), Z.Round(decimals));
        }

        /// <summary>
        /// Norm is an alias for Length.
        /// </summary>
        public T Norm()
        {
            return Length();
        }

        public T Length()
        {
            // The square root is taken in double and converted back to T. For integer T the result
            // is truncated, for example (1,1,0) gives 1.
            return System.Math.Sqrt(LengthSquared().ConvertTo<double>()).ConvertTo<T>();
        }

        public T LengthSquared()
        {
            // For (3,4,0) this gives 25, and Length gives 5.
            return X.Multiply(X).Add(Y.Multiply(Y)).Add(Z.Multiply(Z));
        }

        /// <summary>
        /// Scales the vector in place and returns the length it had before.
        /// </summary>
        public T Normalize()
        {
            T len = Length();

            // A zero-length vector cannot be scaled, so it takes the else branch.
            if (len.GreaterThan(0.ConvertTo<T>()))
            {
                X = X.Divide(len);
                Y = Y.Divide(len);
                Z = Z.Divide(len);
            }
            else
            {
                // X and Y are already zero here, so a zero vector becomes (0,0,1) and 0 is
                // returned.
                Z = 1.ConvertTo<T>();
            }

            return len;
        }

        /// <summary>
        /// The default tolerance makes this an almost exact test of unit length.
        /// </summary>
        public Boolean IsNormalized()
        {
            return (System.Math.Abs(1d - Length().ConvertTo<double>()) <= double.Epsilon);
        }

        /// <summary>
        /// Performs the cross product of this vector with another.  Returns a new vector without modifying the original data.
        /// </summary>
        public MGVectorT<T> cross(MGVectorT<T> other)
        {
            MGVectorT<T> crossProduct = new MGVectorT<T>();

            // The components follow the right-hand rule: xAxis crossed with yAxis gives (0,0,1).
            crossProduct.X = Y.Multiply(other.Z).Subtract(Z.Multiply(other.Y));
            crossProduct.Y = Z.Multiply(other.X).Subtract(X.Multiply(other.Z));
            crossProduct.Z = X.Multiply(other.Y).Subtract(Y.Multiply(other.X));

            return crossProduct;
        }

        public MGVectorT<T> crossAndNormalize(MGVectorT<T> other)
        {
            MGVectorT<T> crossProduct = cross(other);
            
            // For parallel inputs the raw product is zero, and Normalize turns it into (0,0,1).
            crossProduct.Normalize();

            return crossProduct;
        }


        public T dot(MGVectorT<T> other)
        {
            // For (1,2,3)·(4,5,6) the result is 4+10+18 = 32.
            return X.Multiply(other.X).Add(Y.Multiply(other.Y)).Add(Z.Multiply(other.Z));
        }

        /// <summary>
        /// Computes the angle in radians as 2·atan2(|a−b|, |a+b|). This stays accurate near 0 and
        /// π, where acos of the dot product loses precision.
        /// </summary>
        public T AngleBetween(MGVectorT<T> other)
        {
            // The formula gives the true angle when both vectors have the same length, which is
            // usually unit length.
            double sumNorm = (this + other).Norm().ConvertTo<double>();
            double diffNorm = (this - other).Norm().ConvertTo<double>();

            // Example: a=(1,0,0) and b=(0,1,0) give |a−b| = |a+b| = √2, so atan2 is π/4 and the
            // result is π/2.
            return 2.ConvertTo<T>().Multiply(System.Math.Atan2(diffNorm, sumNorm).ConvertTo<T>());
        }

        /// <summary>
        /// With the default double.Epsilon tolerance, only components that are exactly zero pass.
        /// </summary>
        public Boolean IsAlmostZero(double tolerance = Double.Epsilon)
        {
            // The test is per component and not on the length, so (t,t,t) passes even though its
            // length is t·√3.
            return System.Math.Abs(X.ConvertTo<double>()) <= tolerance && System.Math.Abs(Y.ConvertTo<double>()) <= tolerance && System.Math.Abs(Z.ConvertTo<double>()) <= tolerance;
        }

        /// <summary>
        /// Single overload; each component is converted to float before it is compared.
        /// </summary>
        public Boolean IsAlmostZero(Single tolerance = Single.Epsilon)
        {
            return System.Math.Abs(X.ConvertTo<Single>()) <= tolerance && System.Math.Abs(Y.ConvertTo<Single>()) <= tolerance && System.Math.Abs(Z.ConvertTo<Single>()) <= tolerance;
        }

        /// <summary>
        /// Compares component by component against a double vector, using an absolute tolerance.
        /// </summary>
        public Boolean IsEqual(MGVectorT<NativeType> other, NativeType tolerance = Double.Epsilon)
        {
            return System.Math.Abs(X.ConvertTo<NativeType>() - other.X) <= tolerance
            && System.Math.Abs(Y.ConvertTo<NativeType>() - other.Y) <= tolerance
            && System.Math.Abs(Z.ConvertTo<NativeType>() - other.Z) <= tolerance;
        }

        /// <summary>
        /// Compares against a float vector. The differences are computed in double.
        /// </summary>
        public Boolean IsEqual(MGVectorT<Single> other, Single tolerance = Single.Epsilon)
        {
            return System.Math.Abs(X.ConvertTo<NativeType>() - other.X) <= tolerance
            && System.Math.Abs(Y.ConvertTo<NativeType>() - other.Y) <= tolerance
            && System.Math.Abs(Z.ConvertTo<NativeType>() - other.Z) <= tolerance;
        }
        #endregion

        #region CONVERSION METHODS

        /// <summary>
        /// Copy an array of single floats to this object
        /// </summary>
        /// <param name="vectorArray">The source array</param>
        public unsafe void copy(Single* vectorArray)
        {
            // The source must point to at least three readable floats.
            X = (*vectorArray).ConvertTo<T>();
            Y = vectorArray[1].ConvertTo<T>();
            Z = vectorArray[2].ConvertTo<T>();
        }

        /// <summary>
        /// Copy an array of double floats to this object
        /// </summary>
        /// <param name="vectorArray">The source array</param>
        public unsafe void copy(double* vectorArray)
        {
            // The source must point to at least three readable doubles.
            X = (*vectorArray).ConvertTo<T>();
            Y = vectorArray[1].ConvertTo<T>();
            Z = vectorArray[2].ConvertTo<T>();
        }

        /// <summary>
        /// Copy another instance of MGVector
        /// </summary>
        /// <param name="otherToCopy">The source MGVector to be copied</param>
        public void copy<TOther> (MGVectorT<TOther> otherToCopy) where TOther : struct, IConvertible, IComparable, IComparable<TOther>, IEquatable<TOther>, IFormattable
        {
            // Converts each coordinate through ConvertTo, so narrowing to an integer T may round
            // or overflow.
            X = otherToCopy.X.ConvertTo<T>();
            Y = otherToCopy.Y.ConvertTo<T>();
            Z = otherToCopy.Z.ConvertTo<T>();
        }

        /// <summary>
        ///  Copy the values into another float array.
        /// </summary>
        /// <param name="destVector">Destination Array</param>
        public unsafe void copyTo(Single* destVector)
        {
            *destVector = X.ConvertTo<Single>();
            // The destination must have room for three floats.
            destVector[1] = Y.ConvertTo<Single>();
            destVector[2] = Z.ConvertTo<Single>();
        }

        /// <summary>
        ///  Copy the values into another double array.
        /// </summary>
        /// <param name="destVector">Destination Array</param>
        public unsafe void copyTo(double* destVector)
        {
            *destVector = X.ConvertTo<double>();
            // The destination must have room for three doubles.
            destVector[1] = Y.ConvertTo<double>();
            destVector[2] = Z.ConvertTo<double>();
        }
        #endregion

        #region OPERATORS

        /// <summary>
        /// Returns true iff both objects refer to the same value.
        /// </summary>
        public static bool operator ==(MGVectorT<T> vector, MGVectorT<T> other)
        {
            // Equality is exact for each component. Use IsEqual when a tolerance is needed.
            return vector.Equals(other);
        }

        /// <summary>
        /// Returns true iff both objects do not refer to the same value.
        /// </summary>
        public static bool operator !=(MGVectorT<T> vector, MGVectorT<T> other)
        {
            return !vector.Equals(other);
        }

        /// <summary>
        /// Performs the negation of this vector, unary minus.  The vector data is not modified.
        /// </summary>
        public static MGVectorT<T> operator -(MGVectorT<T> vector)
        {
            // Returns a new vector and leaves the operand unchanged.
            return new MGVectorT<T>(vector.X.Negate(), vector.Y.Negate(), vector.Z.Negate());
        }

        /// <summary>
        /// Performs the sum of this vector plus another.  Returns a copy of the sum without
        /// modifying the original data.
        /// </summary>
        public static MGVectorT<T> operator + (MGVectorT<T> vector, MGVectorT<T> other)
        {
            return new MGVectorT<T>(vector.X.Add(other.X), vector.Y.Add(other.Y), vector.Z.Add(other.Z));
        }

        /// <summary>
        /// Adds this MGVector to an MGPoint, returning a new MGPoint
        /// </summary>
        /// <param name="vector">The MGVector</param>
        /// <param name="other">The MGPoint</param>
        /// <returns>The resulting MGPoint</returns>
        public static MGPointT<T> operator + (MGVectorT<T> vector, MGPointT<T> other)
        {
            // A vector added to a point gives a displaced point, not a vector.
            return new MGPointT<T>(vector.X.Add(other.X), vector.Y.Add(other.Y), vector.Z.Add(other.Z));
        }

        /// <summary>
        /// Performs the subtraction of this vector minus another.  Returns a copy of the difference without
        /// modifying the original data.
        /// </summary>
        public static MGVectorT<T> operator - (MGVectorT<T> vector, MGVectorT<T> other)
        {
            return new MGVectorT<T>(vector.X.Subtract(other.X), vector.Y.Subtract(other.Y), vector.Z.Subtract(other.Z));
        }

        /// <summary>
        /// Performs the scalar multiplication between this vector and a numeric value.  Returns a copy of the result without
        /// modifying the original vector data.
        /// </summary>
        public static MGVectorT<T> operator * (MGVectorT<T> vector, T numericVal)
        {
            // Only vector*scalar is defined; scalar*vector does not compile.
            return new MGVectorT<T>(vector.X.Multiply(numericVal), vector.Y.Multiply(numericVal), vector.Z.Multiply(numericVal));
        }

        /// <summary>
        /// Performs the dot product of this MGVector with another.
        /// </summary>
        public static T operator *(MGVectorT<T> vector, MGVectorT<T> other)
        {
            // The * operator between two vectors is the dot product and returns a scalar, not a
            // vector.
            return vector.dot(other);
        }

        /// <summary>
        /// Performs the division of this vector by a numeric value.  Returns a copy of the result without
        /// modifying the original vector data.
        /// </summary>
        public static MGVectorT<T> operator / (MGVectorT<T> vector, T numericVal)
        {
            // Division by a zero T follows T's own rules: infinity or NaN for floating types,
            // DivideByZeroException for integer types.
            return new MGVectorT<T>(vector.X.Divide(numericVal), vector.Y.Divide(numericVal), vector.Z.Divide(numericVal));
        }

        /// <summary>
        /// Conversion from MGVector to MGPoint
        /// </summary>
        /// <param name="vector">The MGVector</param>
        /// <returns>The coordinates converted to an MGPoint</returns>
        public static explicit operator MGPointT<T>(MGVectorT<T> vector)
        {
            // The conversion is explicit because a position and a direction have different
            // meanings.
            return new MGPointT<T>(vector.X, vector.Y, vector.Z);
        }

        #endregion


        #region EQUATION

        public Boolean Equals(MGPointT<T> other)
        {
            // A vector compares equal to a point that has the same coordinates.
            return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
        }

        public Boolean Equals(MGVectorT<T> other)
        {
            return X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
        }

        public override Boolean Equals(object obj)
        {
            // A boxed struct is never null, so null always gives false.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            // A boxed MGPointT with equal coordinates also counts as equal.
            if (obj is MGPointT<T> && Equals((MGPointT<T>) obj))
            {
                return true;
            }

            return obj is MGVectorT<T> && Equals((MGVectorT<T>) obj);
        }


        /// <summary>
        /// The hash combines the three coordinate hashes, so coordinates that are Equals give equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap instead of throwing on overflow.
            unchecked
            {
                var result = X.GetHashCode();
                result = (result*397) ^ Y.GetHashCode();
                result = (result*397) ^ Z.GetHashCode();
                return result;
            }
        }


        /// <summary>
        /// Converts x then y then z to a string
        /// </summary>
        public override String ToString()
        {
            // Uses the current culture, so the decimal separator depends on the machine. For
            // example "1,5, 2, 3" is ambiguous in a comma-decimal culture.
            return X.ToString(CultureInfo.CurrentCulture) + ", " + Y.ToString(CultureInfo.CurrentCulture) + ", " + Z.ToString(CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
