/*
 * Exposes a native GCloud to managed callers by forwarding each method to the matching static
 * function of PointCloud.Data.Cloud.GCloud. Every call gets the raw pointer from getGCloud, which
 * casts the result of GetPointer, which reads it from the CloudHandle m_GCloud. That pointer goes
 * first, followed by any scalar arguments unchanged. Wrapper arguments become native pointers by a
 * cast to IWrapper and a call to get, with null passed through as a null pointer, inside a
 * GCHandleScope held for the call. Disposal disposes the base part and then the handle.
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
        namespace Cloud
        {
            public partial class MGCloud : MGComp, IMGCloud
            {
                /// <summary>
                /// This is the sole source of the native pointer; releasePtr, IsDisposed and
                /// Dispose all delegate to it.
                /// </summary>
                readonly CloudHandle m_GCloud;

                public virtual unsafe void OpenCloudFile()
                {
                    PointCloud.Data.Cloud.GCloud.OpenCloudFile(getGCloud());

                    // KeepAlive comes after the native call so the wrapper, and through it
                    // m_GCloud, cannot be collected while the pointer is still in use; every
                    // forwarding method here repeats this.
                    GC.KeepAlive(this);
                }

                public virtual unsafe void CloseCloudFile()
                {
                    PointCloud.Data.Cloud.GCloud.CloseCloudFile(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Double GetMaxDimension()
                {
                    Double __ret = PointCloud.Data.Cloud.GCloud.GetMaxDimension(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void Empty()
                {
                    PointCloud.Data.Cloud.GCloud.Empty(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Single GetValMin()
                {
                    // The result is stored in __ret first, so KeepAlive runs after the native call
                    // and before the value is returned.
                    Single __ret = PointCloud.Data.Cloud.GCloud.GetValMin(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Single GetValMax()
                {
                    Single __ret = PointCloud.Data.Cloud.GCloud.GetValMax(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean IsScanningDirectionDefinedOnAllPoints()
                {
                    Boolean __ret = PointCloud.Data.Cloud.GCloud.IsScanningDirectionDefinedOnAllPoints(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Boolean IsScanningPositionDefinedOnAllPoints()
                {
                    Boolean __ret = PointCloud.Data.Cloud.GCloud.IsScanningPositionDefinedOnAllPoints(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void SetColor(Single iRed, Single iGreen, Single iBlue, Boolean iOverWrite)
                {
                    // The three colour components and iOverWrite are passed on unchanged, with no
                    // clamping in this wrapper.
                    PointCloud.Data.Cloud.GCloud.SetColor(getGCloud(), iRed, iGreen, iBlue, iOverWrite);

                    GC.KeepAlive(this);
                }

                public virtual unsafe void SetThreadSafe()
                {
                    PointCloud.Data.Cloud.GCloud.SetThreadSafe(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void Sort()
                {
                    PointCloud.Data.Cloud.GCloud.Sort(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe void ComputeDeviationsToFeature(valradex.Data.Feature.IMGFeature iFeature)
                {
                    using (GCHandleScope hscope = new GCHandleScope(iFeature))
                    {
                        // A null feature becomes a null native pointer. A non-null argument that
                        // does not implement IWrapper makes the cast throw InvalidCastException
                        // before the native call.
                        valradex.Data.Feature.GFeature* pNativeValue = iFeature == null ? null : ((valradex.Data.Feature.GFeature*)((IWrapper)iFeature).get());
                        PointCloud.Data.Cloud.GCloud.ComputeDeviationsToFeature(getGCloud(), pNativeValue);
                    }
                    GC.KeepAlive(this);
                }

                public virtual unsafe Double GetMeanDist2Cone(valradex.Data.Feature.IMFCone iCone)
                {
                    using (GCHandleScope hscope = new GCHandleScope(iCone))
                    {
                        valradex.Data.Feature.FCone* pNativeValue = iCone == null ? null : ((valradex.Data.Feature.FCone*)((IWrapper)iCone).get());
                        Double __ret = PointCloud.Data.Cloud.GCloud.GetMeanDist2Cone(getGCloud(), pNativeValue);
                        // Here KeepAlive runs inside the using block, before the result leaves it,
                        // so the same guarantee holds on the return path.
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public virtual unsafe UInt32 GetSplitEDataPartNumber()
                {
                    UInt32 __ret = PointCloud.Data.Cloud.GCloud.GetSplitEDataPartNumber(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe UInt32 GetSplitEDataColorTypes()
                {
                    UInt32 __ret = PointCloud.Data.Cloud.GCloud.GetSplitEDataColorTypes(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Int32 AddStripe(PointCloud.Scanner.IMStripeData iStripeData)
                {
                    using (GCHandleScope hscope = new GCHandleScope(iStripeData))
                    {
                        // The stripe data goes over as a native pointer, and the Int32 from
                        // GCloud.AddStripe is returned unchanged.
                        PointCloud.Scanner.StripeData* pNativeValue = iStripeData == null ? null : ((PointCloud.Scanner.StripeData*)((IWrapper)iStripeData).get());
                        Int32 __ret = PointCloud.Data.Cloud.GCloud.AddStripe(getGCloud(), pNativeValue);
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public virtual unsafe Boolean Compact(Boolean iIgnoreMemoryGain)
                {
                    Boolean __ret = PointCloud.Data.Cloud.GCloud.Compact(getGCloud(), iIgnoreMemoryGain);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe UInt64 MemoryGainedIfCompacted()
                {
                    UInt64 __ret = PointCloud.Data.Cloud.GCloud.MemoryGainedIfCompacted(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void OptimStructDisable()
                {
                    PointCloud.Data.Cloud.GCloud.OptimStructDisable(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Int32 GetOptimStructState()
                {
                    Int32 __ret = PointCloud.Data.Cloud.GCloud.GetOptimStructState(getGCloud());
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe Double NormalTableGetSize(Boolean iOption)
                {
                    Double __ret = PointCloud.Data.Cloud.GCloud.NormalTableGetSize(getGCloud(), iOption);
                    GC.KeepAlive(this);
                    return __ret;
                }

                public virtual unsafe void NormalTableReset()
                {
                    PointCloud.Data.Cloud.GCloud.NormalTableReset(getGCloud());

                    GC.KeepAlive(this);
                }

                public virtual unsafe Int32 NormalTableGetCloud(IMGCloud outCloud)
                {
                    using (GCHandleScope hscope = new GCHandleScope(outCloud))
                    {
                        // outCloud is converted like any input wrapper, so the native function
                        // receives its pointer, or null if outCloud is null.
                        PointCloud.Data.Cloud.GCloud* pNativeValue = outCloud == null ? null : ((PointCloud.Data.Cloud.GCloud*)((IWrapper)outCloud).get());
                        Int32 __ret = PointCloud.Data.Cloud.GCloud.NormalTableGetCloud(getGCloud(), pNativeValue);
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public virtual unsafe Int32 NoiseReductionSplit(UInt32 Threshold, IMGCloud GoodPoints, IMGCloud BadPoints)
                {
                    // Each output cloud gets its own scope, and the two are disposed in reverse
                    // order when the block ends. Either cloud may be null on its own, and both
                    // pointers follow Threshold in the native call.
                    using (GCHandleScope hscope = new GCHandleScope(GoodPoints), hscope2 = new GCHandleScope(BadPoints))
                    {
                        PointCloud.Data.Cloud.GCloud* inValue = GoodPoints == null ? null : ((PointCloud.Data.Cloud.GCloud*)((IWrapper)GoodPoints).get());
                        PointCloud.Data.Cloud.GCloud* pNativeValue = BadPoints == null ? null : ((PointCloud.Data.Cloud.GCloud*)((IWrapper)BadPoints).get());
                        Int32 __ret = PointCloud.Data.Cloud.GCloud.NoiseReductionSplit(getGCloud(), Threshold, inValue, pNativeValue);
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public override unsafe void* GetPointer()
                {
                    // Reads the pointer through CloudHandle.GetPointer and widens it to void* to
                    // match the MGComp override.
                    PointCloud.Data.Cloud.GCloud* __ret = m_GCloud.GetPointer();
                    GC.KeepAlive(this);
                    return (void*)__ret;
                }

                public override void releasePtr()
                {
                    // Only the handle is told to drop its pointer; nothing is disposed here.
                    m_GCloud.releasePtr();
                }

                public virtual unsafe PointCloud.Data.Cloud.GCloud* getGCloud()
                {
                    // This virtual cast is the single point every forwarding method uses, so an
                    // override changes the pointer all of them receive.
                    return ((PointCloud.Data.Cloud.GCloud*)GetPointer());
                }

                public override Boolean IsDisposed
                {
                    get
                    {
                        // The disposal state belongs to the handle, not to a field of this
                        // wrapper.
                        Boolean __ret = m_GCloud.IsDisposed();
                        GC.KeepAlive(this);
                        return __ret;
                    }
                }

                public static unsafe MGCloud GcNew(PointCloud.Data.Cloud.GCloud* pNative)
                {
                    // Wraps the given pointer through the constructor that takes a GCloud*.
                    MGCloud Temp0 = new MGCloud(pNative);
                    return Temp0;
                }

                public void NoOpCloud()
                {
                }

                [HandleProcessCorruptedStateExceptions]
                protected override void Dispose([MarshalAsAttribute(UnmanagedType.U1)] Boolean A_0)
                {
                    if (A_0)
                    {
                        // The finally makes m_GCloud.Dispose run even if base.Dispose(true)
                        // throws.
                        try
                        {
                            base.Dispose(true);
                        }
                        finally
                        {
                            m_GCloud.Dispose();
                        }
                    }
                    else
                    {
                        // When not disposing, only the base is called and m_GCloud is not touched
                        // here.
                        base.Dispose(false);
                    }
                }
            }
        }
    }
}
