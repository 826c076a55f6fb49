/*
 * Wraps a native GPolyhedron mesh and forwards each query or edit to the matching static function
 * of PointCloud.Data.Surface.GPolyhedron. The pointer from getGPolyhedron goes first, and the
 * other parameters follow unchanged. getGPolyhedron casts GetPointer, which reads
 * NativePolyhedronHandle.get, so a released or empty handle yields a null pointer for every call.
 * Most methods return the native result as is. The Has methods derive a boolean from a count, and
 * the optimisation methods pass or convert enum values. GC.KeepAlive(this) follows every native
 * call, and Dispose(true) disposes the base and then the handle.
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
        namespace Surface
        {
            public partial class MGPolyhedron : MGComp, IMGPolyhedron
            {
                /// <summary>
                /// Its flag and pointer back IsDisposed, GetPointer and releasePtr.
                /// </summary>
                readonly NativePolyhedronHandle m_GPolyhedron;

                public virtual unsafe void SetType(Int32 Type)
                {
                    PointCloud.Data.Surface.GPolyhedron.SetType(getGPolyhedron(), Type);

                    // Keeps the wrapper reachable until SetType has returned, so its handle is not
                    // collected while the pointer is in use.
                    GC.KeepAlive(this);
                }

                public virtual unsafe Double GetMaxDimension()
                {
                    Double __ret = PointCloud.Data.Surface.GPolyhedron.GetMaxDimension(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int32 IsClosed()
                {
                    Int32 __ret = PointCloud.Data.Surface.GPolyhedron.IsClosed(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Double GetSignature()
                {
                    Double __ret = PointCloud.Data.Surface.GPolyhedron.GetSignature(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int32 GetNumberOfPieces(Boolean isForceUpdate)
                {
                    Int32 __ret = PointCloud.Data.Surface.GPolyhedron.GetNumberOfPieces(getGPolyhedron(), isForceUpdate);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Double AverageEdgeLength(Boolean iTakeIntoAccountFreeEdges)
                {
                    Double __ret = PointCloud.Data.Surface.GPolyhedron.AverageEdgeLength(getGPolyhedron(), iTakeIntoAccountFreeEdges);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int16 DetectDoublePrecision(Boolean isCallFlatTriangleRepair)
                {
                    Int16 __ret = PointCloud.Data.Surface.GPolyhedron.DetectDoublePrecision(getGPolyhedron(), isCallFlatTriangleRepair);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void Invert(Int16 VectorBitMask)
                {
                    PointCloud.Data.Surface.GPolyhedron.Invert(getGPolyhedron(), VectorBitMask);

                    GC.KeepAlive(this);
                }

                public virtual unsafe void Clear()
                {
                    PointCloud.Data.Surface.GPolyhedron.Clear(getGPolyhedron());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void UpdateCompressedNormal(Int32 Option)
                {
                    PointCloud.Data.Surface.GPolyhedron.UpdateCompressedNormal(getGPolyhedron(), Option);

                    GC.KeepAlive(this);
                }

                public virtual unsafe UInt32 UpdateTriUsing(Int16 iOption)
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.UpdateTriUsing(getGPolyhedron(), iOption);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void SetAttribFreeEdge()
                {
                    PointCloud.Data.Surface.GPolyhedron.SetAttribFreeEdge(getGPolyhedron());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Int32 SetGradientRange(Single valMin, Single valMax)
                {
                    // valMin and valMax are forwarded as given, without being reordered, and the
                    // Int32 result is returned unchanged.
                    Int32 __ret = PointCloud.Data.Surface.GPolyhedron.SetGradientRange(getGPolyhedron(), valMin, valMax);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void OptimStruct(MGPolyhedronOperation iOperation)
                {
                    // The wait mode is fixed: callers choose only the operation, and
                    // WaitMode.Default is always sent.
                    PointCloud.Data.Surface.GPolyhedron.OptimStruct(getGPolyhedron(), iOperation, PointCloud.Data.Surface.GPolyhedron.WaitMode.Default);

                    GC.KeepAlive(this);
                }

                public virtual unsafe MGPolyhedronOptimStructState GetOptimStructState()
                {
                    // The enum cast keeps the numeric value, so a native state of n becomes the
                    // MGPolyhedronOptimStructState member with value n. The two enums therefore
                    // have to match value for value.
                    PointCloud.Data.Surface.GPolyhedron.OptimStructState __ret = PointCloud.Data.Surface.GPolyhedron.GetOptimStructState(getGPolyhedron());
                    GC.KeepAlive(this);
                    return (MGPolyhedronOptimStructState)__ret;
                }

                public virtual unsafe UInt32 CheckValidity(UInt32 iTestMask, Boolean iOldManifold)
                {
                    // Both iTestMask and the returned UInt32 are passed through as raw bits, and
                    // none of them is interpreted here.
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.CheckValidity(getGPolyhedron(), iTestMask, iOldManifold);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int32 FlatTriangleRepair(Double iAccuracy, Boolean isProcessOnlyFreeEdges)
                {
                    Int32 __ret = PointCloud.Data.Surface.GPolyhedron.FlatTriangleRepair(getGPolyhedron(), iAccuracy, isProcessOnlyFreeEdges);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void RemoveInfCoordinate()
                {
                    PointCloud.Data.Surface.GPolyhedron.RemoveInfCoordinate(getGPolyhedron());

                    GC.KeepAlive(this);
                }

                public virtual unsafe UInt32 BadLinkRepair(Boolean IsRecreateLinkOnFreeEdges)
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.BadLinkRepair(getGPolyhedron(), IsRecreateLinkOnFreeEdges);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void ClearTextures()
                {
                    PointCloud.Data.Surface.GPolyhedron.ClearTextures(getGPolyhedron());

                    GC.KeepAlive(this);
                }

                public virtual unsafe UInt32 GetNumberOfStaticTextures()
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.GetNumberOfStaticTextures(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe UInt32 GetNumberOfTextureMaps()
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.GetNumberOfTextureMaps(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean HasStaticTextures()
                {
                    // Derived from the static texture count rather than a separate native query: a
                    // count of 3 gives true and 0 gives false.
                    Boolean __ret = PointCloud.Data.Surface.GPolyhedron.GetNumberOfStaticTextures(getGPolyhedron()) != 0U;
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean HasTextureMaps()
                {
                    // Uses the same pattern for texture maps, where only a count of zero yields
                    // false.
                    Boolean __ret = PointCloud.Data.Surface.GPolyhedron.GetNumberOfTextureMaps(getGPolyhedron()) != 0U;
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean HasProjectedTextures()
                {
                    // Unlike the two methods above, this one asks the native side directly for a
                    // boolean.
                    Boolean __ret = PointCloud.Data.Surface.GPolyhedron.HasProjectedTextures(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void TextureMove(Single xMove, Single yMove)
                {
                    PointCloud.Data.Surface.GPolyhedron.TextureMove(getGPolyhedron(), xMove, yMove);

                    GC.KeepAlive(this);
                }

                public virtual unsafe void TextureNumberSet(UInt16 iTexNum, Boolean iForce)
                {
                    PointCloud.Data.Surface.GPolyhedron.TextureNumberSet(getGPolyhedron(), iTexNum, iForce);

                    GC.KeepAlive(this);
                }

                public virtual unsafe void TextureNumberUpdate(UInt16 oldTexNum, UInt16 newTexNum)
                {
                    PointCloud.Data.Surface.GPolyhedron.TextureNumberUpdate(getGPolyhedron(), oldTexNum, newTexNum);

                    GC.KeepAlive(this);
                }

                public virtual unsafe UInt32 GetSplitEDataPartNumber()
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.GetSplitEDataPartNumber(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe UInt32 GetSplitEDataColorTypes()
                {
                    UInt32 __ret = PointCloud.Data.Surface.GPolyhedron.GetSplitEDataColorTypes(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean IsEmpty()
                {
                    Boolean __ret = PointCloud.Data.Surface.GPolyhedron.IsEmpty(getGPolyhedron());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public override unsafe void* GetPointer()
                {
                    // Null after releasePtr or when the handle was created empty.
                    PointCloud.Data.Surface.GPolyhedron* __ret = m_GPolyhedron.get();
                    GC.KeepAlive(this);
                    return (void*)__ret;
                }

                public override void releasePtr()
                {
                    // Only the pointer is dropped; the handle's flag is set, so its later Dispose
                    // does not run unsafeDispose.
                    m_GPolyhedron.releasePtr();
                }

                public virtual unsafe PointCloud.Data.Surface.GPolyhedron* getGPolyhedron()
                {
                    return ((PointCloud.Data.Surface.GPolyhedron*)GetPointer());
                }

                public override Boolean IsDisposed
                {
                    get
                    {
                        // Reports disposed when the handle's flag is set or its pointer is null.
                        Boolean __ret = m_GPolyhedron.IsDisposed();
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public static unsafe MGPolyhedron GcNew(PointCloud.Data.Surface.GPolyhedron* pNative)
                {
                    // Wraps the given pointer through the constructor that takes a GPolyhedron*.
                    MGPolyhedron Temp0 = new MGPolyhedron(pNative);
                    return Temp0;
                }

                public void NoOpPolyhedron()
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
                            // In the finally, so the handle's Dispose runs even when
                            // base.Dispose(true) throws.
                            m_GPolyhedron.Dispose();
                        }
                    }
                    else
                    {
                        // The non-disposing path calls only the base.
                        base.Dispose(false);
                    }
                }
            }
        }
    }
}
