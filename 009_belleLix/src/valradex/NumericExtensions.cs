/*
 * Extension helpers of two kinds: bit slicing of 16- and 32-bit unsigned integers, and generic
 * arithmetic over numeric value types. Each arithmetic helper passes its operands to a private
 * dynamic method, lets the runtime binder pick the built-in operator, then converts the result
 * back to T with Convert.ChangeType. When the operator widens, as byte or short do to int, a
 * result outside T's range throws OverflowException instead of wrapping. GreaterThan returns the
 * dynamic comparison directly, and ConvertTo is the same ChangeType step exposed on its own.
 */
using System;

namespace valradex
{
    internal static class NumericExtensions
    {
        /// <summary>
        /// Keeps the low 16 bits, so 0x12345678 gives 0x5678.
        /// </summary>
        public static UInt16 LoWord(this UInt32 nValue)
        {
            return (UInt16) (nValue & 0xffff);
        }

        /// <summary>
        /// Shifts the upper half down, so 0x12345678 gives 0x1234.
        /// </summary>
        public static UInt16 HiWord(this UInt32 nValue)
        {
            return (UInt16) (nValue >> 16);
        }

        /// <summary>
        /// Masks off everything but the lowest 8 bits, so 0x1234 gives 0x34.
        /// </summary>
        public static byte LoByte(this UInt32 nValue)
        {
            return (byte) (nValue & 0xff);
        }

        public static byte HiByte(this UInt32 nValue)
        {
            return (byte) (nValue >> 8);
        }

        public static byte LoByte(this UInt16 nValue)
        {
            return (byte) (nValue & 0xff);
        }

        /// <summary>
        /// Shifts the upper byte of a 16-bit value down, so 0x1234 gives 0x12.
        /// </summary>
        public static byte HiByte(this UInt16 nValue)
        {
            return (byte) (nValue >> 8);
        }

        /// <summary>
        /// Goes through IConvertible, so float to an integer type rounds to the nearest value with
        /// ties to even rather than truncating (2.7f gives 3, 2.5f gives 2), and a value outside
        /// T's range throws OverflowException.
        /// </summary>
        public static T ConvertTo<T>(this IConvertible sourceValue) where T : struct, IComparable, IComparable<T>,
            IConvertible, IEquatable<T>, IFormattable
        {
            return (T) Convert.ChangeType(sourceValue, typeof(T));
        }

        public static T Negate<T>(this T first) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            // A result that T cannot hold, such as byte 5 becoming int -5, makes ChangeType throw
            // OverflowException.
            return (T) Convert.ChangeType((object) NegateDynamic(first), typeof(T));
        }

        /// <summary>
        /// The dynamic binder resolves the operator at run time, which lets generic T use built-in
        /// numeric operators; for byte or short the result is int, which Negate converts back to T.
        /// </summary>
        private static dynamic NegateDynamic(dynamic first)
        {
            return -first;
        }

        public static T Add<T>(this T first, T second) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            // For byte, 200 plus 100 is computed as int 300, and converting that back to byte
            // throws OverflowException.
            return (T) Convert.ChangeType((object) AddDynamic(first, second), typeof(T));
        }

        private static dynamic AddDynamic(dynamic first, dynamic second)
        {
            return first + second;
        }

        public static T Subtract<T>(this T first, T second) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            return (T) Convert.ChangeType((object) SubtractDynamic(first, second), typeof(T));
        }

        private static dynamic SubtractDynamic(dynamic first, dynamic second)
        {
            return first - second;
        }

        public static T Multiply<T>(this T first, T second) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            return (T) Convert.ChangeType((object) MultiplyDynamic(first, second), typeof(T));
        }

        private static dynamic MultiplyDynamic(dynamic first, dynamic second)
        {
            return first * second;
        }

        public static T Divide<T>(this T first, T second) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            // Integer T divides with truncation, so 7 / 2 gives 3; an integer zero divisor throws
            // DivideByZeroException, while float or double yield infinity or NaN.
            return (T) Convert.ChangeType((object) DivideDynamic(first, second), typeof(T));
        }

        private static dynamic DivideDynamic(dynamic first, dynamic second)
        {
            return first / second;
        }

        public static bool GreaterThan<T>(this T first, T second) where T : struct, IComparable, IComparable<T>,
            IConvertible, IEquatable<T>, IFormattable
        {
            // The bool from the dynamic comparison needs no conversion back to T.
            return GreaterThanDynamic(first, second);
        }

        private static bool GreaterThanDynamic(dynamic first, dynamic second)
        {
            return first > second;
        }

        public static T Round<T>(this T value, int decimals) where T : struct, IComparable, IComparable<T>, IConvertible,
            IEquatable<T>, IFormattable
        {
            // Math.Round's default midpoint rule rounds ties to even, so 0.125 to two decimals
            // gives 0.12; the runtime binder picks the overload from the run-time type of value.
            return (T) Convert.ChangeType((object) RoundDynamic(value, decimals), typeof(T));
        }

        private static dynamic RoundDynamic(dynamic value, int decimals)
        {
            return System.Math.Round(value, decimals);
        }
    }
}
