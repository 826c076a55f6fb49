using System;

namespace GeoComClient
{
    /// <summary>
    /// Helper class for the IEither interface providing static factory methods which create types implementing the IEither interface.
    /// </summary>
    public static class Either
    {
        /// <summary>
        /// Create a left value.
        /// </summary>
        /// <typeparam name="TL">The type of the left value of the resulting Either type.</typeparam>
        /// <typeparam name="TR">The type of the right value of the resulting Either type.</typeparam>
        /// <param name="value">The left value.</param>
        /// <returns>A left of the IEither interface.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static IEither<TL, TR> Left<TL, TR>(TL value)
        {
            return new LeftEither<TL, TR>(value);
        }

        /// <summary>
        /// Create a right value.
        /// </summary>
        /// <typeparam name="TL">The type of the left value of the resulting Either type.</typeparam>
        /// <typeparam name="TR">The type of the right value of the resulting Either type.</typeparam>
        /// <param name="value">The right value.</param>
        /// <returns>A right of the IEither interface.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static IEither<TL, TR> Right<TL, TR>(TR value)
        {
            return new RightEither<TL, TR>(value);
        }

        /// <summary>
        /// TR cannot be inferred from the argument, so both type arguments must be given
        /// explicitly. When TL and TR are the same type, these two overloads have identical
        /// signatures and the call does not compile; use Left or Right instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static IEither<TL, TR> Create<TL, TR>(TL value) { return new LeftEither<TL, TR>(value); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static IEither<TL, TR> Create<TL, TR>(TR value) { return new RightEither<TL, TR>(value); }

        #region Implementation

        /// <summary>
        /// Holds a left value; Case always takes the left branch.
        /// </summary>
        private sealed class LeftEither<TL, TR> : IEither<TL, TR>
        {
            public LeftEither(TL value)
            {
                _value = value;
            }

            public U Case<U>(Func<TL, U> ofLeft, Func<TR, U> ofRight)
            {
                // Only the left handler is checked and invoked, so ofRight may be null here.
                if (ofLeft == null)
                    throw new ArgumentNullException(nameof(ofLeft));

                return ofLeft(_value);
            }

            public void Case(Action<TL> ofLeft, Action<TR> ofRight)
            {
                if (ofLeft == null)
                    throw new ArgumentNullException(nameof(ofLeft));

                ofLeft(_value);
            }

            private readonly TL _value;
        }

        /// <summary>
        /// Holds a right value; Case always takes the right branch.
        /// </summary>
        private sealed class RightEither<TL, TR> : IEither<TL, TR>
        {
            public RightEither(TR value)
            {
                _value = value;
            }

            public U Case<U>(Func<TL, U> ofLeft, Func<TR, U> ofRight)
            {
                // Only the right handler is checked and invoked, so ofLeft may be null here.
                if (ofRight == null)
                    throw new ArgumentNullException(nameof(ofRight));

                return ofRight(_value);
            }

            public void Case(Action<TL> ofLeft, Action<TR> ofRight)
            {
                if (ofRight == null)
                    throw new ArgumentNullException(nameof(ofRight));

                ofRight(_value);
            }

            private readonly TR _value;
        }

        #endregion
    }
}
