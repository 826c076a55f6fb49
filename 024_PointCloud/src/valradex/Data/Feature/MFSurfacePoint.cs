/*
 * Wraps a native FSurfacePoint, held by a SurfacePointHandle, as an MGFeature implementing
 * IMFSurfacePoint. The class adds no native queries of its own. It exposes the pointer through
 * GetPointer and getFSurfacePoint, and it passes release, liveness and disposal through to the
 * handle.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFSurfacePoint : MGFeature, IMFSurfacePoint
    {
        private readonly SurfacePointHandle m_FSurfacePoint;

        public override unsafe void* GetPointer()
        {
            var __retval = m_FSurfacePoint.GetPointer();
            // KeepAlive keeps this wrapper reachable until the handle's pointer has been read.
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            // Delegates to the handle. The pointer is nulled without FinalizeNative, so a later
            // Dispose leaves the native point in place.
            m_FSurfacePoint.releasePtr();
        }

        public virtual unsafe FSurfacePoint* getFSurfacePoint()
        {
            return (FSurfacePoint*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True if the handle was disposed or released, or if it wraps a null pointer.
                var __retval = m_FSurfacePoint.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        public static unsafe MFSurfacePoint GcNew(FSurfacePoint* pNative)
        {
            // This factory adopts the given native pointer through the pointer constructor.
            return new MFSurfacePoint(pNative);
        }

        public void PlaceholderSurfacePoint()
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
                            // The base class is disposed first. The finally still disposes
                            // m_FSurfacePoint if that throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FSurfacePoint.Dispose();
                        }
                    }
                }
                else
                {
                    // Without disposing, the handle is untouched and only the base teardown runs.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
