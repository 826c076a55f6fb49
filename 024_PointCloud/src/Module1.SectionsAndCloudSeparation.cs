/*
 * Adapts native geometry objects for managed callers through thin static helpers on the partial
 * Module1 class. The circle-hole Fill methods come in pairs, one per input kind: each first tries
 * the input's Reference as a mesh and otherwise calls its point-cloud twin, so the mesh branch
 * always wins when both could apply. Many other helpers forward a reinterpreted pointer to a
 * shared routine. Destroy/Assign pairs for outputs that share a layout reuse the same routine, and
 * Swap helpers exchange the pointer stored in the first field of two records. No state is held
 * between calls; callers must pass valid, correctly typed pointers, because nothing here checks
 * them.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
internal partial class Module1
{
/// <summary>
/// Always calls nnc on a; then, only when bit 0 of A_0 is set, releases 136 bytes at a through
/// delete. For example, A_0 = 1 runs both steps, while A_0 = 0 or 2 runs only nnc. The original
/// pointer is returned in both cases, so a caller that asked for the release must not use the
/// result afterwards.
/// </summary>
internal static unsafe void* DestroyAdditionalOutput(global::valradex.AutomotiveFeature.Data.AdditionalOutput* a, uint A_0){global::Module1.nnc(a);if ((A_0 & 1)!=0)            global::Module1.delete(a, 136);return a;}
/// <summary>
/// Identity helper that returns its argument unchanged; it neither reads nor copies the pointed-to
/// data.
/// </summary>
internal static unsafe global::valradex.Data.Feature.FCircle* PassThroughFCircle(global::valradex.Data.Feature.FCircle* _Arg){return _Arg;}
/// <summary>
/// Identity helper: the same pointer comes back untouched.
/// </summary>
internal static unsafe global::eastl.NodeBlock137* PassThroughAvwPointer(global::eastl.NodeBlock137* _Arg){return _Arg;}
internal static unsafe void FillCAmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CAm.Input iData, global::eastl.NodeBlock40* @out)
{
    // The as cast yields null instead of throwing when Reference is not a mesh, and that null is
    // what routes control to the point-cloud branch.
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        // get() gives the raw object behind the managed wrapper, and mpv receives that pointer
        // together with @out.
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        // Delegating keeps the point-cloud test in one method, so the mesh check always takes
        // priority over the cloud check.
        global::Module1.FillCAmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the measurable A output pointer.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleAMeasurable.Output* PassThroughCAmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleAMeasurable.Output* _Arg){return _Arg;}
/// <summary>
/// Returns value unchanged.
/// </summary>
internal static unsafe global::eastl.awa.type* PassThroughAwaType(global::eastl.awa.type* value){return value;}
internal static unsafe global::valradex.AutomotiveFeature.Data.AdditionalOutput* PassThroughAdditionalOutput(global::valradex.AutomotiveFeature.Data.AdditionalOutput* x){return x;}
/// <summary>
/// Same identity behaviour as PassThroughAwaType, for the same pointer type.
/// </summary>
internal static unsafe global::eastl.awa.type* PassThroughAwaTypeAlt(global::eastl.awa.type* value){return value;}
internal static unsafe void FillCAmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CAm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Returns iVal unchanged, with no rounding or range check.
/// </summary>
internal static double ReturnDoubleA(double iVal){return iVal;}
/// <summary>
/// Treats the measurable parameters as the common-parameters type by casting the pointer, so nng
/// works on the leading part of the same object and nothing is copied.
/// </summary>
internal static unsafe void ResetMeasurableParameters(global::valradex.AutomotiveFeature.Data.MeasurableParameters* a){global::Module1.nng((global::valradex.AutomotiveFeature.Data.FeatureCommonParameters*)a);}
internal static unsafe void FillCAnmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CAnm.Input iData, global::eastl.NodeBlock40* @out)
{
    // A null from this cast sends control to FillCAnmFromPointCloud.
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        global::Module1.FillCAnmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the non-measurable A output.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleANonMeasurable.Output* PassThroughCAnmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleANonMeasurable.Output* _Arg){return _Arg;}
internal static unsafe void FillCAnmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CAnm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Same cast-and-forward to nng as ResetMeasurableParameters, here for the non-measurable parameter
/// block.
/// </summary>
internal static unsafe void ResetNonMeasurableParameters(global::valradex.AutomotiveFeature.Data.NonMeasurableParameters* a){global::Module1.nng((global::valradex.AutomotiveFeature.Data.FeatureCommonParameters*)a);}
/// <summary>
/// Returns iVal unchanged.
/// </summary>
internal static double ReturnDoubleB(double iVal){return iVal;}
/// <summary>
/// Mesh-first dispatch for the B measurable input, falling back to FillCBmFromPointCloud.
/// </summary>
internal static unsafe void FillCBmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CBm.Input iData, global::eastl.NodeBlock40* @out)
{
    // A null here means the reference is not a mesh.
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        global::Module1.FillCBmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the measurable B output.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleBMeasurable.Output* PassThroughCBmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleBMeasurable.Output* _Arg){return _Arg;}
/// <summary>
/// Point-cloud stage for the B measurable input; a non-cloud reference writes nothing.
/// </summary>
internal static unsafe void FillCBmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CBm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Returns iVal unchanged.
/// </summary>
internal static double ReturnDoubleC(double iVal){return iVal;}
/// <summary>
/// Mesh-first dispatch for the B non-measurable input, with the cloud fallback in
/// FillCBnmFromPointCloud.
/// </summary>
internal static unsafe void FillCBnmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CBnm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        global::Module1.FillCBnmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the non-measurable B output.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleBNonMeasurable.Output* PassThroughCBnmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleBNonMeasurable.Output* _Arg){return _Arg;}
internal static unsafe void FillCBnmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CBnm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Returns iVal unchanged.
/// </summary>
internal static double ReturnDoubleD(double iVal){return iVal;}
/// <summary>
/// Mesh-first dispatch for the D measurable input, deferring to FillCDmFromPointCloud.
/// </summary>
internal static unsafe void FillCDmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CDm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        global::Module1.FillCDmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the measurable D output.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleDMeasurable.Output* PassThroughCDmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleDMeasurable.Output* _Arg){return _Arg;}
internal static unsafe void FillCDmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CDm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Returns iVal unchanged.
/// </summary>
internal static double ReturnDoubleE(double iVal){return iVal;}
/// <summary>
/// Mesh-first dispatch for the D non-measurable input, deferring to FillCDnmFromPointCloud.
/// </summary>
internal static unsafe void FillCDnmFromMeshOrCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CDnm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Surface.IMMesh);
    if (_Reference != null)
    {
        global::Module1.mpv(@out, (global::valradex.Data.Surface.Mesh*)_Reference.@get());
    }
    else
    {
        global::Module1.FillCDnmFromPointCloud(iData, @out);
    }
}
/// <summary>
/// Identity helper for the non-measurable D output.
/// </summary>
internal static unsafe global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleDNonMeasurable.Output* PassThroughCDnmOutput(global::Geometry.AutomotiveFeature.Circle.Hole.CircleHoleDNonMeasurable.Output* _Arg){return _Arg;}
internal static unsafe void FillCDnmFromPointCloud(global::belleLix.AutomotiveFeature.Circle.Hole.CDnm.Input iData, global::eastl.NodeBlock40* @out)
{
    var _Reference = (iData.Reference as global::valradex.Data.Cloud.IMPointCloud);
    if (_Reference != null)
        global::Module1.mqi(@out, (global::valradex.Data.Cloud.PointCloud*)_Reference.@get());
}
/// <summary>
/// Returns iVal unchanged.
/// </summary>
internal static double ReturnDoubleF(double iVal){return iVal;}
/// <summary>
/// Reinterprets the chain-multiline output as the shared record type and hands it to lgc, the same
/// routine the other record-shaped outputs below use.
/// </summary>
internal static unsafe void DestroyChainMultilines(global::valradex.Algo.Fusion.ChainMultilines.Output* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
/// <summary>
/// Container variant: the same lgc call on the same reinterpreted layout.
/// </summary>
internal static unsafe void DestroyChainMultilinesContainer(global::valradex.Container.awg* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
/// <summary>
/// Passes destination a and source A_0 to vgg under the shared record view and returns a, so calls
/// can be chained like an assignment operator.
/// </summary>
internal static unsafe global::valradex.Algo.Fusion.ChainMultilines.Output* AssignChainMultilines(global::valradex.Algo.Fusion.ChainMultilines.Output* a, global::valradex.Algo.Fusion.ChainMultilines.Output* A_0){global::Module1.vgg((global::eastl.EastlRecordOne*)a, (global::eastl.EastlRecordOne*)A_0);return a;}
internal static unsafe global::valradex.Algo.Fusion.ChainMultilines.Output* PassThroughChainMultilines(global::valradex.Algo.Fusion.ChainMultilines.Output* _Arg){return _Arg;}
/// <summary>
/// Returns the start of a viewed as an allocator; no offset is added, so the allocator view begins
/// at the object's first byte.
/// </summary>
internal static unsafe global::eastl.allocator* GetAllocatorAqb(global::eastl.aqb* a){return (global::eastl.allocator*)a;}
/// <summary>
/// Same zero-offset reinterpretation as GetAllocatorAqb, for a different record type.
/// </summary>
internal static unsafe global::eastl.allocator* GetAllocatorAqc(global::eastl.Record34* a){return (global::eastl.allocator*)a;}
/// <summary>
/// Forwards first, last and result to nqn unchanged and returns whatever pointer nqn returns, so
/// the caller receives nqn's output position rather than result itself.
/// </summary>
internal static unsafe global::valradex.Data.Line.Multiline* CopyMultilines(global::valradex.Data.Line.Multiline* first, global::valradex.Data.Line.Multiline* last, global::valradex.Data.Line.Multiline* result)
{
    return global::Module1.nqn(first, last, result);
}
/// <summary>
/// Hands a, viewed as an allocator, together with y to qpz, then returns a; the allocator view sits
/// at offset zero, matching GetAllocatorAqb.
/// </summary>
internal static unsafe global::eastl.aqb* InitAqbWithAllocator(global::eastl.aqb* a, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);return a;}
/// <summary>
/// Identical setup through qpz for the second record type.
/// </summary>
internal static unsafe global::eastl.Record34* InitAqcWithAllocator(global::eastl.Record34* a, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);return a;}
/// <summary>
/// Same forwarding to nqn as CopyMultilines.
/// </summary>
internal static unsafe global::valradex.Data.Line.Multiline* CopyMultilinesAlt(global::valradex.Data.Line.Multiline* first, global::valradex.Data.Line.Multiline* last, global::valradex.Data.Line.Multiline* result)
{
    return global::Module1.nqn(first, last, result);
}
/// <summary>
/// Clip-section outputs are handled as multilines: the pointer is cast and passed to qqf.
/// </summary>
internal static unsafe void DestroyClipSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* a){global::Module1.qqf((global::valradex.Data.Line.Multiline*)a);}
/// <summary>
/// Container variant, using the same qqf call.
/// </summary>
internal static unsafe void DestroyClipSectionContainer(global::valradex.Container.awh* a){global::Module1.qqf((global::valradex.Data.Line.Multiline*)a);}
/// <summary>
/// Copies A_0 into a through vif under the multiline view and returns a for chaining.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* AssignClipSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* a, global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* A_0){global::Module1.vif((global::valradex.Data.Line.Multiline*)a, (global::valradex.Data.Line.Multiline*)A_0);return a;}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* PassThroughClipSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ClipSection.Output* _Arg){return _Arg;}
/// <summary>
/// Identity helper.
/// </summary>
internal static unsafe global::valradex.Algo.Segmentation.CloudBinarySplit.Output* PassThroughCloudBinarySplit(global::valradex.Algo.Segmentation.CloudBinarySplit.Output* _Arg){return _Arg;}
/// <summary>
/// Indexed access into a point buffer: the buffer address is read from the first field of a, and
/// element n lies n * 24 bytes past it (24 being the stride used here for each point). For example,
/// n = 3 gives an address 72 bytes past the buffer start. n is not compared with any count, so the
/// caller must keep it inside the buffer.
/// </summary>
internal static unsafe global::valradex.Math.Algebra.GPointDouble* GetPointDoubleAt(global::eastl.ContainerHandleAsa* a, ulong n)
{
    return (global::valradex.Math.Algebra.GPointDouble*)((byte*)(*(global::valradex.Math.Algebra.GPointDouble**)a) + n * 24);
}
/// <summary>
/// Identity helpers for two more pointer types.
/// </summary>
internal static unsafe global::eastl.aqt* PassThroughAqt(global::eastl.aqt* _Arg){return _Arg;}
internal static unsafe global::eastl.ContainerHandleAsa* PassThroughArz(global::eastl.ContainerHandleAsa* _Arg){return _Arg;}
/// <summary>
/// Identity helper.
/// </summary>
internal static unsafe global::valradex.Algo.Segmentation.CloudExplode.Output* PassThroughCloudExplode(global::valradex.Algo.Segmentation.CloudExplode.Output* _Arg){return _Arg;}
/// <summary>
/// Exchanges two point pointers in place through a temporary; only the pointers move and the points
/// they refer to are not touched.
/// </summary>
internal static unsafe void SwapGPointDoublePointers(global::valradex.Math.Algebra.GPointDouble** a, global::valradex.Math.Algebra.GPointDouble** b)
{
    var i = *(global::valradex.Math.Algebra.GPointDouble**)a;
    *(global::valradex.Math.Algebra.GPointDouble**)a = *(global::valradex.Math.Algebra.GPointDouble**)b;
    *(global::valradex.Math.Algebra.GPointDouble**)b = i;
}
/// <summary>
/// Treats the first field of each record as a point pointer and swaps just those fields; anything
/// after the first field stays where it was.
/// </summary>
internal static unsafe void SwapAsbPointers(global::eastl.Record03* x, global::eastl.Record03* y)
{
    var a = *(global::valradex.Math.Algebra.GPointDouble**)x;
    *(global::valradex.Math.Algebra.GPointDouble**)x = *(global::valradex.Math.Algebra.GPointDouble**)y;
    *(global::valradex.Math.Algebra.GPointDouble**)y = a;
}
/// <summary>
/// Swaps two point-cloud pointers in place.
/// </summary>
internal static unsafe void SwapPointCloudPointers(global::valradex.Data.Cloud.PointCloud** a, global::valradex.Data.Cloud.PointCloud** b)
{
    var i = *(global::valradex.Data.Cloud.PointCloud**)a;
    *(global::valradex.Data.Cloud.PointCloud**)a = *(global::valradex.Data.Cloud.PointCloud**)b;
    *(global::valradex.Data.Cloud.PointCloud**)b = i;
}
/// <summary>
/// Swaps the point-cloud pointer held in the first field of each record.
/// </summary>
internal static unsafe void SwapAqvPointers(global::eastl.aqv* x, global::eastl.aqv* y)
{
    var a = *(global::valradex.Data.Cloud.PointCloud**)x;
    *(global::valradex.Data.Cloud.PointCloud**)x = *(global::valradex.Data.Cloud.PointCloud**)y;
    *(global::valradex.Data.Cloud.PointCloud**)y = a;
}
/// <summary>
/// Same first-field swap as SwapAsbPointers, under a different name and parameter naming.
/// </summary>
internal static unsafe void SwapAsbValues(global::eastl.Record03* a, global::eastl.Record03* y)
{
    var b = *(global::valradex.Math.Algebra.GPointDouble**)a;
    *(global::valradex.Math.Algebra.GPointDouble**)a = *(global::valradex.Math.Algebra.GPointDouble**)y;
    *(global::valradex.Math.Algebra.GPointDouble**)y = b;
}
/// <summary>
/// Same first-field swap as SwapAqvPointers.
/// </summary>
internal static unsafe void SwapAqvValues(global::eastl.aqv* a, global::eastl.aqv* y)
{
    var b = *(global::valradex.Data.Cloud.PointCloud**)a;
    *(global::valradex.Data.Cloud.PointCloud**)a = *(global::valradex.Data.Cloud.PointCloud**)y;
    *(global::valradex.Data.Cloud.PointCloud**)y = b;
}
/// <summary>
/// Swaps first fields across two different record types; this only lines up because both keep a
/// point pointer at offset zero.
/// </summary>
internal static unsafe void SwapAscWithAsb(global::eastl.Record38* a, global::eastl.Record03* y)
{
    var b = *(global::valradex.Math.Algebra.GPointDouble**)a;
    *(global::valradex.Math.Algebra.GPointDouble**)a = *(global::valradex.Math.Algebra.GPointDouble**)y;
    *(global::valradex.Math.Algebra.GPointDouble**)y = b;
}
/// <summary>
/// Cross-type first-field swap for point-cloud pointers; both records must start with such a
/// pointer.
/// </summary>
internal static unsafe void SwapAqwWithAqv(global::eastl.Record30* a, global::eastl.aqv* y)
{
    var b = *(global::valradex.Data.Cloud.PointCloud**)a;
    *(global::valradex.Data.Cloud.PointCloud**)a = *(global::valradex.Data.Cloud.PointCloud**)y;
    *(global::valradex.Data.Cloud.PointCloud**)y = b;
}
/// <summary>
/// Identity helpers for double-pointer arguments.
/// </summary>
internal static unsafe global::valradex.Math.Algebra.GPointDouble** PassThroughGPointDoublePointer(global::valradex.Math.Algebra.GPointDouble** x){return x;}
internal static unsafe global::valradex.Data.Cloud.PointCloud** PassThroughPointCloudPointer(global::valradex.Data.Cloud.PointCloud** x){return x;}
/// <summary>
/// Swaps two point pointers held in temporaries.
/// </summary>
internal static unsafe void SwapGPointDoubleTemps(global::valradex.Math.Algebra.GPointDouble** t1, global::valradex.Math.Algebra.GPointDouble** t2)
{
    var a = *(global::valradex.Math.Algebra.GPointDouble**)t1;
    *(global::valradex.Math.Algebra.GPointDouble**)t1 = *(global::valradex.Math.Algebra.GPointDouble**)t2;
    *(global::valradex.Math.Algebra.GPointDouble**)t2 = a;
}
/// <summary>
/// Swaps two point-cloud pointers held in temporaries.
/// </summary>
internal static unsafe void SwapPointCloudTemps(global::valradex.Data.Cloud.PointCloud** t1, global::valradex.Data.Cloud.PointCloud** t2)
{
    var a = *(global::valradex.Data.Cloud.PointCloud**)t1;
    *(global::valradex.Data.Cloud.PointCloud**)t1 = *(global::valradex.Data.Cloud.PointCloud**)t2;
    *(global::valradex.Data.Cloud.PointCloud**)t2 = a;
}
/// <summary>
/// Shares lgc with the other record-shaped outputs by casting the pointer to the same record view.
/// </summary>
internal static unsafe void DestroyCloudExtractChainMultiline(global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
internal static unsafe void DestroyCloudExtractChainMultilineContainer(global::valradex.Container.awk* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
/// <summary>
/// Copies A_0 into a via vgg and returns a for chaining.
/// </summary>
internal static unsafe global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* AssignCloudExtractChainMultiline(global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* a, global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* A_0){global::Module1.vgg((global::eastl.EastlRecordOne*)a, (global::eastl.EastlRecordOne*)A_0);return a;}
internal static unsafe global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* PassThroughCloudExtractChainMultiline(global::valradex.Algo.Extraction.CloudExtractChainMultiline.Output* _Arg){return _Arg;}
/// <summary>
/// Copies the single double at the start of iOther into a and returns a, giving assignment-operator
/// behaviour. The radian value is moved bit for bit, so 1.5 stays 1.5 with no unit conversion or
/// range wrap.
/// </summary>
[global::System.Runtime.CompilerServices.SpecialName]
internal static unsafe global::valradex.Unit.Radian* AssignRadian(global::valradex.Unit.Radian* a, global::valradex.Unit.Radian* iOther)
{
    (*(double*)a) = (*(double*)iOther);
    return a;
}
/// <summary>
/// Plane-section outputs reuse lgc through the shared record view.
/// </summary>
internal static unsafe void DestroyCloudPlaneSection(global::valradex.Algo.Section.CloudPlaneSection.Output* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
internal static unsafe void DestroyCloudPlaneSectionContainer(global::valradex.Container.awl* a){global::Module1.lgc((global::eastl.EastlRecordOne*)a);}
/// <summary>
/// Assignment through vgg, returning a.
/// </summary>
internal static unsafe global::valradex.Algo.Section.CloudPlaneSection.Output* AssignCloudPlaneSection(global::valradex.Algo.Section.CloudPlaneSection.Output* a, global::valradex.Algo.Section.CloudPlaneSection.Output* A_0){global::Module1.vgg((global::eastl.EastlRecordOne*)a, (global::eastl.EastlRecordOne*)A_0);return a;}
internal static unsafe global::valradex.Algo.Section.CloudPlaneSection.Output* PassThroughCloudPlaneSection(global::valradex.Algo.Section.CloudPlaneSection.Output* _Arg){return _Arg;}
/// <summary>
/// Identity helper.
/// </summary>
internal static unsafe global::valradex.Algo.Segmentation.CloudSeparateWithBoundingBox.Output* PassThroughCloudSeparateWithBoundingBox(global::valradex.Algo.Segmentation.CloudSeparateWithBoundingBox.Output* _Arg){return _Arg;}
/// <summary>
/// Treats the internal container as a clipping plane and passes it to rom.
/// </summary>
internal static unsafe void DestroyClippingPlaneContainer(global::eastl.Internal.awp* a){global::Module1.rom((global::valradex.Graphics.GCompSelClippingPlane*)a);}
/// <summary>
/// Always runs rom first and then decides on release from the flag bits. When bit 0 is clear
/// nothing is freed (A_0 = 0 or 4). With bit 0 set, bit 2 chooses the path: A_0 = 1 calls qqq,
/// while A_0 = 5 frees 24 bytes through delete. Either way a itself is returned.
/// </summary>
internal static unsafe void* DestroyGCompSelClippingPlane(global::valradex.Graphics.GCompSelClippingPlane* a, uint A_0)
{
    global::Module1.rom(a);
    if ((A_0 & 1) != 0)
    {
        if ((A_0 & 4) == 0)
            global::Module1.qqq(a);
        else
            global::Module1.delete(a, 24);
    }
    return a;
}
/// <summary>
/// Identity helpers for the box and mesh separation outputs.
/// </summary>
internal static unsafe global::valradex.Algo.Segmentation.CloudSeparateWithBox.Output* PassThroughCloudSeparateWithBox(global::valradex.Algo.Segmentation.CloudSeparateWithBox.Output* _Arg){return _Arg;}
internal static unsafe global::valradex.Algo.Segmentation.CloudSeparateWithMesh.Output* PassThroughCloudSeparateWithMesh(global::valradex.Algo.Segmentation.CloudSeparateWithMesh.Output* _Arg){return _Arg;}
internal static global::belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition.Output ConvertMeasuredSectionPositionToManaged(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition.Output iToManaged)
{
    return new global::belleLix.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition.Output ();
}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition.Output* PassThroughMeasuredSectionPosition(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionPosition.Output* _Arg){return _Arg;}
/// <summary>
/// Measured section results are handled as the shared section-results type and passed to nty.
/// </summary>
internal static unsafe void DestroyMeasuredSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* a){global::Module1.nty((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a);}
internal static unsafe void DestroyMeasuredSectionResultsContainer(global::valradex.Container.awt* a){global::Module1.nty((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a);}
/// <summary>
/// Copies A_0 into a with nub under the section-results view and returns a.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* AssignMeasuredSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* a, global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* A_0){global::Module1.nub((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a, (global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)A_0);return a;}
/// <summary>
/// Passes the block, reinterpreted as the second shared record type, to nuk.
/// </summary>
internal static unsafe void DestroyAwu(global::eastl.EastlBlockA* a){global::Module1.nuk((global::eastl.EastlRecordTwo*)a);}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* PassThroughMeasuredSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeMeasuredSectionResults.Output* _Arg){return _Arg;}
/// <summary>
/// Zero-offset allocator views of two records that store a vector pointer.
/// </summary>
internal static unsafe global::eastl.allocator* GetAllocatorAww(global::eastl.Record04* a){return (global::eastl.allocator*)a;}
internal static unsafe global::eastl.allocator* GetAllocatorAwx(global::eastl.Record39* a){return (global::eastl.allocator*)a;}
/// <summary>
/// Destroying a vector range does nothing here, so first and last are never read and no per-element
/// cleanup runs.
/// </summary>
internal static unsafe void DestroyGVector3Range(global::valradex.Math.Algebra.GVector3* first, global::valradex.Math.Algebra.GVector3* last)
{
}
/// <summary>
/// Sets up the allocator view through qpz, then stores x in the first pointer-sized field. Because
/// the store comes after qpz, x is the value left at offset zero, and GetGVector3PointerAww reads
/// it back from there.
/// </summary>
internal static unsafe global::eastl.Record04* InitAwwWithVector(global::eastl.Record04* a, global::valradex.Math.Algebra.GVector3* x, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);(*(global::valradex.Math.Algebra.GVector3**)a) = x;return a;}
/// <summary>
/// Returns the address of the first field as a vector-pointer slot; writing through it changes the
/// record.
/// </summary>
internal static unsafe global::valradex.Math.Algebra.GVector3** GetGVector3PointerAww(global::eastl.Record04* a){return (global::valradex.Math.Algebra.GVector3**)a;}
/// <summary>
/// Same two-step setup as InitAwwWithVector, in the same order.
/// </summary>
internal static unsafe global::eastl.Record39* InitAwxWithVector(global::eastl.Record39* a, global::valradex.Math.Algebra.GVector3* x, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);(*(global::valradex.Math.Algebra.GVector3**)a) = x;return a;}
internal static unsafe global::valradex.Math.Algebra.GVector3** GetGVector3PointerAwx(global::eastl.Record39* a){return (global::valradex.Math.Algebra.GVector3**)a;}
/// <summary>
/// Swaps two vector pointers in place.
/// </summary>
internal static unsafe void SwapGVector3Pointers(global::valradex.Math.Algebra.GVector3** a, global::valradex.Math.Algebra.GVector3** b)
{
    var i = *(global::valradex.Math.Algebra.GVector3**)a;
    *(global::valradex.Math.Algebra.GVector3**)a = *(global::valradex.Math.Algebra.GVector3**)b;
    *(global::valradex.Math.Algebra.GVector3**)b = i;
}
/// <summary>
/// Swaps the vector pointer in the first field of each record.
/// </summary>
internal static unsafe void SwapAwwPointers(global::eastl.Record04* x, global::eastl.Record04* y)
{
    var a = *(global::valradex.Math.Algebra.GVector3**)x;
    *(global::valradex.Math.Algebra.GVector3**)x = *(global::valradex.Math.Algebra.GVector3**)y;
    *(global::valradex.Math.Algebra.GVector3**)y = a;
}
/// <summary>
/// Empty body: none of the three arguments is used, so nothing is released.
/// </summary>
internal static unsafe void DestroyGVector3Block(global::valradex.Math.Algebra.GVector3* A_0, global::valradex.Math.Algebra.GVector3* A_1, global::eastl.Allocator A_2){}
/// <summary>
/// Same first-field swap as SwapAwwPointers.
/// </summary>
internal static unsafe void SwapAwwValues(global::eastl.Record04* a, global::eastl.Record04* y)
{
    var b = *(global::valradex.Math.Algebra.GVector3**)a;
    *(global::valradex.Math.Algebra.GVector3**)a = *(global::valradex.Math.Algebra.GVector3**)y;
    *(global::valradex.Math.Algebra.GVector3**)y = b;
}
/// <summary>
/// Cross-type swap that relies on both records holding a vector pointer at offset zero.
/// </summary>
internal static unsafe void SwapAwxWithAww(global::eastl.Record39* a, global::eastl.Record04* y)
{
    var b = *(global::valradex.Math.Algebra.GVector3**)a;
    *(global::valradex.Math.Algebra.GVector3**)a = *(global::valradex.Math.Algebra.GVector3**)y;
    *(global::valradex.Math.Algebra.GVector3**)y = b;
}
internal static unsafe global::valradex.Math.Algebra.GVector3** PassThroughGVector3Pointer(global::valradex.Math.Algebra.GVector3** x){return x;}
/// <summary>
/// Swaps two vector pointers held in temporaries.
/// </summary>
internal static unsafe void SwapGVector3Temps(global::valradex.Math.Algebra.GVector3** t1, global::valradex.Math.Algebra.GVector3** t2)
{
    var a = *(global::valradex.Math.Algebra.GVector3**)t1;
    *(global::valradex.Math.Algebra.GVector3**)t1 = *(global::valradex.Math.Algebra.GVector3**)t2;
    *(global::valradex.Math.Algebra.GVector3**)t2 = a;
}
/// <summary>
/// Nominal results share nty with the measured ones through the section-results view.
/// </summary>
internal static unsafe void DestroyNominalSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* a){global::Module1.nty((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a);}
internal static unsafe void DestroyNominalSectionResultsContainer(global::valradex.Container.awz* a){global::Module1.nty((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a);}
/// <summary>
/// Copy through nub, returning a.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* AssignNominalSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* a, global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* A_0){global::Module1.nub((global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)a, (global::valradex.AutomotiveFeature.Data.DesignLine.SectionResults*)A_0);return a;}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* PassThroughNominalSectionResults(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeNominalSectionResults.Output* _Arg){return _Arg;}
/// <summary>
/// Raw sections are handled as multilines, like clip sections.
/// </summary>
internal static unsafe void DestroyRawSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* a){global::Module1.qqf((global::valradex.Data.Line.Multiline*)a);}
internal static unsafe void DestroyRawSectionContainer(global::valradex.Container.axa* a){global::Module1.qqf((global::valradex.Data.Line.Multiline*)a);}
/// <summary>
/// Copy through vif, returning a.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* AssignRawSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* a, global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* A_0){global::Module1.vif((global::valradex.Data.Line.Multiline*)a, (global::valradex.Data.Line.Multiline*)A_0);return a;}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* PassThroughRawSection(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeRawSection.Output* _Arg){return _Arg;}
/// <summary>
/// Section positions go to nvz through the section-index view.
/// </summary>
internal static unsafe void DestroySectionPositions(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* a){global::Module1.nvz((global::eastl.EastlSectionIndex*)a);}
internal static unsafe void DestroySectionPositionsContainer(global::valradex.Container.axb* a){global::Module1.nvz((global::eastl.EastlSectionIndex*)a);}
/// <summary>
/// Copy uses nvo on a different record view than the one nvz receives in DestroySectionPositions,
/// and a is returned for chaining.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* AssignSectionPositions(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* a, global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* A_0){global::Module1.nvo((global::eastl.Record75*)a, (global::eastl.Record75*)A_0);return a;}
/// <summary>
/// Also destroys through nvz, after casting to the section-index view.
/// </summary>
internal static unsafe void DestroyAxc(global::eastl.Record75* a){global::Module1.nvz((global::eastl.EastlSectionIndex*)a);}
internal static unsafe global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* PassThroughSectionPositions(global::valradex.AutomotiveFeature.Algo.DesignLine.ComputeSectionPositions.Output* _Arg){return _Arg;}
internal static unsafe uint* PassThroughUIntPointer(uint* x){return x;}
internal static unsafe global::eastl.ahi.type* PassThroughAhiType2(global::eastl.ahi.type* value){return value;}
internal static unsafe global::eastl.allocator* GetAllocatorAxe(global::eastl.axe* a){return (global::eastl.allocator*)a;}
internal static unsafe global::eastl.allocator* GetAllocatorAxf(global::eastl.Record23* a){return (global::eastl.allocator*)a;}
/// <summary>
/// Empty body: no per-element cleanup runs for the section-position range.
/// </summary>
internal static unsafe void DestroySectionPositionRange(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* first, global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* last)
{
}
/// <summary>
/// Same qpz-then-store order as InitAwwWithVector, so the position pointer x ends up in the first
/// field.
/// </summary>
internal static unsafe global::eastl.axe* InitAxeWithPosition(global::eastl.axe* a, global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* x, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);(*(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a) = x;return a;}
/// <summary>
/// Exposes the first field as a position-pointer slot.
/// </summary>
internal static unsafe global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** GetSectionPositionPointerAxe(global::eastl.axe* a){return (global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a;}
internal static unsafe global::eastl.Record23* InitAxfWithPosition(global::eastl.Record23* a, global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* x, global::eastl.allocator* y){global::Module1.qpz((global::eastl.allocator*)a, y);(*(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a) = x;return a;}
internal static unsafe global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** GetSectionPositionPointerAxf(global::eastl.Record23* a){return (global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a;}
/// <summary>
/// Swaps two position pointers in place.
/// </summary>
internal static unsafe void SwapSectionPositionPointers(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** a, global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** b)
{
    var i = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)b;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)b = i;
}
/// <summary>
/// Swaps the position pointer held in the first field of each record.
/// </summary>
internal static unsafe void SwapAxeValues(global::eastl.axe* x, global::eastl.axe* y)
{
    var a = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)x;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)x = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y = a;
}
/// <summary>
/// No-op: the block, its end and the allocator are not used.
/// </summary>
internal static unsafe void DestroySectionPositionBlock(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* A_0, global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition* A_1, global::eastl.Allocator A_2){}
internal static unsafe uint* PassThroughUIntPointerAlt(uint* x){return x;}
/// <summary>
/// Copies four bytes from b into a as a signed int, so the bit pattern is kept: 4294967295 becomes
/// -1 and 7 stays 7.
/// </summary>
internal static unsafe void AssignIntFromUInt(global::eastl.apq* a, uint* b)
{
    (*(int*)a) = (*(int*)b);
}
/// <summary>
/// Same first-field swap as SwapAxeValues.
/// </summary>
internal static unsafe void SwapAxeValuesAlt(global::eastl.axe* a, global::eastl.axe* y)
{
    var b = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y = b;
}
/// <summary>
/// Cross-type swap; valid only because both records start with a position pointer.
/// </summary>
internal static unsafe void SwapAxfWithAxe(global::eastl.Record23* a, global::eastl.axe* y)
{
    var b = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)a = *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y;
    *(global::valradex.AutomotiveFeature.Data.DesignLine.SectionPosition**)y = b;
}
}
