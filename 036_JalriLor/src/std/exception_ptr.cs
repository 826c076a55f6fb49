using System.Runtime.InteropServices;

// std::exception_ptr is a fundamental type used to hold copy of an error to be thrown at a later point in time.
// It is a pointer-like type that is maintained by its own reference count. Destroy() calls the underlying destructor.

namespace std
{
    /// <summary>
    /// The layout holds 16 bytes to match the native size, though only one 8-byte field is
    /// declared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct exception_ptr
    {
        private long data;

        /// <summary>
        /// Runs the native destructor, which drops this pointer's reference count; call it once per
        /// held pointer.
        /// </summary>
        public static unsafe void Destroy(exception_ptr* ptr)
        {
            Module1.__ExceptionPtrDestroy(ptr);
        }
    }
}
