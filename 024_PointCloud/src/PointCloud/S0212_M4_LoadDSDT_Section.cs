/// <summary>
/// Wraps native objects for managed callers. Two sealed handle classes each own a raw native
/// pointer and free it through Module1, either on an explicit Dispose or from their finalizer.
/// Wrapper classes such as FloatSpanView and MStripeFilter each hold one handle, read or pass its
/// pointer into Module1 calls, and dispose it when they are disposed. A handle counts as disposed
/// once its flag is set or its pointer is null, and accessors that need a live pointer check that
/// first. The static classes forward single values to Module1 or compute them inline. The remaining
/// structs only reserve the byte size of a native object and forward assignment and destruction to
/// Module1, while the classes with only a parameterless constructor carry no state.
/// </summary>
public sealed class NativeBuffer : System.IDisposable {
    public long m_Pin;
    /// <summary>
    /// Owned native block. FreeNative sets it to null, after which IsDisposed reports true even if
    /// isDisposed is still false.
    /// </summary>
    private unsafe PointCloud.Collection.yb* nativePointer;
    /// <summary>
    /// Set by DisposeOnce, so repeated Dispose() calls free the block only on the first. It is
    /// volatile so a read on another thread sees the latest write.
    /// </summary>
    private volatile bool isDisposed;
    /// <summary>
    /// Takes ownership of the given pointer without checking it. A null pointer makes the buffer
    /// report disposed from the start, and op_MemberSelection then throws.
    /// </summary>
    public unsafe NativeBuffer(PointCloud.Collection.yb* inNativePointer) {
        nativePointer = inNativePointer;
        isDisposed = false;
    }
    /// <summary>
    /// The finalizer path calls Dispose(false), which skips the once-only flag and calls FreeNative
    /// straight away. It does not run after Dispose(), because Dispose() suppresses finalization.
    /// </summary>
    ~NativeBuffer() {
        Dispose(false);
    }
    /// <summary>
    /// Sets the flag before freeing, so a second Dispose() finds it set and returns without
    /// touching the pointer.
    /// </summary>
    private void DisposeOnce() {
        if (!isDisposed) {
            isDisposed = true;
            FreeNative();
        }
    }
    /// <summary>
    /// Releases the block through Module1.delete with a size of 16 bytes. It then clears the
    /// pointer so that IsDisposed and op_MemberSelection treat the buffer as gone.
    /// </summary>
    private unsafe void FreeNative() {
        Module1.delete((void*)nativePointer, 16ul);
        nativePointer = null;
    }
    /// <summary>
    /// Returns the live native pointer for reads such as FloatSpanView.Count. It throws
    /// ObjectDisposedException instead of handing out a freed or null pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public unsafe PointCloud.Collection.yb* op_MemberSelection() {
        if (IsDisposed()) {
            throw new System.ObjectDisposedException("NativeDisposable<T>");
        }
        return nativePointer;
    }
    /// <summary>
    /// Reports true when either the flag is set or the pointer is null. A buffer built from a null
    /// pointer, or freed on the finalizer path, therefore counts as disposed even with the flag
    /// still false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool IsDisposed() {
        bool disposed;
        if (!isDisposed && nativePointer != null) {
            disposed = false;
        } else {
            disposed = true;
        }
        return disposed;
    }
    /// <summary>
    /// Makes the same check as op_MemberSelection without returning the pointer, for callers that
    /// only need to confirm the buffer is still usable.
    /// </summary>
    public void TryNotDisposed() {
        if (IsDisposed()) {
            throw new System.ObjectDisposedException("NativeDisposable<T>");
        }
    }
    /// <summary>
    /// disposing is true when called from Dispose(), which goes through the once-only flag, and
    /// false from the finalizer, which frees directly.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeOnce();
        } else {
            FreeNative();
        }
    }
    /// <summary>
    /// Finalization is suppressed after freeing so the finalizer cannot call FreeNative again.
    /// KeepAlive keeps this object reachable until both calls have run.
    /// </summary>
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize((object)this);
        System.GC.KeepAlive((object)this);
    }
}
namespace PointCloud {
    /// <summary>
    /// Exposes a native float block held in a NativeBuffer through IMSpan&lt;float&gt;. It owns
    /// that buffer and disposes it together with itself.
    /// </summary>
    internal class FloatSpanView : IMSpan<float>, System.IDisposable {
        private readonly global::NativeBuffer m_Data;
        public virtual unsafe MULongIndex Count {
            get {
                // Reads the first 8 bytes of the native block as a long, keeps only the low 32
                // bits through the uint cast, and converts that to MULongIndex; a stored
                // 0x100000005 yields 5. Once m_Data is disposed, op_MemberSelection throws
                // ObjectDisposedException here.
                MULongIndex count = (MULongIndex)(uint)(*(long*)m_Data.op_MemberSelection());
                // Keeps this wrapper, and so m_Data, reachable until the native read above has
                // completed.
                System.GC.KeepAlive((object)this);
                return count;
            }
        }
        /// <summary>
        /// Only the explicit path disposes m_Data; with disposing false nothing is released here.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ((System.IDisposable)m_Data).Dispose();
            }
        }
        /// <summary>
        /// Disposes m_Data, then suppresses finalization and keeps this object alive to the end of
        /// the call.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
            System.GC.KeepAlive((object)this);
        }
    }
}
namespace PointCloud.Scanner {
    /// <summary>
    /// Implements IMStripeDataStatic with no state and only a parameterless constructor.
    /// </summary>
    public class MStripeDataStatic : IMStripeDataStatic {
        public MStripeDataStatic() {
        }
    }
}
/// <summary>
/// Owns one 232-byte native StripeFilter. It creates the filter itself or adopts a given pointer,
/// and frees it with Module1.rld followed by Module1.delete. It can give up ownership through
/// releasePtr or swap in another pointer through setPointer.
/// </summary>
public sealed class StripeFilterHandle : System.IDisposable {
    public long m_Pin;
    /// <summary>
    /// Owned filter. It is null after FreeNative or releasePtr, and also when the allocating
    /// constructor got no memory.
    /// </summary>
    private unsafe PointCloud.Scanner.StripeFilter* nativePointer;
    /// <summary>
    /// Set by DisposeOnce and releasePtr and cleared by setPointer. It is volatile so other threads
    /// read the latest value.
    /// </summary>
    private volatile bool isDisposed;
    /// <summary>
    /// Adopts the given pointer as owned; it will be passed to rld and delete on disposal.
    /// </summary>
    public unsafe StripeFilterHandle(PointCloud.Scanner.StripeFilter* inNativePointer) {
        nativePointer = inNativePointer;
        isDisposed = false;
    }
    /// <summary>
    /// Starts empty and already marked disposed, so IsDisposed is true and DisposeOnce frees
    /// nothing until setPointer supplies a pointer.
    /// </summary>
    public unsafe StripeFilterHandle(NoInit noInit) {
        isDisposed = true;
        nativePointer = null;
    }
    public unsafe StripeFilterHandle() {
        isDisposed = false;
        // Allocates 232 bytes with Module1.@new. When that is non-null, the constructor passes the
        // block to Module1.rle and keeps the pointer rle returns.
        PointCloud.Scanner.StripeFilter* memory = (PointCloud.Scanner.StripeFilter*)Module1.@new(232ul);
        PointCloud.Scanner.StripeFilter* filter;
        try {
            // A null allocation leaves nativePointer null, so the handle reports disposed although
            // isDisposed is false.
            if (memory != null) {
                filter = Module1.rle(memory);
            } else {
                filter = null;
            }
        } catch {
            Module1.delete((void*)memory, 232ul);
            throw;
        }
        nativePointer = filter;
    }
    /// <summary>
    /// Frees through FreeNative directly, bypassing the flag. It does not run after Dispose(),
    /// which suppresses finalization.
    /// </summary>
    ~StripeFilterHandle() {
        Dispose(false);
    }
    /// <summary>
    /// The flag is set before freeing, so a second explicit Dispose returns without calling rld or
    /// delete again.
    /// </summary>
    private void DisposeOnce() {
        if (!isDisposed) {
            isDisposed = true;
            FreeNative();
        }
    }
    /// <summary>
    /// Runs rld on the filter before deleting its 232 bytes, and only when the pointer is non-null.
    /// A repeated call after the pointer was cleared therefore does nothing.
    /// </summary>
    private unsafe void FreeNative() {
        PointCloud.Scanner.StripeFilter* current = nativePointer;
        if (current != null) {
            Module1.rld(current);
            Module1.delete((void*)current, 232ul);
        }
        nativePointer = null;
    }
    /// <summary>
    /// Frees the current filter only while the handle is not disposed; a disposed or released
    /// handle already holds null. It then adopts iPointer and clears the flag, so passing null
    /// leaves a handle that still reports disposed.
    /// </summary>
    public unsafe void setPointer(PointCloud.Scanner.StripeFilter* iPointer) {
        if (!isDisposed) {
            PointCloud.Scanner.StripeFilter* current = nativePointer;
            if (current != null) {
                Module1.rld(current);
                Module1.delete((void*)current, 232ul);
            }
        }
        nativePointer = iPointer;
        isDisposed = false;
    }
    /// <summary>
    /// Gives up ownership without freeing: the pointer is dropped and the flag set. This handle
    /// will no longer free the filter, and a later Dispose finds the flag set and does nothing. A
    /// second call does nothing.
    /// </summary>
    public unsafe void releasePtr() {
        if (!isDisposed) {
            isDisposed = true;
            nativePointer = null;
        }
    }
    /// <summary>
    /// True when the flag is set or the pointer is null, so a released handle or one whose
    /// allocation failed both count as disposed.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool IsDisposed() {
        bool disposed;
        if (!isDisposed && nativePointer != null) {
            disposed = false;
        } else {
            disposed = true;
        }
        return disposed;
    }
    /// <summary>
    /// Returns the stored pointer without a disposal check. It is null after releasePtr, after
    /// disposal, or after a failed allocation.
    /// </summary>
    public unsafe PointCloud.Scanner.StripeFilter* GetPointer() {
        return nativePointer;
    }
    /// <summary>
    /// disposing is true from Dispose(), which goes through DisposeOnce, and false from the
    /// finalizer, which calls FreeNative directly.
    /// </summary>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DisposeOnce();
        } else {
            FreeNative();
        }
    }
    /// <summary>
    /// Disposes, then suppresses finalization so the finalizer cannot run FreeNative a second time.
    /// KeepAlive holds this object until both steps finish.
    /// </summary>
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize((object)this);
        System.GC.KeepAlive((object)this);
    }
}
namespace PointCloud.Scanner {
    public partial class MStripeFilter : IMStripeFilter {
        /// <summary>
        /// Handle owning the native filter. Every filter pointer this wrapper hands out or passes
        /// to Module1 comes from it, and disposing the wrapper disposes it.
        /// </summary>
        private readonly global::StripeFilterHandle m_StripeFilter;
        public virtual unsafe short FilterStripe(IMStripeData InputStripe, IMStripeData OutputStripe) {
            // Wraps each stripe in a GCHandleScope for the span of the call and takes its native
            // StripeData pointer through IWrapper.@get. A stripe that does not implement IWrapper
            // makes the cast throw InvalidCastException.
            using (new global::GCHandleScope((object)InputStripe)) {
                StripeData* input = (StripeData*)((PointCloud.IWrapper)InputStripe).@get();
                using (new global::GCHandleScope((object)OutputStripe)) {
                    StripeData* output = (StripeData*)((PointCloud.IWrapper)OutputStripe).@get();
                    // Passes the filter and both stripe pointers to Module1.rlf and returns its
                    // short result unchanged. getStripeFilter reads the handle's pointer as is,
                    // which is null once the handle was released or disposed.
                    short result = global::Module1.rlf(getStripeFilter(), input, output);
                    // Keeps this wrapper, and with it the handle, reachable until rlf returns, so
                    // the handle's finalizer cannot free the filter while it is in use.
                    System.GC.KeepAlive((object)this);
                    return result;
                }
            }
        }
        /// <summary>
        /// Returns the handle's pointer untyped, without a disposal check; getStripeFilter casts it
        /// back to StripeFilter.
        /// </summary>
        public virtual unsafe void* GetPointer() {
            StripeFilter* filter = m_StripeFilter.GetPointer();
            System.GC.KeepAlive((object)this);
            return (void*)filter;
        }
        /// <summary>
        /// Moves ownership away from the handle, so disposing this wrapper afterwards frees
        /// nothing.
        /// </summary>
        public virtual void releasePtr() {
            m_StripeFilter.releasePtr();
        }
        public virtual unsafe StripeFilter* getStripeFilter() {
            return (StripeFilter*)GetPointer();
        }
        public virtual bool IsDisposed {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                // True once the handle was released or disposed, or never received memory.
                bool disposed = m_StripeFilter.IsDisposed();
                System.GC.KeepAlive((object)this);
                return disposed;
            }
        }
        /// <summary>
        /// Wraps an existing native filter through the constructor that takes the pointer.
        /// </summary>
        public static unsafe MStripeFilter GcNew(StripeFilter* pNative) {
            return new MStripeFilter(pNative);
        }
        public void Touch() {
        }
        /// <summary>
        /// Only explicit disposal reaches the handle. Otherwise the handle is left to its own
        /// finalizer.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ((System.IDisposable)m_StripeFilter).Dispose();
            }
        }
        /// <summary>
        /// Disposes the handle, then suppresses finalization and keeps this object alive to the end
        /// of the call.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize((object)this);
            System.GC.KeepAlive((object)this);
        }
    }
    public class MStripeFilterStatic : IMStripeFilterStatic {
        /// <summary>
        /// Maps non-negative values to themselves and negative values to -1 - value, so -1 gives 0
        /// and -5 gives 4. Each result therefore comes from two inputs, such as 4 and -5.
        /// int.MinValue gives int.MaxValue, so the subtraction never overflows and the result
        /// always lies below 2^31.
        /// </summary>
        public virtual uint GetUnsignedIndex(int SignedIndex) {
            int index;
            if (SignedIndex >= 0) {
                index = SignedIndex;
            } else {
                index = -1 - SignedIndex;
            }
            return (uint)index;
        }
        /// <summary>
        /// Forwards the flag to Module1.rlj. The MarshalAs U1 attributes here and on the getter's
        /// return carry the bool as a single byte.
        /// </summary>
        public virtual void SetDefaultImposeHoleSize([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool iImpose) {
            global::Module1.rlj(iImpose);
        }
        /// <summary>
        /// Returns what Module1.rli reports, marshalled as a single byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool GetDefaultImposeHoleSize() {
            return global::Module1.rli();
        }
        public MStripeFilterStatic() {
        }
    }
}
namespace PointCloud.General {
    public class MUtil1Static : IMUtil1Static {
        /// <summary>
        /// Negates only values below zero, so 3.5 and -3.5 both give 3.5. -0f is not below zero and
        /// comes back as -0f, and NaN fails the comparison and is returned unchanged.
        /// </summary>
        public virtual float Fabsf(float value) {
            float result;
            if (value < 0f) {
                result = -value;
            } else {
                result = value;
            }
            return result;
        }
        /// <summary>
        /// Forwards fValue to Module1.rms without any range check here.
        /// </summary>
        public virtual double FastACos(double fValue) {
            return global::Module1.rms(fValue);
        }
        public MUtil1Static() {
        }
    }
}
namespace belleLix.AutomotiveFeature.Point {
    /// <summary>
    /// Carries no state; it has only a parameterless constructor.
    /// </summary>
    public class PointAaHelper {
        public PointAaHelper() {
        }
    }
}
namespace eastl {
    /// <summary>
    /// Reserves the 40-byte size of a native object through StructLayout Size. The single long
    /// field covers only the first 8 bytes, and the method works on pointers to the struct rather
    /// than on values.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct NodeBlock40 {
        private long m_Storage;
        /// <summary>
        /// Copies source into target through Module1.mpg. It does nothing when target is null and
        /// does not check source.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Assign(NodeBlock40* target, NodeBlock40* source) {
            if (target != null) {
                Module1.mpg(target, source);
            }
        }
    }
}
namespace PointCloud.AutomotiveFeature.Point {
    /// <summary>
    /// Groups the native Input and Output layouts of one operation, sized 48 and 232 bytes.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct PointAaNative {
        /// <summary>
        /// Opaque 232-byte layout; managed code never reads its contents, only destroys it.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 232)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            private long m_Storage;
            /// <summary>
            /// Hands the instance to Module1.moh without a null check, unlike the Assign methods in
            /// this file, which skip a null target.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(PointAaNative.Output* instance) {
                global::Module1.moh(instance);
            }
        }
        /// <summary>
        /// Layout only: no Assign or Destroy is defined for it, so nothing here releases what it
        /// holds.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Point {
    /// <summary>
    /// Carries no state; it has only a parameterless constructor.
    /// </summary>
    public class MAC {
        public MAC() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Point {
    /// <summary>
    /// Pairs an 88-byte Input layout with a 232-byte Output layout.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct AC {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 232)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            private long m_Storage;
            /// <summary>
            /// Passes the instance to Module1.mrn with no null check.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(AC.Output* instance) {
                global::Module1.mrn(instance);
            }
        }
        /// <summary>
        /// Layout only, with no methods of its own.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.IO.Line {
    /// <summary>
    /// Carries no state; it has only a parameterless constructor.
    /// </summary>
    public class MASC {
        public MASC() {
        }
    }
}
namespace belleLix.Algo.Selection {
    /// <summary>
    /// Carries no state; it has only a parameterless constructor.
    /// </summary>
    public class MAlphaShape {
        public MAlphaShape() {
        }
    }
}
namespace PointCloud.Algo.Selection {
    /// <summary>
    /// Pairs a 48-byte Input with a 24-byte Output that can be assigned and destroyed.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct AlphaShape {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            private long m_Storage;
            /// <summary>
            /// Reinterprets both pointers as eastl.PointDoubleBufferHandle and assigns through
            /// Module1.vhb. It is skipped when target is null.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(AlphaShape.Output* target, AlphaShape.Output* source) {
                if (target != null) {
                    global::Module1.vhb((eastl.PointDoubleBufferHandle*)target, (eastl.PointDoubleBufferHandle*)source);
                }
            }
            /// <summary>
            /// Reinterprets the instance as eastl.PointDoubleBufferPolicy, a different type from
            /// the one Assign uses, and passes it to Module1.mbp unchecked.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(AlphaShape.Output* instance) {
                global::Module1.mbp((eastl.PointDoubleBufferPolicy*)instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.Algo.Approximation {
    public class MApproxLineFromCloud {
        public MApproxLineFromCloud() {
        }
    }
}
namespace PointCloud.Algo.Approximation {
    /// <summary>
    /// Pairs a 16-byte Input with a 152-byte Output that is handled as an FLine.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ApproxLineFromCloud {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 152)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            private long m_Storage;
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(ApproxLineFromCloud.Output* target, ApproxLineFromCloud.Output* source) {
                if (target != null) {
                    global::Module1.vip((valradex.Data.Feature.FLine*)target, (valradex.Data.Feature.FLine*)source);
                }
            }
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(ApproxLineFromCloud.Output* instance) {
                global::Module1.rnf((valradex.Data.Feature.FLine*)instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.Algo.Approximation {
    public class MApproxMultilineFromCloud {
        public MApproxMultilineFromCloud() {
        }
    }
}
namespace PointCloud.Algo.Approximation {
    /// <summary>
    /// Pairs a 32-byte Input with a 24-byte Output handled as PointCloud.Data.Line.Multiline.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ApproxMultilineFromCloud {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            private long m_Storage;
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(ApproxMultilineFromCloud.Output* target, ApproxMultilineFromCloud.Output* source) {
                if (target != null) {
                    global::Module1.vif((PointCloud.Data.Line.Multiline*)target, (PointCloud.Data.Line.Multiline*)source);
                }
            }
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(ApproxMultilineFromCloud.Output* instance) {
                global::Module1.qqf((PointCloud.Data.Line.Multiline*)instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.Algo.Approximation {
    public class MApproxPlaneFromCloud {
        public MApproxPlaneFromCloud() {
        }
    }
}
namespace PointCloud.Algo.Approximation {
    /// <summary>
    /// Pairs a 16-byte Input with a 160-byte Output handled as an FPlane.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ApproxPlaneFromCloud {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 160)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            private long m_Storage;
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(ApproxPlaneFromCloud.Output* target, ApproxPlaneFromCloud.Output* source) {
                if (target != null) {
                    global::Module1.qqt((valradex.Data.Feature.FPlane*)target, (valradex.Data.Feature.FPlane*)source);
                }
            }
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(ApproxPlaneFromCloud.Output* instance) {
                global::Module1.qqu((valradex.Data.Feature.FPlane*)instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.ShapePoint {
    public class ShapePointBaHelper {
        public ShapePointBaHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.ShapePoint {
    /// <summary>
    /// Pairs a 72-byte Input with a 901-byte Output that can only be destroyed.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ShapePointBaNative {
        /// <summary>
        /// The Output has no fields, so the whole 901 bytes are opaque here and only Destroy
        /// touches them.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 901)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(ShapePointBaNative.Output* instance) {
                global::Module1.mtx(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace eastl {
    /// <summary>
    /// Reserves 289 bytes with no fields. Destroy reinterprets the block as eastl.Internal.auo
    /// before passing it to Module1.muh.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 289)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NodeBlock289 {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destroy(NodeBlock289* instance) {
            Module1.muh((eastl.Internal.auo*)instance);
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.ShapePoint {
    public class ShapePointBdHelper {
        public ShapePointBdHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.ShapePoint {
    /// <summary>
    /// Pairs an 88-byte Input with a 1054-byte opaque Output released through Module1.mxw.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct ShapePointBdNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1054)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(ShapePointBdNative.Output* instance) {
                global::Module1.mxw(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.HighestPoint {
    public class HighestPointBfHelper {
        public HighestPointBfHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.HighestPoint {
    /// <summary>
    /// Pairs a 72-byte Input with a 901-byte opaque Output released through Module1.mzf.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct HighestPointBfNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 901)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(HighestPointBfNative.Output* instance) {
                global::Module1.mzf(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.HighestPoint {
    public class HighestPointBhHelper {
        public HighestPointBhHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.HighestPoint {
    /// <summary>
    /// Pairs a 384-byte Input with a 1207-byte opaque Output released through Module1.nao.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct HighestPointBhNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1207)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(HighestPointBhNative.Output* instance) {
                global::Module1.nao(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 384)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.Trim {
    public class TrimBkHelper {
        public TrimBkHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.Trim {
    /// <summary>
    /// Pairs a 104-byte Input with a 901-byte opaque Output released through Module1.ncb.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct TrimBkNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 901)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(TrimBkNative.Output* instance) {
                global::Module1.ncb(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.HighestPoint {
    public class HighestPointBmHelper {
        public HighestPointBmHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.HighestPoint {
    /// <summary>
    /// Pairs an 80-byte Input with a 1054-byte opaque Output released through Module1.ndk.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct HighestPointBmNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1054)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(HighestPointBmNative.Output* instance) {
                global::Module1.ndk(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.HighestPoint {
    public class HighestPointBnHelper {
        public HighestPointBnHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.HighestPoint {
    /// <summary>
    /// Pairs a 96-byte Input with a 1207-byte opaque Output released through Module1.net.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct HighestPointBnNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1207)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(HighestPointBnNative.Output* instance) {
                global::Module1.net(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 96)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Contour.HighestPoint {
    public class HighestPointBpHelper {
        public HighestPointBpHelper() {
        }
    }
}
namespace PointCloud.AutomotiveFeature.Contour.HighestPoint {
    /// <summary>
    /// Pairs a 400-byte Input with a 1360-byte opaque Output released through Module1.ngd.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct HighestPointBpNative {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1360)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(HighestPointBpNative.Output* instance) {
                global::Module1.ngd(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 400)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.Algo.Registration {
    public class MBestFit {
        public MBestFit() {
        }
    }
}
namespace eastl {
    /// <summary>
    /// Reserves 24 bytes. Assign goes through Module1.vhm and Destroy through Module1.niv, which
    /// receives the block cast to avi.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NodeBlock24 {
        private long m_Storage;
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Assign(NodeBlock24* target, NodeBlock24* source) {
            if (target != null) {
                Module1.vhm(target, source);
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destroy(NodeBlock24* instance) {
            Module1.niv((avi*)instance);
        }
    }
}
namespace PointCloud.Algo.Registration {
    /// <summary>
    /// Pairs a 128-byte Input with a 120-byte Output that supports assignment and destruction.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BestFit {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 120)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            private long m_Storage;
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(BestFit.Output* target, BestFit.Output* source) {
                if (target != null) {
                    global::Module1.nhp(target, source);
                }
            }
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(BestFit.Output* instance) {
                global::Module1.nhn(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 128)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace eastl {
    /// <summary>
    /// Same 24-byte size as NodeBlock24 but a separate type, with its own Module1 routines: vhl for
    /// assignment and nix for destruction. nix receives the block cast to EastlMultilineStore.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NodeBlock24Alt {
        private long m_Storage;
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Assign(NodeBlock24Alt* target, NodeBlock24Alt* source) {
            if (target != null) {
                Module1.vhl(target, source);
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destroy(NodeBlock24Alt* instance) {
            Module1.nix((EastlMultilineStore*)instance);
        }
    }
}
namespace belleLix.Algo.Approximation {
    public class MBestLineFromCloud {
        public MBestLineFromCloud() {
        }
    }
}
namespace PointCloud.Algo.Approximation {
    /// <summary>
    /// Pairs an 80-byte Input with a 240-byte Output that supports assignment and destruction.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct BestLineFromCloud {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 240)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output {
            private long m_Storage;
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Assign(BestLineFromCloud.Output* target, BestLineFromCloud.Output* source) {
                if (target != null) {
                    global::Module1.nlp(target, source);
                }
            }
            [System.Runtime.CompilerServices.SpecialName]
            public static unsafe void Destroy(BestLineFromCloud.Output* instance) {
                global::Module1.nln(instance);
            }
        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Input {
            private long m_Storage;
        }
    }
}
namespace belleLix.AutomotiveFeature.Circle.Hole {
    /// <summary>
    /// Carries no state; it has only a parameterless constructor.
    /// </summary>
    public class CircleHoleAmHelper {
        public CircleHoleAmHelper() {
        }
    }
}
namespace eastl {
    /// <summary>
    /// Reserves 137 bytes with no fields. Destroy reinterprets the block as eastl.Internal.avy for
    /// Module1.nmj.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 137)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct NodeBlock137 {
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destroy(NodeBlock137* instance) {
            Module1.nmj((eastl.Internal.avy*)instance);
        }
    }
}
namespace belleLix.AutomotiveFeature.Circle.Hole {
    /// <summary>
    /// This class and the two that follow carry no state; each has only a parameterless
    /// constructor.
    /// </summary>
    public class CircleHoleAnmHelper {
        public CircleHoleAnmHelper() {
        }
    }
    public class CircleHoleBmHelper {
        public CircleHoleBmHelper() {
        }
    }
    public class CircleHoleBnmHelper {
        public CircleHoleBnmHelper() {
        }
    }
}
