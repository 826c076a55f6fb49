using System;
namespace GeoComClient {
    /// <summary>
    /// IEither<TL,TR>
    /// Represents either Left (TL) or Right (TR)
    /// Provides a mechanism to decide when an action has to be taken when an execution ended and an "out-parameter" was assigned with values.
    /// These are TL and TR. To encapsulate the decision "Left (TL)" (e.g. Exception) or "right (TR)" (e.g. return value) was used.
    /// </summary>
    /// <typeparam name="TL"></typeparam>
    /// <typeparam name="TR"></typeparam>
    public interface IEither<TL, TR> {
        /// <summary>
        /// Invokes a func when is left and a func when is right.
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="ofLeft"></param>
        /// <param name="ofRight"></param>
        /// <returns></returns>
        U Case<U>(Func<TL, U> ofLeft, Func<TR, U> ofRight);
        /// <summary>
        /// Invokes an action when is left and an action when is right.
        /// </summary>
        /// <param name="ofLeft"></param>
        /// <param name="ofRight"></param>
        /// <returns></returns>
        void Case(Action<TL> ofLeft, Action<TR> ofRight);
    }
}
