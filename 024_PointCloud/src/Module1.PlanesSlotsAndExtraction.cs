/// <summary>
/// Holds small unsafe pointer helpers that connect managed input objects to data with a native
/// memory layout. The placement-new overloads return the caller's buffer, and the empty delete
/// overloads pair with them, one of each per tag type. Many Pass* methods return their argument
/// unchanged. Clear and Assign helpers treat algorithm outputs and containers as a shared leading
/// layout (Multiline, Mesh, FCircle, EastlTextureMesh and others) and forward to helpers such as
/// qqf, qqh, vif and vil. The Dispatch/Fill pairs for round-slot and square-slot hole inputs send a
/// mesh reference to mpv or a point-cloud reference to mqi, and write nothing for any other
/// reference.
/// </summary>
internal class Module1
{
    /// <summary>
    /// Returns the slot pointer unchanged. It only serves where a call is expected, and it neither
    /// reads nor writes the SectionPosition pointer stored in the slot.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** PassSectionPositionPointer(
    valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** x) { return x; }
    /// <summary>
    /// Swaps the two SectionPosition pointers held in the slots, not the objects they point to.
    /// Example: if t1 holds A and t2 holds B, afterwards t1 holds B and t2 holds A. Passing the
    /// same slot twice leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapSectionPositionPointers2(
    valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** t1, 
    valradex.AutomotiveFeature.Data.DesignLine.SectionPosition** t2)
    {
        // The first value is saved before it is overwritten. Without the temporary, both slots
        // would end up holding the second pointer.
        var temp = *t1;
        *t1 = *t2;
        *t2 = temp;
    }
    /// <summary>
    /// The body is empty, so the memory at place is neither released nor touched. It stays owned by
    /// whoever supplied it to the matching PlacementNew overload.
    /// </summary>
    internal static unsafe void delete(void* pointer,void* place,gw.__clr_placement_new_t tag)
    {
    }
    /// <summary>
    /// Allocates nothing and ignores size and tag. The caller's buffer _Where comes back as is, so
    /// it must already be large enough and suitably aligned for the object built in it.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size,void* _Where,gw.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Works only while Output begins with a Multiline laid out exactly as that type, because the
    /// pointer is reinterpreted rather than converted.
    /// </summary>
    internal static unsafe void ClearConvexHull2DOutput(
    valradex.Algo.Extraction.ConvexHull2D.Output* output)
    {
        qqf((valradex.Data.Line.Multiline*)output);
    }
    /// <summary>
    /// Container axh goes through the same qqf call as ConvexHull2D.Output. Both types must
    /// therefore keep the same leading Multiline layout, and changing either one alone breaks this
    /// reinterpretation.
    /// </summary>
    internal static unsafe void ClearConvexHull2DContainer(
    valradex.Container.axh* container)
    {
        qqf((valradex.Data.Line.Multiline*)container);
    }
    /// <summary>
    /// Hands target and source, both viewed as Multiline, to vif. It then returns target so the
    /// call can be chained the way an assignment operator is.
    /// </summary>
    internal static unsafe valradex.Algo.Extraction.ConvexHull2D.Output* AssignConvexHull2DOutput(
    valradex.Algo.Extraction.ConvexHull2D.Output* target,
    valradex.Algo.Extraction.ConvexHull2D.Output* source)
    {
        vif((valradex.Data.Line.Multiline*)target,(valradex.Data.Line.Multiline*)source);
        return target;
    }
    /// <summary>
    /// Identity pass-through: the same ConvexHull2D.Output pointer comes back.
    /// </summary>
    internal static unsafe valradex.Algo.Extraction.ConvexHull2D.Output* PassConvexHull2DOutput(
    valradex.Algo.Extraction.ConvexHull2D.Output* _Arg) { return _Arg; }
    /// <summary>
    /// Works like the other PlacementNew overloads: the address comes back untouched, and the tag
    /// type only picks the overload.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size,void* _Where,bw.__clr_placement_new_t tag) { return _Where; }

    /// <summary>
    /// This is the 3D counterpart of the 2D clear, built on Mesh instead of Multiline. Output must
    /// start with a Mesh for the cast to qqh to be valid.
    /// </summary>
    internal static unsafe void ClearConvexHull3DOutput(
    valradex.Algo.Extraction.ConvexHull3D.Output* output)
    {
        qqh((valradex.Data.Surface.Mesh*)output);
    }
    /// <summary>
    /// Container axi shares the qqh path with ConvexHull3D.Output, which ties both to a leading
    /// Mesh layout.
    /// </summary>
    internal static unsafe void ClearConvexHull3DContainer(
    valradex.Container.axi* container)
    {
        qqh((valradex.Data.Surface.Mesh*)container);
    }
    /// <summary>
    /// Copies through qqx on the Mesh view of both pointers and returns target for chaining. Only
    /// the Mesh-shaped leading part is given to qqx.
    /// </summary>
    internal static unsafe valradex.Algo.Extraction.ConvexHull3D.Output* AssignConvexHull3DOutput(
    valradex.Algo.Extraction.ConvexHull3D.Output* target,
    valradex.Algo.Extraction.ConvexHull3D.Output* source)
    {
        // The 3D assign uses qqx, while ClearConvexHull3DOutput uses qqh. Clearing and assigning
        // go through different helpers on the same Mesh view.
        qqx((valradex.Data.Surface.Mesh*)target,(valradex.Data.Surface.Mesh*)source);
        return target;
    }
    internal static unsafe valradex.Algo.Extraction.ConvexHull3D.Output* PassConvexHull3DOutput(
    valradex.Algo.Extraction.ConvexHull3D.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,gt.__clr_placement_new_t tag) { return _Where; }

    internal static unsafe void* PlacementNew(ulong size,void* _Where,hn.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Container axj uses the same qqh call as the ConvexHull3D clears. Its memory is therefore
    /// expected to begin with a Mesh.
    /// </summary>
    internal static unsafe void ClearSurfaceContainer(
    valradex.Container.axj* container)
    {
        qqh((valradex.Data.Surface.Mesh*)container);
    }

    /// <summary>
    /// Reinterprets Record09 as an allocator. This holds only if the allocator sits at offset zero
    /// of the record. The same rule applies to the Record03, Record44 and Record38 variants below.
    /// </summary>
    internal static unsafe eastl.allocator* ToAllocatorAsh(
    eastl.Record09* vector) { return (eastl.allocator*)vector; }
    internal static unsafe eastl.allocator* ToAllocatorAsb(
    eastl.Record03* vector) { return (eastl.allocator*)vector; }
    internal static unsafe eastl.allocator* ToAllocatorAsi(
    eastl.Record44* vector) { return (eastl.allocator*)vector; }
    internal static unsafe eastl.allocator* ToAllocatorAsc(
    eastl.Record38* vector) { return (eastl.allocator*)vector; }
    /// <summary>
    /// Returns whatever nxh returns for the three GPointDouble pointers. No bounds or overlap check
    /// is made here, so the caller has to pass pointers that are valid for nxh.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.GPointDouble* CopyPointDoubleRange2(
    valradex.Math.Algebra.GPointDouble* first,
    valradex.Math.Algebra.GPointDouble* last,
    valradex.Math.Algebra.GPointDouble* result)
    {
        return nxh(first, last, result);
    }
    /// <summary>
    /// The uint counterpart of CopyPointDoubleRange2: it forwards unchanged to nxi and returns its
    /// result.
    /// </summary>
    internal static unsafe uint* CopyUintRange2(
    uint* first,
    uint* last,
    uint* result)
    {
        return nxi(first, last, result);
    }
    /// <summary>
    /// Passes the record viewed as its own allocator, together with the supplied allocator, to qpz.
    /// It returns the same record pointer, so construction and use can be written in one
    /// expression.
    /// </summary>
    internal static unsafe eastl.Record09* InitAshWithAllocator(
    eastl.Record09* vector,
    eastl.allocator* allocator)
    {
        // The cast depends on the allocator being at the start of Record09, the same rule that
        // ToAllocatorAsh relies on.
        qpz((eastl.allocator*)vector,allocator);
        return vector;
    }
    /// <summary>
    /// Same pattern as InitAshWithAllocator, applied to Record03.
    /// </summary>
    internal static unsafe eastl.Record03* InitAsbWithAllocator(
    eastl.Record03* vector,
    eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)vector,allocator);
        return vector;
    }
    /// <summary>
    /// Same pattern, applied to Record44. A null allocator is passed through to qpz as is.
    /// </summary>
    internal static unsafe eastl.Record44* InitAsiWithAllocator(
    eastl.Record44* vector,
    eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)vector,allocator);
        return vector;
    }
    /// <summary>
    /// Same pattern, applied to Record38. The returned pointer is the vector argument, not a new
    /// object.
    /// </summary>
    internal static unsafe eastl.Record38* InitAscWithAllocator(
    eastl.Record38* vector,
    eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)vector,allocator);
        return vector;
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,it.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Returns the value unchanged. Every uint, including 0 and uint.MaxValue, comes back as given.
    /// </summary>
    internal static uint PassUint(
    uint iVal) { return iVal; }
    /// <summary>
    /// Treats container axk as a CurvatureSelector.Output and forwards it to nxq. The container
    /// must therefore start with that output's layout.
    /// </summary>
    internal static unsafe void ClearCurvatureSelectorContainer(
    valradex.Container.axk* container)
    {
        nxq((valradex.Algo.Selection.CurvatureSelector.Output*)container);
    }
    internal static unsafe valradex.Algo.Selection.CurvatureSelector.Output* PassCurvatureSelectorOutput(
    valradex.Algo.Selection.CurvatureSelector.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,bm.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Identity pass-through for a round-slot feature pointer. The feature is neither read nor
    /// copied.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FRoundSlot* PassRoundSlotFeature(
    valradex.Data.Feature.FRoundSlot* _Arg) { return _Arg; }
    internal static unsafe void DispatchDGmOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DGm.Input iData,
    eastl.NodeBlock40* @out)
    {
        // The is-pattern fails for a null Reference, so null falls through to the cloud branch,
        // which then writes nothing. An object that implements both IMMesh and IMPointCloud is
        // handled as a mesh, because this test runs first. The explicit cast to
        // PointCloud.IWrapper throws InvalidCastException if the mesh object does not implement
        // that interface.
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDGmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DGm.Output* PassDGmOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DGm.Output* _Arg) { return _Arg; }
    internal static unsafe void FillDGmFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DGm.Input iData,
    eastl.NodeBlock40* @out)
    {
        // The native pointer comes from IWrapper.get() and is cast to PointCloud*. The result is
        // only as valid as the object that get() returns.
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    /// <summary>
    /// Empty, like every delete overload in this class. The placement storage stays with its owner.
    /// </summary>
    internal static unsafe void delete(void* pointer,void* place,r.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,r.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Returns the double unchanged. NaN, infinities and negative zero pass through without change.
    /// </summary>
    internal static double PassDouble(
    double iVal) { return iVal; }

    /// <summary>
    /// Same mesh-first dispatch as DGm, for the DGnm input type. Keeping the mesh test ahead of the
    /// cloud test preserves the same precedence when an object implements both interfaces.
    /// </summary>
    internal static unsafe void DispatchDGnmOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDGnmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DGnm.Output* PassDGnmOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DGnm.Output* _Arg) { return _Arg; }
    internal static unsafe void FillDGnmFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DGnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,hv.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,hv.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble2(
    double iVal) { return iVal; }

    /// <summary>
    /// DHm follows the same two-step choice: mpv for a mesh, otherwise FillDHmFromCloud.
    /// </summary>
    internal static unsafe void DispatchDHmOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DHm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDHmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DHm.Output* PassDHmOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DHm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for DHm. Like the other Fill methods, it is silent when the reference
    /// matches neither interface.
    /// </summary>
    internal static unsafe void FillDHmFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DHm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,lc.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,lc.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble3(
    double iVal) { return iVal; }

    /// <summary>
    /// DHnm dispatch. It writes the same NodeBlock40 output through mpv or mqi, depending on the
    /// reference type.
    /// </summary>
    internal static unsafe void DispatchDHnmOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DHnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDHnmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DHnm.Output* PassDHnmOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DHnm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for DHnm, with the same null and no-match behaviour as FillDGmFromCloud.
    /// </summary>
    internal static unsafe void FillDHnmFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DHnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,fl.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,fl.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble4(
    double iVal) { return iVal; }

    /// <summary>
    /// DIm dispatch. Only the input type differs from the other round-slot dispatch methods.
    /// </summary>
    internal static unsafe void DispatchDImOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DIm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDImFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DIm.Output* PassDImOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DIm.Output* _Arg) { return _Arg; }
    internal static unsafe void FillDImFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DIm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,dr.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,dr.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble5(
    double iVal) { return iVal; }

    /// <summary>
    /// DInm dispatch, the last of the round-slot hole variants in this class.
    /// </summary>
    internal static unsafe void DispatchDInmOutput(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DInm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillDInmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.RoundSlot.Hole.DInm.Output* PassDInmOutput(
    valradex.AutomotiveFeature.RoundSlot.Hole.DInm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for DInm, with the same rules as the other Fill methods.
    /// </summary>
    internal static unsafe void FillDInmFromCloud(
    belleLix.AutomotiveFeature.RoundSlot.Hole.DInm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,il.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,il.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble6(
    double iVal) { return iVal; }

    internal static unsafe void* PlacementNew(ulong size,void* _Where,cy.__clr_placement_new_t tag) { return _Where; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,bk.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Reinterprets the distances output as an EastlMultilineStore and forwards it to nix. The
    /// output must begin with that store's layout.
    /// </summary>
    internal static unsafe void ClearDistancesOutput(
    valradex.Algo.Analysis.DistancesBetweenMultilines.Output* output)
    {
        nix((eastl.EastlMultilineStore*)output);
    }
    /// <summary>
    /// Container axr shares the nix path with the distances output, so both depend on the same
    /// leading EastlMultilineStore layout.
    /// </summary>
    internal static unsafe void ClearDistancesContainer(
    valradex.Container.axr* container)
    {
        nix((eastl.EastlMultilineStore*)container);
    }

    internal static unsafe valradex.Algo.Analysis.DistancesBetweenMultilines.Output* PassDistancesOutput(
    valradex.Algo.Analysis.DistancesBetweenMultilines.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,jh.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble7(
    double iVal) { return iVal; }

    /// <summary>
    /// Identity pass-through for a square-slot feature pointer, the counterpart of
    /// PassRoundSlotFeature.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FSquareSlot* PassSquareSlotFeature(
    valradex.Data.Feature.FSquareSlot* _Arg) { return _Arg; }
    /// <summary>
    /// Square-slot EGm dispatch. It mirrors the round-slot methods: the mesh test comes first, and
    /// the point-cloud fallback writes nothing for other references.
    /// </summary>
    internal static unsafe void DispatchSquareEGmOutput(
    belleLix.AutomotiveFeature.SquareSlot.EGm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEGmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EGm.Output* PassSquareEGmOutput(
    valradex.AutomotiveFeature.SquareSlot.EGm.Output* _Arg) { return _Arg; }
    internal static unsafe void FillSquareEGmFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EGm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,ji.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,ji.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble8(
    double iVal) { return iVal; }

    /// <summary>
    /// Square-slot EGnm dispatch, with the same mesh-over-cloud precedence.
    /// </summary>
    internal static unsafe void DispatchSquareEGnmOutput(
    belleLix.AutomotiveFeature.SquareSlot.EGnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEGnmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EGnm.Output* PassSquareEGnmOutput(
    valradex.AutomotiveFeature.SquareSlot.EGnm.Output* _Arg) { return _Arg; }
    internal static unsafe void FillSquareEGnmFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EGnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,ih.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,ih.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble9(
    double iVal) { return iVal; }

    /// <summary>
    /// Square-slot EHm dispatch. The mesh pointer is obtained through IWrapper.get() before it is
    /// handed to mpv.
    /// </summary>
    internal static unsafe void DispatchSquareEHmOutput(
    belleLix.AutomotiveFeature.SquareSlot.EHm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEHmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EHm.Output* PassSquareEHmOutput(
    valradex.AutomotiveFeature.SquareSlot.EHm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for EHm, with the same behaviour as the other Fill methods.
    /// </summary>
    internal static unsafe void FillSquareEHmFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EHm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,cm.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,cm.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble10(
    double iVal) { return iVal; }

    /// <summary>
    /// Square-slot EHnm dispatch.
    /// </summary>
    internal static unsafe void DispatchSquareEHnmOutput(
    belleLix.AutomotiveFeature.SquareSlot.EHnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEHnmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EHnm.Output* PassSquareEHnmOutput(
    valradex.AutomotiveFeature.SquareSlot.EHnm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for EHnm.
    /// </summary>
    internal static unsafe void FillSquareEHnmFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EHnm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,el.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,el.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble11(
    double iVal) { return iVal; }

    /// <summary>
    /// Square-slot EIm dispatch. The mesh branch and the cloud branch share the same output block.
    /// </summary>
    internal static unsafe void DispatchSquareEImOutput(
    belleLix.AutomotiveFeature.SquareSlot.EIm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEImFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EIm.Output* PassSquareEImOutput(
    valradex.AutomotiveFeature.SquareSlot.EIm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for EIm.
    /// </summary>
    internal static unsafe void FillSquareEImFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EIm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,he.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,he.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble12(
    double iVal) { return iVal; }

    /// <summary>
    /// Square-slot EInm dispatch, the last square-slot variant in this class.
    /// </summary>
    internal static unsafe void DispatchSquareEInmOutput(
    belleLix.AutomotiveFeature.SquareSlot.EInm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Surface.IMMesh mesh)
            mpv(@out, (valradex.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).get());
        else
            FillSquareEInmFromCloud(iData, @out);
    }
    internal static unsafe valradex.AutomotiveFeature.SquareSlot.EInm.Output* PassSquareEInmOutput(
    valradex.AutomotiveFeature.SquareSlot.EInm.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The cloud fallback for EInm. Nothing is written unless the reference is a point cloud.
    /// </summary>
    internal static unsafe void FillSquareEInmFromCloud(
    belleLix.AutomotiveFeature.SquareSlot.EInm.Input iData,
    eastl.NodeBlock40* @out)
    {
        if (iData.Reference is valradex.Data.Cloud.IMPointCloud cloud)
            mqi(@out, (valradex.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).get());
    }

    internal static unsafe void delete(void* pointer,void* place,hs.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,hs.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble13(
    double iVal) { return iVal; }

    internal static unsafe valradex.Algo.Segmentation.ExplodeMeshBySelection.Output* PassExplodeMeshBySelectionOutput(
    valradex.Algo.Segmentation.ExplodeMeshBySelection.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,gq.__clr_placement_new_t tag) { return _Where; }

    /// <summary>
    /// Views the texture-explode output as an EastlTextureMesh and forwards it to loo. The output
    /// must start with that layout.
    /// </summary>
    internal static unsafe void ClearExplodeMeshByTextureOutput(
    valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* output)
    {
        loo((eastl.EastlTextureMesh*)output);
    }
    /// <summary>
    /// Container axz goes through the same loo call, so it shares the EastlTextureMesh leading
    /// layout with ExplodeMeshByTexture.Output.
    /// </summary>
    internal static unsafe void ClearExplodeMeshByTextureContainer(
    valradex.Container.axz* container)
    {
        loo((eastl.EastlTextureMesh*)container);
    }
    /// <summary>
    /// Assigns through vgk on the EastlTextureMesh view of both outputs and returns target for
    /// chaining.
    /// </summary>
    internal static unsafe valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* AssignExplodeMeshByTextureOutput(
    valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* target,
    valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* source)
    {
        vgk((eastl.EastlTextureMesh*)target,(eastl.EastlTextureMesh*)source);
        return target;
    }
    internal static unsafe valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* PassExplodeMeshByTextureOutput(
    valradex.Algo.Segmentation.ExplodeMeshByTexture.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,gz.__clr_placement_new_t tag) { return _Where; }

    /// <summary>
    /// Both circle extractors reduce to FCircle. This clear and the multiline one below therefore
    /// call the same qrr.
    /// </summary>
    internal static unsafe void ClearExtractCircleFromMeshOutput(
    valradex.Algo.Extraction.ExtractCircleFromMesh.Output* output)
    {
        qrr((valradex.Data.Feature.FCircle*)output);
    }
    /// <summary>
    /// Container aya is cleared through qrr as an FCircle, which requires FCircle at its start.
    /// </summary>
    internal static unsafe void ClearExtractCircleFromMeshContainer(
    valradex.Container.aya* container)
    {
        qrr((valradex.Data.Feature.FCircle*)container);
    }
    /// <summary>
    /// Copies through vil on the FCircle view and returns target. Only the FCircle-shaped leading
    /// part is handed to vil.
    /// </summary>
    internal static unsafe valradex.Algo.Extraction.ExtractCircleFromMesh.Output* AssignExtractCircleFromMeshOutput(
    valradex.Algo.Extraction.ExtractCircleFromMesh.Output* target,
    valradex.Algo.Extraction.ExtractCircleFromMesh.Output* source)
    {
        vil((valradex.Data.Feature.FCircle*)target,(valradex.Data.Feature.FCircle*)source);
        return target;
    }
    internal static unsafe valradex.Algo.Extraction.ExtractCircleFromMesh.Output* PassExtractCircleFromMeshOutput(
    valradex.Algo.Extraction.ExtractCircleFromMesh.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,hy.__clr_placement_new_t tag) { return _Where; }

    /// <summary>
    /// Same as the mesh circle clear, because ExtractCircleFromMultiline.Output is also treated as
    /// an FCircle.
    /// </summary>
    internal static unsafe void ClearExtractCircleFromMultilineOutput(
    valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* output)
    {
        qrr((valradex.Data.Feature.FCircle*)output);
    }
    /// <summary>
    /// Container ayb shares the qrr path with aya, so both containers depend on the FCircle layout.
    /// </summary>
    internal static unsafe void ClearExtractCircleFromMultilineContainer(
    valradex.Container.ayb* container)
    {
        qrr((valradex.Data.Feature.FCircle*)container);
    }
    /// <summary>
    /// Identical to AssignExtractCircleFromMeshOutput except for the declared output type: both
    /// forward to vil.
    /// </summary>
    internal static unsafe valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* AssignExtractCircleFromMultilineOutput(
    valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* target,
    valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* source)
    {
        vil((valradex.Data.Feature.FCircle*)target,(valradex.Data.Feature.FCircle*)source);
        return target;
    }
    internal static unsafe valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* PassExtractCircleFromMultilineOutput(
    valradex.Algo.Extraction.ExtractCircleFromMultiline.Output* _Arg) { return _Arg; }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,ef.__clr_placement_new_t tag) { return _Where; }
    /// <summary>
    /// Returns the value unchanged. The full ulong range, including 0 and ulong.MaxValue, passes
    /// through.
    /// </summary>
    internal static ulong PassULong(
    ulong iVal) { return iVal; }
    /// <summary>
    /// Forwards container ayd, viewed as an ExtractCornerFromCloud.Output, to ofy. The container
    /// must start with that output.
    /// </summary>
    internal static unsafe void ClearExtractCornerFromCloudContainer(
    valradex.Container.ayd* container)
    {
        ofy((valradex.Algo.Extraction.ExtractCornerFromCloud.Output*)container);
    }
    /// <summary>
    /// Reads the FPlane pointer stored in the first pointer-sized slot of the block. The block must
    /// hold a valid plane pointer there, and a stored null comes back as null.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FPlane* GetPlaneFromPointer(
    eastl.EastlBlockB* pointer) { return *(valradex.Data.Feature.FPlane**)pointer; }
    internal static unsafe eastl.EastlBlockB* PassPlanePointerContainer(
    eastl.EastlBlockB* _Arg) { return _Arg; }
    internal static unsafe valradex.Algo.Extraction.ExtractCornerFromCloud.Output* PassExtractCornerFromCloudOutput(
    valradex.Algo.Extraction.ExtractCornerFromCloud.Output* _Arg) { return _Arg; }
    /// <summary>
    /// The allocator view of ayf uses offset zero, which is the same address where InitAyfWithPlane
    /// stores the plane pointer.
    /// </summary>
    internal static unsafe eastl.allocator* ToAllocatorAyf(
    eastl.ayf* vector) { return (eastl.allocator*)vector; }
    internal static unsafe eastl.allocator* ToAllocatorAyg(
    eastl.Record32* vector) { return (eastl.allocator*)vector; }
    /// <summary>
    /// Initialises the record as its own allocator, stores the plane pointer in the first slot and
    /// returns the record for chaining.
    /// </summary>
    internal static unsafe eastl.ayf* InitAyfWithPlane(
    eastl.ayf* vector,
    valradex.Data.Feature.FPlane* plane,
    eastl.allocator* allocator)
    {
        // qpz runs before the plane is stored. The plane is therefore the last value written to
        // the first slot, whatever qpz puts at that address. Reversing the two steps would let qpz
        // overwrite the plane.
        qpz((eastl.allocator*)vector,allocator);
        *(valradex.Data.Feature.FPlane**)vector = plane;
        return vector;
    }
    /// <summary>
    /// Exposes the first slot of ayf as an FPlane** for reading or writing. Writes through this
    /// pointer replace the plane that InitAyfWithPlane stored.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FPlane** PlaneSlotsOfAyf(
    eastl.ayf* vector) { return (valradex.Data.Feature.FPlane**)vector; }
    /// <summary>
    /// The Record32 counterpart of InitAyfWithPlane, with the same step order and the same
    /// first-slot layout.
    /// </summary>
    internal static unsafe eastl.Record32* InitAygWithPlane(
    eastl.Record32* vector,
    valradex.Data.Feature.FPlane* plane,
    eastl.allocator* allocator)
    {
        // As in InitAyfWithPlane, the plane store has to follow qpz to survive.
        qpz((eastl.allocator*)vector,allocator);
        *(valradex.Data.Feature.FPlane**)vector = plane;
        return vector;
    }
    /// <summary>
    /// Returns the first slot of Record32 as an FPlane**. This matches the address that
    /// ToAllocatorAyg uses.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FPlane** PlaneSlotsOfAyg(
    eastl.Record32* vector) { return (valradex.Data.Feature.FPlane**)vector; }
    /// <summary>
    /// Exchanges the plane pointers held in the two slots. The FPlane objects themselves are not
    /// moved or copied.
    /// </summary>
    internal static unsafe void SwapPlanePointers(
    valradex.Data.Feature.FPlane** first,
    valradex.Data.Feature.FPlane** second)
    {
        // The temporary keeps the first pointer alive across the overwrite. Example: with first
        // holding P and second holding Q, the result is first Q and second P.
        var temp = *first;
        *first = *second;
        *second = temp;
    }
    /// <summary>
    /// Swaps only the first pointer-sized slot of the two ayf records. All other bytes of both
    /// records stay where they are.
    /// </summary>
    internal static unsafe void SwapAyfPlanes(
    eastl.ayf* x,
    eastl.ayf* y)
    {
        var temp = *(valradex.Data.Feature.FPlane**)x;
        *(valradex.Data.Feature.FPlane**)x = *(valradex.Data.Feature.FPlane**)y;
        *(valradex.Data.Feature.FPlane**)y = temp;
    }
    /// <summary>
    /// Performs the same single-slot exchange as SwapAyfPlanes. Passing the same record twice
    /// leaves its plane unchanged.
    /// </summary>
    internal static unsafe void SwapAyfPlanesInPlace(
    eastl.ayf* left,
    eastl.ayf* right)
    {
        var temp = *(valradex.Data.Feature.FPlane**)left;
        *(valradex.Data.Feature.FPlane**)left = *(valradex.Data.Feature.FPlane**)right;
        *(valradex.Data.Feature.FPlane**)right = temp;
    }
    /// <summary>
    /// Swaps across record types. This works only because Record32 and ayf both keep their plane
    /// pointer at offset zero.
    /// </summary>
    internal static unsafe void SwapAygWithAyf(
    eastl.Record32* left,
    eastl.ayf* right)
    {
        var temp = *(valradex.Data.Feature.FPlane**)left;
        *(valradex.Data.Feature.FPlane**)left = *(valradex.Data.Feature.FPlane**)right;
        *(valradex.Data.Feature.FPlane**)right = temp;
    }
    /// <summary>
    /// Returns the slot pointer unchanged.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FPlane** PassPlanePointerSlot(
    valradex.Data.Feature.FPlane** x) { return x; }
    /// <summary>
    /// Exchanges the contents of two FPlane pointer slots. The slots can come from PlaneSlotsOfAyf
    /// or PlaneSlotsOfAyg.
    /// </summary>
    internal static unsafe void SwapPlaneSlots(
    valradex.Data.Feature.FPlane** t1,
    valradex.Data.Feature.FPlane** t2)
    {
        var temp = *t1;
        *t1 = *t2;
        *t2 = temp;
    }
    /// <summary>
    /// Empty, so the buffer given to the matching fc PlacementNew is not released here.
    /// </summary>
    internal static unsafe void delete(void* pointer,void* place,fc.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,fc.__clr_placement_new_t tag) { return _Where; }

    /// <summary>
    /// Forwards container ayi, viewed as an ExtractCylinderFromCloud.Output, to ohi.
    /// </summary>
    internal static unsafe void ClearExtractCylinderFromCloudContainer(
    valradex.Container.ayi* container)
    {
        ohi((valradex.Algo.Extraction.ExtractCylinderFromCloud.Output*)container);
    }
    /// <summary>
    /// Identity pass-through for a cylinder feature pointer.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FCylinder* PassCylinderFeature(
    valradex.Data.Feature.FCylinder* _Arg) { return _Arg; }
    internal static unsafe valradex.Algo.Extraction.ExtractCylinderFromCloud.Output* PassExtractCylinderFromCloudOutput(
    valradex.Algo.Extraction.ExtractCylinderFromCloud.Output* _Arg) { return _Arg; }
    internal static unsafe void delete(void* pointer,void* place,js.__clr_placement_new_t tag)
    {
    }
    internal static unsafe void* PlacementNew(ulong size,void* _Where,js.__clr_placement_new_t tag) { return _Where; }
    internal static double PassDouble14(
    double iVal) { return iVal; }

    /// <summary>
    /// Forwards container ayj, viewed as an ExtractCylinderFromMesh.Output, to ohs. The mesh and
    /// cloud cylinder containers use different helpers.
    /// </summary>
    internal static unsafe void ClearExtractCylinderFromMeshContainer(
    valradex.Container.ayj* container)
    {
        ohs((valradex.Algo.Extraction.ExtractCylinderFromMesh.Output*)container);
    }
    /// <summary>
    /// Record77 is treated as an ayl before the call to oid, so its memory must begin with that
    /// layout.
    /// </summary>
    internal static unsafe void ClearAykContainer(
    eastl.Record77* container)
    {
        oid((eastl.ayl*)container);
    }
    internal static unsafe valradex.Algo.Extraction.ExtractCylinderFromMesh.Output* PassExtractCylinderFromMeshOutput(
    valradex.Algo.Extraction.ExtractCylinderFromMesh.Output* _Arg) { return _Arg; }
    /// <summary>
    /// Allocator view of Record01 at offset zero. The same applies to Record36 in ToAllocatorAyn.
    /// </summary>
    internal static unsafe eastl.allocator* ToAllocatorAym(
    eastl.Record01* vector) { return (eastl.allocator*)vector; }
    internal static unsafe eastl.allocator* ToAllocatorAyn(
    eastl.Record36* vector) { return (eastl.allocator*)vector; }
    /// <summary>
    /// The body is empty, so any range of triangle pointers, including first equal to last or null,
    /// is left untouched.
    /// </summary>
    internal static unsafe void NoOpTrianglePointerRange(
    valradex.Data.Primitive.Triangle** first,
    valradex.Data.Primitive.Triangle** last) { }
}
