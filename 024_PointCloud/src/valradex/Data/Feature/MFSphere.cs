/*
 * Exposes a native FSphere to managed code as an MGFeature implementing IMFSphere, with the
 * pointer owned by a SphereHandle. GetVolume reaches the native object through getFSphere, which
 * casts what GetPointer returns from the handle. Disposal, release and the IsDisposed state all
 * pass through to that handle.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFSphere : MGFeature, IMFSphere
    {
        private readonly SphereHandle m_FSphere;

        public virtual unsafe double GetVolume()
        {
            var __retval = Module1.FSphere_GetVolume(getFSphere());
            // KeepAlive keeps this wrapper reachable until FSphere_GetVolume returns.
            GC.KeepAlive(this);
            return __retval;
        }

        public override unsafe void* GetPointer()
        {
            var __retval = m_FSphere.GetPointer();
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            // Delegates to the handle. Its pointer is nulled without FinalizeNative, so a later
            // Dispose does not free the sphere.
            m_FSphere.releasePtr();
        }

        public virtual unsafe FSphere* getFSphere()
        {
            return (FSphere*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reports true if the handle's flag is set or its pointer is null.
                var __retval = m_FSphere.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        public static unsafe MFSphere GcNew(FSphere* pNative)
        {
            // This factory adopts the given native pointer through the pointer constructor.
            return new MFSphere(pNative);
        }

        public void PlaceholderSphere()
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
                            // The base teardown runs first. The finally disposes m_FSphere even if
                            // it throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FSphere.Dispose();
                        }
                    }
                }
                else
                {
                    // Only the base teardown runs here, and m_FSphere is not disposed on this
                    // path.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
