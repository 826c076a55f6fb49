/*
 * Forwards polyline operations on a native GMultiLine to the static functions of
 * PointCloud.Data.Line.GMultiLine, with the pointer from getGMultiLine as the first argument. That
 * pointer is read from the NativeMultiLineHandle m_GMultiLine through get. After releasePtr, or
 * when the handle was built empty, every forwarding method therefore hands the native side a null
 * pointer. Each call is followed by GC.KeepAlive(this), and Dispose(true) disposes the base before
 * the handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.Remoting;
namespace PointCloud
{
    namespace Data
    {
        namespace Line
        {
            public partial class MGMultiLine : MGComp, IMGMultiLine
            {
                /// <summary>
                /// Owns the native line; the handle's isDisposed flag decides whether its Dispose
                /// or releasePtr has any effect.
                /// </summary>
                readonly NativeMultiLineHandle m_GMultiLine;

                public virtual unsafe void Swap(IMGMultiLine GMultiLineToSwap)
                {
                    using (GCHandleScope hscope = new GCHandleScope(GMultiLineToSwap))
                    {
                        // The other line is converted through IWrapper.get inside a GCHandleScope,
                        // and null becomes a null pointer passed to GMultiLine.Swap.
                        PointCloud.Data.Line.GMultiLine* pNativeValue = GMultiLineToSwap == null ? null : ((PointCloud.Data.Line.GMultiLine*)((IWrapper)GMultiLineToSwap).get());
                        PointCloud.Data.Line.GMultiLine.Swap(getGMultiLine(), pNativeValue);
                    }
                    // KeepAlive comes after the using block, so the wrapper stays reachable until
                    // after the native swap.
                    GC.KeepAlive(this);
                }

                public virtual unsafe void Clear()
                {
                    PointCloud.Data.Line.GMultiLine.Clear(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void RemoveLast()
                {
                    PointCloud.Data.Line.GMultiLine.RemoveLast(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void RemoveFirst()
                {
                    PointCloud.Data.Line.GMultiLine.RemoveFirst(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void Close()
                {
                    PointCloud.Data.Line.GMultiLine.Close(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Int16 IsPlanar()
                {
                    Int16 __ret = PointCloud.Data.Line.GMultiLine.IsPlanar(getGMultiLine());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void Reverse()
                {
                    PointCloud.Data.Line.GMultiLine.Reverse(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Double GetLength()
                {
                    Double __ret = PointCloud.Data.Line.GMultiLine.GetLength(getGMultiLine());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void ChangeStart(UInt32 IndexNumber)
                {
                    // IndexNumber is passed on unchanged, with no range check in this wrapper;
                    // VectorDetach and RemovePoint do the same with their indexes.
                    PointCloud.Data.Line.GMultiLine.ChangeStart(getGMultiLine(), IndexNumber);

                    GC.KeepAlive(this);
                }

                public virtual unsafe Int32 VectorDetach(UInt32 Ind)
                {
                    Int32 __ret = PointCloud.Data.Line.GMultiLine.VectorDetach(getGMultiLine(), Ind);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int16 RemovePoint(UInt32 iIndex)
                {
                    Int16 __ret = PointCloud.Data.Line.GMultiLine.RemovePoint(getGMultiLine(), iIndex);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void InvalidateCache()
                {
                    PointCloud.Data.Line.GMultiLine.InvalidateCache(getGMultiLine());

                    GC.KeepAlive(this);
                }

                public override unsafe void* GetPointer()
                {
                    // The handle's get returns null once releasePtr has run or when the handle was
                    // created empty.
                    PointCloud.Data.Line.GMultiLine* __ret = m_GMultiLine.get();
                    GC.KeepAlive(this);
                    return (void*)__ret;
                }

                public override void releasePtr()
                {
                    // Drops the pointer without disposing it. A later Dispose on the handle then
                    // finds isDisposed set and skips unsafeDispose.
                    m_GMultiLine.releasePtr();
                }

                public virtual unsafe PointCloud.Data.Line.GMultiLine* getGMultiLine()
                {
                    return ((PointCloud.Data.Line.GMultiLine*)GetPointer());
                }

                public override Boolean IsDisposed
                {
                    get
                    {
                        // True when the handle's flag is set or when its pointer is null.
                        Boolean __ret = m_GMultiLine.IsDisposed();
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public static unsafe MGMultiLine GcNew(PointCloud.Data.Line.GMultiLine* pNative)
                {
                    MGMultiLine Temp0 = new MGMultiLine(pNative);
                    return Temp0;
                }

                public void NoOpMultiLine()
                {
                }

                [HandleProcessCorruptedStateExceptions]
                protected override void Dispose([MarshalAsAttribute(UnmanagedType.U1)] Boolean A_0)
                {
                    if (A_0)
                    {
                        try
                        {
                            base.Dispose(true);
                        }
                        finally
                        {
                            // In the finally, so the handle is disposed even if base.Dispose(true)
                            // throws.
                            m_GMultiLine.Dispose();
                        }
                    }
                    else
                    {
                        // With A_0 false, the handle is not touched here.
                        base.Dispose(false);
                    }
                }
            }
        }
    }
}
