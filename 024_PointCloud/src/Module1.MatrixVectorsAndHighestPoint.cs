/*
 * Routes several contour feature computations to a mesh or a point-cloud overload, and supplies
 * the pointer-level helpers that their native containers rely on. Each Compute method first tests
 * the input's Reference for a mesh, unwraps it through PointCloud.IWrapper.get() to a native
 * pointer, and passes that pointer on with the output block. Otherwise a second method tries the
 * point-cloud case and leaves the output block untouched if that also fails. Execute helpers
 * reinterpret a container as its Output and hand it to a disposer, so each Output has to begin at
 * its container's address. The remaining helpers treat storage records as a leading pointer field
 * whose address doubles as the allocator address: they read it, set it, swap it between records,
 * double capacities and step an iterator over Matrix3x4 elements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

#nullable disable

internal partial class Module1
{
    /// <summary>
    /// Native cdecl entry that copies the allocator at source into target and returns a pointer.
    /// The ConstructFrom helpers below call it on the record's own address before they write their
    /// pointer there. The pointer store comes second, so once those helpers return, the record's
    /// first eight bytes hold the pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe eastl.allocator* CopyAllocator(eastl.allocator* target, eastl.allocator* source);

    /// <summary>
    /// Sized release of a native block. It is declared unmanaged with PreserveSig, so the signature
    /// is used exactly as written, with no return-value translation.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer, ulong size);

    /// <summary>
    /// Native cdecl copy of one FSurfacePoint into another. CopySurfacePoint reaches it by
    /// reinterpreting a SurfacePointStore as an FSurfacePoint, which relies on the two sharing a
    /// layout at offset zero.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe valradex.Data.Feature.FSurfacePoint* CopySurfacePointNative(valradex.Data.Feature.FSurfacePoint* target, valradex.Data.Feature.FSurfacePoint* source);

    /// <summary>
    /// Native cdecl initialiser that builds an allocator in place at target from a name passed as a
    /// signed-byte pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe eastl.allocator* ConstructAllocator(eastl.allocator* target, sbyte* name);

    /// <summary>
    /// Returns its argument unchanged, with no null check. The other Identity overloads for
    /// pointers and plain values in this class behave the same way, so a null pointer passed in
    /// comes back as null.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* Identity(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* value)
    {
        return value;
    }

    /// <summary>
    /// Placement release paired with the PlacementNew overload that takes the same tag type. It
    /// does nothing, so the memory at place stays owned by whoever supplied it.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, ShapePointBdScope.__clr_placement_new_t tag)
    {
    }

    internal static unsafe eastl.AdditionalEdgeOutputStore* Identity(eastl.AdditionalEdgeOutputStore* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the store's first pointer-sized field and returns it as the first element pointer.
    /// There is no null or bounds check, so callers must know the store holds a valid address
    /// there.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* LoadNamedSurfaceOutput(eastl.NamedSurfaceOutputStore* a)
    {
        return *(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput**)a;
    }

    /// <summary>
    /// Converts the native-side name value to the managed-side type of the same name with one
    /// explicit cast. The Identity2 to Identity8 overloads for surface, section and edge names do
    /// exactly the same conversion.
    /// </summary>
    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName* Identity(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.AdditionalPointOnSurfaceOutput* Identity(valradex.AutomotiveFeature.Data.AdditionalPointOnSurfaceOutput* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* Identity(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* _Arg)
    {
        return _Arg;
    }

    internal static unsafe eastl.NamedSurfaceOutputStore* Identity(eastl.NamedSurfaceOutputStore* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Section-output counterpart of LoadNamedSurfaceOutput. It dereferences the store's leading
    /// field as the element pointer, without checks.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* LoadNamedSectionOutput(eastl.NamedSectionOutputStore* a)
    {
        return *(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput**)a;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName* Identity(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.AdditionalPointOnSectionOutput* Identity(valradex.AutomotiveFeature.Data.AdditionalPointOnSectionOutput* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* Identity(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* _Arg)
    {
        return _Arg;
    }

    internal static unsafe eastl.NamedSectionOutputStore* Identity(eastl.NamedSectionOutputStore* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Edge-output counterpart of LoadNamedSurfaceOutput. The store's first eight bytes are taken
    /// as the pointer to its first named edge output.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* LoadNamedEdgeOutput(eastl.NamedEdgeOutputStore* a)
    {
        return *(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput**)a;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName* Identity(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reinterprets the point as a pointer to its first double. Reading consecutive doubles from
    /// the result walks the point's fields in memory order.
    /// </summary>
    internal static unsafe double* AsDoublePtr(valradex.Math.Algebra.GPointDouble* a)
    {
        return (double*)a;
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* Identity(valradex.Math.Algebra.GPointDouble* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* Identity2(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* _Arg)
    {
        return _Arg;
    }

    internal static unsafe eastl.NamedEdgeOutputStore* Identity(eastl.NamedEdgeOutputStore* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement allocation: no memory is obtained and size is not checked. The caller's _Where is
    /// returned, so the object is built in storage the caller already owns and must keep alive.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ShapePointBdScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Treats the container address as the address of its ShapePointBdNative.Output and passes it
    /// to the disposer. This holds only while that Output is the container's first member.
    /// </summary>
    internal static unsafe void ExecuteShapePointOutput(valradex.Container.ShapePointBdContainer* a)
    {
        DisposeShapePointBdOutput(((valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBdNative.Output*)a));
    }

    /// <summary>
    /// Mesh branch first. The IMMesh is cast to PointCloud.IWrapper, which throws
    /// InvalidCastException if the object does not implement that interface, and get() yields the
    /// native Mesh pointer. A null Reference fails the pattern test and falls through to the
    /// point-cloud method.
    /// </summary>
    internal static unsafe void ComputeShapePointBD(belleLix.AutomotiveFeature.Contour.ShapePoint.BD.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            // Fallback for anything that is not a mesh, including a null Reference. That method
            // acts only when Reference is a point cloud.
            ComputePointCloudShapePoint(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBdNative.Output* Identity(valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBdNative.Output* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ComputePointCloudShapePoint(belleLix.AutomotiveFeature.Contour.ShapePoint.BD.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe void delete(void* pointer, void* place, HighestPointBfScope.__clr_placement_new_t tag)
    {
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity2(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity2(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity2(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, HighestPointBfScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Same container-to-Output reinterpretation as ExecuteShapePointOutput, here for the
    /// HighestPoint BF output.
    /// </summary>
    internal static unsafe void ExecuteHighestPointBF(valradex.Container.HighestPointBfContainer* a)
    {
        DisposeHighestPointBfOutput(((valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBfNative.Output*)a));
    }

    /// <summary>
    /// Mesh-or-cloud dispatch for the BF variant. It follows the same order as ComputeShapePointBD:
    /// a mesh is handled here, and everything else goes to ComputeHighestPointBFCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBF(belleLix.AutomotiveFeature.Contour.HighestPoint.BF.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeHighestPointBFCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBfNative.Output* Identity2(valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBfNative.Output* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ComputeHighestPointBFCloud(belleLix.AutomotiveFeature.Contour.HighestPoint.BF.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe void delete(void* pointer, void* place, HighestPointBhScope.__clr_placement_new_t tag)
    {
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity3(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity3(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity3(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, HighestPointBhScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes the BH output by viewing the container's start as HighestPointBhNative.Output.
    /// </summary>
    internal static unsafe void ExecuteHighestPointBH(valradex.Container.HighestPointBhContainer* a)
    {
        DisposeHighestPointBhOutput(((valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBhNative.Output*)a));
    }

    /// <summary>
    /// Dispatch for the BH variant. A mesh is unwrapped here; any other reference, null included,
    /// is passed to ComputeHighestPointBHCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBH(belleLix.AutomotiveFeature.Contour.HighestPoint.BH.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeHighestPointBHCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBhNative.Output* Identity3(valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBhNative.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies b into the store by reinterpreting the store as an FSurfacePoint. The native copy's
    /// returned pointer is discarded.
    /// </summary>
    internal static unsafe void CopySurfacePoint(eastl.SurfacePointStore* a, valradex.Data.Feature.FSurfacePoint* b)
    {
        CopySurfacePointNative((valradex.Data.Feature.FSurfacePoint*)a, b);
    }

    /// <summary>
    /// Point-cloud branch for BH, with the same silent no-op when Reference is not an IMPointCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBHCloud(belleLix.AutomotiveFeature.Contour.HighestPoint.BH.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe valradex.Data.Feature.FSurfacePoint* Identity(valradex.Data.Feature.FSurfacePoint* x)
    {
        return x;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity4(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity4(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity4(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void delete(void* pointer, void* place, TrimBkScope.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, TrimBkScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes the Trim BK output, which is assumed to sit at offset zero of its container.
    /// </summary>
    internal static unsafe void ExecuteTrimBK(valradex.Container.TrimBkContainer* a)
    {
        DisposeTrimBkOutput(((valradex.AutomotiveFeature.Contour.Trim.TrimBkNative.Output*)a));
    }

    /// <summary>
    /// Dispatch for Trim BK. It is the same two-step test as the HighestPoint variants: mesh first,
    /// then point cloud through ComputeTrimBKCloud.
    /// </summary>
    internal static unsafe void ComputeTrimBK(belleLix.AutomotiveFeature.Contour.Trim.BK.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeTrimBKCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.Trim.TrimBkNative.Output* Identity4(valradex.AutomotiveFeature.Contour.Trim.TrimBkNative.Output* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ComputeTrimBKCloud(belleLix.AutomotiveFeature.Contour.Trim.BK.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe void delete(void* pointer, void* place, HighestPointBmScope.__clr_placement_new_t tag)
    {
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity5(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity5(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity5(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, HighestPointBmScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes the BM output through the same offset-zero reinterpretation.
    /// </summary>
    internal static unsafe void ExecuteHighestPointBM(valradex.Container.HighestPointBmContainer* a)
    {
        DisposeHighestPointBmOutput(((valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBmNative.Output*)a));
    }

    /// <summary>
    /// Dispatch for BM. A mesh is unwrapped through IWrapper.get(), and everything else falls
    /// through to ComputeHighestPointBMCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBM(belleLix.AutomotiveFeature.Contour.HighestPoint.BM.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeHighestPointBMCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBmNative.Output* Identity5(valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBmNative.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Point-cloud branch for BM. It acts only when Reference is an IMPointCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBMCloud(belleLix.AutomotiveFeature.Contour.HighestPoint.BM.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe void delete(void* pointer, void* place, HighestPointBnScope.__clr_placement_new_t tag)
    {
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity6(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity6(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity6(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, HighestPointBnScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes the BN output via its container's address.
    /// </summary>
    internal static unsafe void ExecuteHighestPointBN(valradex.Container.HighestPointBnContainer* a)
    {
        DisposeHighestPointBnOutput(((valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBnNative.Output*)a));
    }

    /// <summary>
    /// Dispatch for BN, following the mesh-then-cloud order shared by every Compute method here.
    /// </summary>
    internal static unsafe void ComputeHighestPointBN(belleLix.AutomotiveFeature.Contour.HighestPoint.BN.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeHighestPointBNCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBnNative.Output* Identity6(valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBnNative.Output* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ComputeHighestPointBNCloud(belleLix.AutomotiveFeature.Contour.HighestPoint.BN.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static unsafe void delete(void* pointer, void* place, HighestPointBpScope.__clr_placement_new_t tag)
    {
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity7(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity7(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity7(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, HighestPointBpScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes the BP output via its container's address.
    /// </summary>
    internal static unsafe void ExecuteHighestPointBP(valradex.Container.HighestPointBpContainer* a)
    {
        DisposeHighestPointBpOutput(((valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBpNative.Output*)a));
    }

    /// <summary>
    /// Dispatch for BP. A mesh reference is handled directly; any other goes to
    /// ComputeHighestPointBPCloud.
    /// </summary>
    internal static unsafe void ComputeHighestPointBP(belleLix.AutomotiveFeature.Contour.HighestPoint.BP.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh iMMesh)
        {
            ComputeFromMesh(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)iMMesh).get());
        }
        else
        {
            ComputeHighestPointBPCloud(iData, @out);
        }
    }

    internal static unsafe valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBpNative.Output* Identity7(valradex.AutomotiveFeature.Contour.HighestPoint.HighestPointBpNative.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Point-cloud branch for BP, with the same fall-through behaviour as the other cloud methods.
    /// </summary>
    internal static unsafe void ComputeHighestPointBPCloud(belleLix.AutomotiveFeature.Contour.HighestPoint.BP.Input iData, eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud iMPointCloud)
        {
            ComputeFromPointCloud(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)iMPointCloud).get());
        }
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName Identity8(valradex.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSurfaceOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName Identity8(valradex.AutomotiveFeature.Data.OptionalPointOnSectionOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalPointOnSectionOutputName)iVal;
    }

    internal static belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName Identity8(valradex.AutomotiveFeature.Data.OptionalEdgePointOutputName iVal)
    {
        return (belleLix.AutomotiveFeature.Data.OptionalEdgePointOutputName)iVal;
    }

    internal static unsafe void delete(void* pointer, void* place, BestFitScope.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, BestFitScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Disposes a BestFit output viewed from the start of its container.
    /// </summary>
    internal static unsafe void ExecuteBestFit(valradex.Container.BestFitContainer* a)
    {
        DisposeBestFitOutput(((valradex.Algo.Registration.BestFit.Output*)a));
    }

    /// <summary>
    /// Reinterprets the block as a multiline store and resets it. The block and the store must
    /// share a layout from offset zero.
    /// </summary>
    internal static unsafe void ResetVectorStorage(eastl.NodeBlock24Alt* a)
    {
        ResetMultilineStore(((eastl.EastlMultilineStore*)a));
    }

    /// <summary>
    /// Reads the base address from the block's first eight bytes and adds n times 8 bytes. For
    /// example, n = 3 with base B gives B + 24, the fourth double. There is no bounds check, and in
    /// the default unchecked context n at or above 2^61 wraps the byte offset.
    /// </summary>
    internal static unsafe double* OffsetDoubleAt(eastl.NodeBlock24Alt* a, ulong n)
    {
        return (double*)((long)(n * 8ul) + *(long*)a);
    }

    /// <summary>
    /// Resets the list base in place and returns the same pointer, so a caller can reset and use
    /// the record in one expression.
    /// </summary>
    internal static unsafe eastl.Record74* ResetAndReturn(eastl.Record74* a)
    {
        ResetListBase(((eastl.ListBase*)a));
        return a;
    }

    /// <summary>
    /// Vector-base counterpart of the overload above: it resets, then returns the unchanged
    /// address.
    /// </summary>
    internal static unsafe eastl.NodeBlock24* ResetAndReturn(eastl.NodeBlock24* a)
    {
        ResetVectorBase(((eastl.VectorBase*)a));
        return a;
    }

    /// <summary>
    /// Releases the vector storage through its VectorBase view; the NodeBlock24 itself is not freed
    /// here.
    /// </summary>
    internal static unsafe void ReleaseStorage(eastl.NodeBlock24* a)
    {
        ReleaseVectorBase(((eastl.VectorBase*)a));
    }

    /// <summary>
    /// The block's first field holds the Matrix3x4 element pointer, and this returns that pointer
    /// as stored.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4* LoadMatrixPtr(eastl.NodeBlock24* a)
    {
        return *(valradex.Math.Algebra.Matrix3x4**)a;
    }

    internal static unsafe eastl.NodeBlock24* Identity(eastl.NodeBlock24* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4* Identity(valradex.Math.Algebra.Matrix3x4* _Arg)
    {
        return _Arg;
    }

    internal static unsafe eastl.NodeBlock24Alt* Identity(eastl.NodeBlock24Alt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.Algo.Registration.BestFit.Output* Identity8(valradex.Algo.Registration.BestFit.Output* _Arg)
    {
        return _Arg;
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* Identity2(valradex.Math.Algebra.GPointDouble* x)
    {
        return x;
    }

    /// <summary>
    /// Returns the record's own address as an allocator pointer. Each AsAllocator and AsAllocator2
    /// overload does this for its record type, so the allocator view and the pointer-field view
    /// (AsMatrixPtrPtr, AsDoublePtrPtr, AsPtrPtr) refer to the same address.
    /// </summary>
    internal static unsafe eastl.allocator* AsAllocator(eastl.DoubleStoragePair* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.allocator* AsAllocator(eastl.Record05* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.allocator* AsAllocator2(eastl.Record05* a)
    {
        return (eastl.allocator*)a;
    }

    /// <summary>
    /// Gives the address of the record's leading Matrix3x4 pointer. Writing through it replaces the
    /// element pointer that LoadMatrixPtr-style reads see.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4** AsMatrixPtrPtr(eastl.Record05* a)
    {
        return (valradex.Math.Algebra.Matrix3x4**)a;
    }

    internal static unsafe eastl.allocator* AsAllocator(eastl.Record10* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.allocator* AsAllocator(eastl.Record40* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.allocator* AsAllocator2(eastl.Record40* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4** AsMatrixPtrPtr(eastl.Record40* a)
    {
        return (valradex.Math.Algebra.Matrix3x4**)a;
    }

    /// <summary>
    /// Does nothing with the range [first, last). The doubles are left as they are, and freeing the
    /// storage is not done here.
    /// </summary>
    internal static unsafe void DestroyDoubleRange(double* first, double* last)
    {
    }

    /// <summary>
    /// Forwards to CopyMatrixRangeCore and returns whatever result pointer that call produces,
    /// usually read as the end of the written range.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4* CopyMatrixRange(valradex.Math.Algebra.Matrix3x4* first, valradex.Math.Algebra.Matrix3x4* last, valradex.Math.Algebra.Matrix3x4* result)
    {
        return CopyMatrixRangeCore(first, last, result);
    }

    /// <summary>
    /// Leaves the Matrix3x4 range untouched; it performs no per-element cleanup.
    /// </summary>
    internal static unsafe void DestroyMatrixRange(valradex.Math.Algebra.Matrix3x4* first, valradex.Math.Algebra.Matrix3x4* last)
    {
    }

    /// <summary>
    /// Copies the allocator into the pair's start, then stores x at the same address. The order
    /// matters: reversing it would let the allocator copy overwrite the pointer.
    /// </summary>
    internal static unsafe eastl.NodeStoragePair* ConstructFromPointer(eastl.NodeStoragePair* a, eastl.Record71* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(eastl.Record71**)a = x;
        return a;
    }

    /// <summary>
    /// Same allocator-then-pointer sequence as ConstructFromPointer, storing a double pointer.
    /// </summary>
    internal static unsafe eastl.DoubleStoragePair* ConstructFromDoublePtr(eastl.DoubleStoragePair* a, double* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(double**)a = x;
        return a;
    }

    /// <summary>
    /// Copies only the allocator. The record's pointer field receives no value here, so it must be
    /// set before it is read.
    /// </summary>
    internal static unsafe eastl.Record05* ConstructEmpty(eastl.Record05* a, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        return a;
    }

    /// <summary>
    /// Allocator copy followed by storing the Matrix3x4 pointer at offset zero, returning the
    /// record for chaining.
    /// </summary>
    internal static unsafe eastl.Record05* ConstructFromMatrixPtr(eastl.Record05* a, valradex.Math.Algebra.Matrix3x4* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(valradex.Math.Algebra.Matrix3x4**)a = x;
        return a;
    }

    internal static unsafe eastl.allocator* AsAllocator(eastl.NodeStoragePair* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.Record71** AsPtrPtr(eastl.NodeStoragePair* a)
    {
        return (eastl.Record71**)a;
    }

    /// <summary>
    /// Record16 version of the allocator-then-pointer constructor.
    /// </summary>
    internal static unsafe eastl.Record16* ConstructFromPointer(eastl.Record16* a, eastl.Record71* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(eastl.Record71**)a = x;
        return a;
    }

    internal static unsafe double** AsDoublePtrPtr(eastl.DoubleStoragePair* a)
    {
        return (double**)a;
    }

    /// <summary>
    /// Record10 version of ConstructFromDoublePtr; the stored double pointer ends up in the first
    /// eight bytes.
    /// </summary>
    internal static unsafe eastl.Record10* ConstructFromDoublePtr(eastl.Record10* a, double* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(double**)a = x;
        return a;
    }

    /// <summary>
    /// Record40 version of ConstructEmpty. As with Record05, the pointer field is left unassigned.
    /// </summary>
    internal static unsafe eastl.Record40* ConstructEmpty(eastl.Record40* a, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        return a;
    }

    internal static unsafe eastl.Record40* ConstructFromMatrixPtr(eastl.Record40* a, valradex.Math.Algebra.Matrix3x4* x, eastl.allocator* y)
    {
        CopyAllocator((eastl.allocator*)a, y);
        *(valradex.Math.Algebra.Matrix3x4**)a = x;
        return a;
    }

    internal static unsafe eastl.allocator* AsAllocator(eastl.Record16* a)
    {
        return (eastl.allocator*)a;
    }

    internal static unsafe eastl.Record71** AsPtrPtr(eastl.Record16* a)
    {
        return (eastl.Record71**)a;
    }

    internal static unsafe double** AsDoublePtrPtr(eastl.Record10* a)
    {
        return (double**)a;
    }

    /// <summary>
    /// Doubles a non-zero capacity and turns zero into one, so growth runs 0, 1, 2, 4, 8 and so on.
    /// With unchecked ulong arithmetic, a capacity of 2^63 or more doubles past the range and
    /// wraps, 2^63 giving 0.
    /// </summary>
    internal static unsafe ulong GrowCapacity(eastl.VectorBase* a, ulong currentCapacity)
    {
        ulong iReturn;
        if (currentCapacity > 0ul)
        {
            iReturn = currentCapacity * 2ul;
        }
        else
        {
            iReturn = 1ul;
        }

        return iReturn;
    }

    /// <summary>
    /// Exchanges two double pointers through a temporary. Only the pointer values move; the arrays
    /// they address stay where they are.
    /// </summary>
    internal static unsafe void SwapDoublePtrs(double** a, double** b)
    {
        double* iTemp = *a;
        *a = *b;
        *b = iTemp;
    }

    /// <summary>
    /// Swaps just the leading double pointer of two pairs. Any allocator state or other fields in
    /// the pairs keep their original owners.
    /// </summary>
    internal static unsafe void SwapDoubleVectors(eastl.DoubleStoragePair* x, eastl.DoubleStoragePair* y)
    {
        double* iTemp = *(double**)x;
        *(double**)x = *(double**)y;
        *(double**)y = iTemp;
    }

    internal static unsafe void SwapMatrixPtrs(valradex.Math.Algebra.Matrix3x4** a, valradex.Math.Algebra.Matrix3x4** b)
    {
        valradex.Math.Algebra.Matrix3x4* iTemp = *a;
        *a = *b;
        *b = iTemp;
    }

    /// <summary>
    /// Swaps the leading Matrix3x4 pointer of two Record05 records. Other fields are not exchanged.
    /// </summary>
    internal static unsafe void SwapMatrixVectors(eastl.Record05* x, eastl.Record05* y)
    {
        valradex.Math.Algebra.Matrix3x4* iTemp = *(valradex.Math.Algebra.Matrix3x4**)x;
        *(valradex.Math.Algebra.Matrix3x4**)x = *(valradex.Math.Algebra.Matrix3x4**)y;
        *(valradex.Math.Algebra.Matrix3x4**)y = iTemp;
    }

    /// <summary>
    /// Allocator-taking overload that also does nothing to the doubles in the range.
    /// </summary>
    internal static unsafe void DestroyDoubleRange(double* first, double* last, eastl.Allocator allocator)
    {
    }

    internal static unsafe void DestroyMatrixRange(valradex.Math.Algebra.Matrix3x4* first, valradex.Math.Algebra.Matrix3x4* last, eastl.Allocator allocator)
    {
    }

    /// <summary>
    /// Forwards to CopyMatrixRangeCore2 and returns its result unchanged.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4* CopyMatrixRange2(valradex.Math.Algebra.Matrix3x4* first, valradex.Math.Algebra.Matrix3x4* last, valradex.Math.Algebra.Matrix3x4* dest)
    {
        return CopyMatrixRangeCore2(first, last, dest);
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4* Identity2(valradex.Math.Algebra.Matrix3x4* x)
    {
        return x;
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* Identity3(valradex.Math.Algebra.GPointDouble* x)
    {
        return x;
    }

    internal static unsafe void SwapDoubleVectors2(eastl.DoubleStoragePair* a, eastl.DoubleStoragePair* y)
    {
        double* iTemp = *(double**)a;
        *(double**)a = *(double**)y;
        *(double**)y = iTemp;
    }

    internal static unsafe void SwapMatrixVectors2(eastl.Record05* a, eastl.Record05* y)
    {
        valradex.Math.Algebra.Matrix3x4* iTemp = *(valradex.Math.Algebra.Matrix3x4**)a;
        *(valradex.Math.Algebra.Matrix3x4**)a = *(valradex.Math.Algebra.Matrix3x4**)y;
        *(valradex.Math.Algebra.Matrix3x4**)y = iTemp;
    }

    /// <summary>
    /// Exchanges the double pointer at offset zero between a Record10 and a DoubleStoragePair. It
    /// works only because both begin with that pointer.
    /// </summary>
    internal static unsafe void SwapMixedVectors(eastl.Record10* a, eastl.DoubleStoragePair* y)
    {
        double* iTemp = *(double**)a;
        *(double**)a = *(double**)y;
        *(double**)y = iTemp;
    }

    /// <summary>
    /// Matrix version of the mixed swap between a Record40 and a Record05, each led by a Matrix3x4
    /// pointer.
    /// </summary>
    internal static unsafe void SwapMixedVectors(eastl.Record40* a, eastl.Record05* y)
    {
        valradex.Math.Algebra.Matrix3x4* iTemp = *(valradex.Math.Algebra.Matrix3x4**)a;
        *(valradex.Math.Algebra.Matrix3x4**)a = *(valradex.Math.Algebra.Matrix3x4**)y;
        *(valradex.Math.Algebra.Matrix3x4**)y = iTemp;
    }

    internal static unsafe double** Identity(double** x)
    {
        return x;
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4** Identity(valradex.Math.Algebra.Matrix3x4** x)
    {
        return x;
    }

    internal static unsafe void SwapDoublePtrs2(double** t1, double** t2)
    {
        double* iTemp = *t1;
        *t1 = *t2;
        *t2 = iTemp;
    }

    internal static unsafe void SwapMatrixPtrs2(valradex.Math.Algebra.Matrix3x4** t1, valradex.Math.Algebra.Matrix3x4** t2)
    {
        valradex.Math.Algebra.Matrix3x4* iTemp = *t1;
        *t1 = *t2;
        *t2 = iTemp;
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4* Identity3(valradex.Math.Algebra.Matrix3x4* value)
    {
        return value;
    }

    /// <summary>
    /// Makes the record act as an iterator positioned at i by storing i in its only read field.
    /// SetMatrixPtr2 does the same.
    /// </summary>
    internal static unsafe eastl.Record57* SetMatrixPtr(eastl.Record57* a, valradex.Math.Algebra.Matrix3x4* i)
    {
        *(valradex.Math.Algebra.Matrix3x4**)a = i;
        return a;
    }

    /// <summary>
    /// Copies the iterator range [first, last) into result by passing both iterators by value to
    /// CopyMatrixIteratorRange, and returns that function's result.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4* CopyMatrixRange(eastl.Record57 first, eastl.Record57 last, valradex.Math.Algebra.Matrix3x4* result)
    {
        return CopyMatrixIteratorRange(first, last, result);
    }

    internal static unsafe eastl.Record57* SetMatrixPtr2(eastl.Record57* a, valradex.Math.Algebra.Matrix3x4* mi)
    {
        *(valradex.Math.Algebra.Matrix3x4**)a = mi;
        return a;
    }

    /// <summary>
    /// Moves the stored address forward by 96 bytes, the stride this iterator uses per element.
    /// After k calls it sits 96·k bytes past its start; for example, two calls give +192.
    /// </summary>
    internal static unsafe eastl.Record57* AdvanceMatrixIterator(eastl.Record57* a)
    {
        *(long*)a = *(long*)a + 96L;
        return a;
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x4* GetMatrixPtr(eastl.Record57* a)
    {
        return *(valradex.Math.Algebra.Matrix3x4**)a;
    }

    /// <summary>
    /// Iterators differ when their stored addresses differ; nothing else is compared. The result is
    /// marshalled as a one-byte boolean.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqual(eastl.Record57* a, eastl.Record57* b)
    {
        return *(long*)a != *(long*)b;
    }

    /// <summary>
    /// Equality of two iterators means identical stored addresses, the exact negation of
    /// IsNotEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(eastl.Record57* a, eastl.Record57* b)
    {
        return *(long*)a == *(long*)b;
    }

    /// <summary>
    /// Returns the iterator's current element pointer, the same value GetMatrixPtr reads.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.Matrix3x4* GetMatrixPtr2(eastl.Record57* a)
    {
        return *(valradex.Math.Algebra.Matrix3x4**)a;
    }

    internal static unsafe void delete(void* pointer, void* place, BestLineScope.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, BestLineScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe double* Identity(double* _Arg)
    {
        return _Arg;
    }

    internal static double Identity(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Disposes a BestLineFromCloud output, which is assumed to start at its container's address.
    /// </summary>
    internal static unsafe void ExecuteBestLineFromCloud(valradex.Container.BestLineFromCloudContainer* a)
    {
        DisposeBestLineFromCloudOutput(((valradex.Algo.Approximation.BestLineFromCloud.Output*)a));
    }

    internal static unsafe valradex.Algo.Approximation.BestLineFromCloud.Output* Identity9(valradex.Algo.Approximation.BestLineFromCloud.Output* _Arg)
    {
        return _Arg;
    }

    internal static double Identity2(double iVal)
    {
        return iVal;
    }

    internal static unsafe void delete(void* pointer, void* place, FeatureParametersScope.__clr_placement_new_t tag)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, FeatureParametersScope.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Releases the FeatureCommonParameters part by viewing the planar parameters through it. This
    /// relies on that part being at offset zero.
    /// </summary>
    internal static unsafe void ConvertToFeatureCommonParameters(valradex.AutomotiveFeature.Data.MeasurablePlanarParameters* a)
    {
        ReleaseFeatureCommonParameters(((valradex.AutomotiveFeature.Data.FeatureCommonParameters*)a));
    }

    /// <summary>
    /// Releases the AdditionalOutputBase view of the block, which must begin at the block's
    /// address.
    /// </summary>
    internal static unsafe void ConvertToInternalBuffer(eastl.NodeBlock137* a)
    {
        ReleaseAdditionalOutputBase(((eastl.Internal.AdditionalOutputBase*)a));
    }

    /// <summary>
    /// Releases the AdditionalOutput that the base pointer is reinterpreted as, so the base must
    /// sit at the start of that output.
    /// </summary>
    internal static unsafe void ConvertToAdditionalOutput(eastl.Internal.AdditionalOutputBase* a)
    {
        ReleaseAdditionalOutput(((valradex.AutomotiveFeature.Data.AdditionalOutput*)a));
    }
}
