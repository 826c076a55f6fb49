/*
 * Defines the numeric result codes and ReturnCode<T>, which pairs a value with a Result that
 * IsValid and IfValid test against Ok.
 */
using System;

namespace GeoComClient
{
    public static class ReturnType
    {
        public const int Ok = 0;

        public const int VersionMismatch = 1;

        public const int WrongFormat = 2;

        public const int ChecksumError = 3;

        public const int TransactionIdMismatch = 4;

        public const int NotGeoCom = 5;

        public const int SendFailed = 6;

        public const int ReceiveFailed = 7;

        public const int NotOk = 8;
    }

    public partial class ReturnCode<T>
    {
        public readonly T Value;

        public int Result;

        /// <summary>
        /// Chains to the int constructor with ReturnType.Ok, then stores the value.
        /// </summary>
        public ReturnCode(T value) : this(ReturnType.Ok)
        {
            this.Value = value;
        }

        public bool IsValid
        {
            get
            {
                return this.Result == ReturnType.Ok;
            }
        }

        /// <summary>
        /// The action runs only when Result equals Ok; otherwise nothing happens and no error is
        /// raised.
        /// </summary>
        public void IfValid(Action<T> action)
        {
            if (this.IsValid)
            {
                action(this.Value);
            }
        }

        /// <summary>
        /// When T is int, C# prefers this overload over Create(T value), so
        /// ReturnCode&lt;int&gt;.Create(x) called with a plain int takes this path, as in both
        /// header decoders.
        /// </summary>
        internal static ReturnCode<T> Create(int returnType)
        {
            return new ReturnCode<T>(returnType);
        }

        internal static ReturnCode<T> Create(T value)
        {
            return new ReturnCode<T>(value);
        }
    }
}
