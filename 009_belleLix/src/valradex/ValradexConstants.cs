/*
 * Holds a shared accuracy constant and a cdecl progress callback type for unmanaged interop.
 */
using System.Runtime.InteropServices;

namespace valradex
{
    public static class ValradexConstants
    {
        public const double AbsoluteAccuracy = 0.00001;
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)] // native callback typedef
    public delegate bool ProgressDelegate(double iCurrentStep);
}
