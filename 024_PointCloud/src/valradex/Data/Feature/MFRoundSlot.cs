/*
 * Wraps a native FRoundSlot, held by a RoundSlotHandle, as an MGFeature implementing IMFRoundSlot.
 * GetCircumference obtains the native pointer through getFRoundSlot, a cast over GetPointer, and
 * forwards it to Module1. Every lifetime operation here delegates to the handle, which owns the
 * pointer and its disposed flag.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFRoundSlot : MGFeature, IMFRoundSlot
    {
        private readonly RoundSlotHandle m_FRoundSlot;

        public virtual unsafe double GetCircumference()
        {
            var __retval = Module1.FRoundSlot_GetCircumference(getFRoundSlot());
            // This keeps the wrapper reachable until the native circumference call has finished
            // with the pointer.
            GC.KeepAlive(this);
            return __retval;
        }

        public override unsafe void* GetPointer()
        {
            var __retval = m_FRoundSlot.GetPointer();
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            // The handle drops its pointer without teardown, so disposing this wrapper afterwards
            // does not release the native slot.
            m_FRoundSlot.releasePtr();
        }

        public virtual unsafe FRoundSlot* getFRoundSlot()
        {
            return (FRoundSlot*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True once the handle was disposed or released, or if it holds a null pointer.
                var __retval = m_FRoundSlot.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        public static unsafe MFRoundSlot GcNew(FRoundSlot* pNative)
        {
            // This factory wraps the given native pointer through the pointer constructor.
            return new MFRoundSlot(pNative);
        }

        public void PlaceholderRoundSlot()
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
                            // The base class is torn down first. The finally guarantees that
                            // m_FRoundSlot is disposed even if that throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FRoundSlot.Dispose();
                        }
                    }
                }
                else
                {
                    // When not disposing, only base.Dispose runs and m_FRoundSlot is left
                    // untouched.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
