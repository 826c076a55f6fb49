/*
 * Presents a native FRegularPolygon, owned through a RegularPolygonHandle, as an MGFeature
 * implementing IMFRegularPolygon. Queries obtain the pointer via getFRegularPolygon, which casts
 * what GetPointer returns from the handle, and pass it to a Module1 function. Liveness, release
 * and disposal all defer to the handle, so the handle's flag and pointer decide what this wrapper
 * reports.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFRegularPolygon : MGFeature, IMFRegularPolygon
    {
        private readonly RegularPolygonHandle m_FRegularPolygon;

        public virtual unsafe double GetOuterDiameter()
        {
            var __retval = Module1.FRegularPolygon_GetOuterDiameter(getFRegularPolygon());
            // KeepAlive after the call keeps this wrapper and its handle reachable until the
            // native getter returns.
            GC.KeepAlive(this);
            return __retval;
        }

        public override unsafe void* GetPointer()
        {
            var __retval = m_FRegularPolygon.GetPointer();
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            // The handle nulls its pointer and marks itself disposed without FinalizeNative. A
            // later Dispose therefore leaves the native polygon alone.
            m_FRegularPolygon.releasePtr();
        }

        public virtual unsafe FRegularPolygon* getFRegularPolygon()
        {
            return (FRegularPolygon*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // This is true after disposal or release, or when the handle was built from a null
                // pointer.
                var __retval = m_FRegularPolygon.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        public static unsafe MFRegularPolygon GcNew(FRegularPolygon* pNative)
        {
            // This factory wraps the given native pointer via the pointer constructor.
            return new MFRegularPolygon(pNative);
        }

        public void PlaceholderRegularPolygon()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    try
                    {
                    }
                    finally
                    {
                        try
                        {
                            // Base teardown first. The inner finally disposes the handle even if
                            // this call throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FRegularPolygon.Dispose();
                        }
                    }
                }
                else
                {
                    // The non-disposing path runs only the base teardown and leaves the handle as
                    // it is.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
