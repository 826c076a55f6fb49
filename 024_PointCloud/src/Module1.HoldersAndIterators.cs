/*
 * Low-level pointer helpers that work on native-layout records by reading and writing the
 * pointer-sized word at each record's start. Holder records are filled by calling qpz on the
 * holder viewed as an allocator and then storing an element pointer in that leading word. Swap
 * helpers exchange that word, and the allocator and element-pointer views are plain casts of the
 * same address. Iterator records hold one element address that advances in 24-byte steps and is
 * compared by address. Table, list and polyhedron helpers forward to external routines, and a few
 * numeric helpers sit alongside. The class keeps no state of its own, so callers own every pointer
 * passed in and must keep it valid for the call.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Exchanges the pointer-sized word at the start of p with the one at the start of p1 through a
    /// temporary, leaving every later byte of both records untouched. Passing the same address
    /// twice leaves the value as it was, because the temporary writes it back. Every Swap helper in
    /// this class uses these same three steps and differs only in the pointer types it accepts.
    /// </summary>
    internal static unsafe void SwapSectionOutputPointers(eastl.agl* p, eastl.agl* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapSurfaceOutputPointers(eastl.agm* p, eastl.agm* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    /// <summary>
    /// The two arguments have different record types, but only the leading word moves between them,
    /// so a Record24 and an agk trade their first pointer and keep everything else.
    /// </summary>
    internal static unsafe void SwapEdgeOutputPointers(eastl.Record24* p, eastl.agk* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMixedSectionOutputPointers(eastl.Record25* p, eastl.agl* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMixedSurfaceOutputPointers(eastl.Record26* p, eastl.agm* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    /// <summary>
    /// Returns the record's own address as an allocator pointer with no offset added, so the
    /// allocator view and the record begin at the same byte. Every AsAllocator helper in this class
    /// is the same kind of cast.
    /// </summary>
    internal static unsafe eastl.allocator* AsAllocatorA(eastl.oy* s)
    {
        return (eastl.allocator*)s;
    }
    /// <summary>
    /// Returns r unchanged without dereferencing it, so a null argument comes back as null. The
    /// other Return helpers here that only hand back their argument behave the same way.
    /// </summary>
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** ReturnSurfaceOutputRef(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** r)
    {
        return r;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** ReturnSectionOutputRef(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** r)
    {
        return r;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** ReturnEdgePointOutputRef(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** r)
    {
        return r;
    }
    /// <summary>
    /// Swaps the two pointers that t1 and t2 point at. The pointed-to objects are not moved or
    /// copied.
    /// </summary>
    internal static unsafe void SwapEdgePointOutputRefs(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** t1, valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** t2)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(t1) ;
        *(global::System.IntPtr*)(t1) = *(global::System.IntPtr*)((global::System.IntPtr)t2) ;
        *(global::System.IntPtr*)(global::System.IntPtr)t2 = __ptr;
    }
    internal static unsafe void SwapSectionOutputRefs(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** t1, valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** t2)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(t1) ;
        *(global::System.IntPtr*)(t1) = *(global::System.IntPtr*)((global::System.IntPtr)t2) ;
        *(global::System.IntPtr*)(global::System.IntPtr)t2 = __ptr;
    }
    internal static unsafe void SwapSurfaceOutputRefs(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** t1, valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** t2)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(t1) ;
        *(global::System.IntPtr*)(t1) = *(global::System.IntPtr*)((global::System.IntPtr)t2) ;
        *(global::System.IntPtr*)(global::System.IntPtr)t2 = __ptr;
    }
    internal static unsafe eastl.allocator* AsAllocatorB(eastl.oy* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorC(eastl.agh* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorD(eastl.Record11* s)
    {
        return (eastl.allocator*)s;
    }
    /// <summary>
    /// Forwards to qrb with the table viewed as TableSimple at the same address. ClearTableB,
    /// ClearTableC and ClearTableE repeat this call for their own table types.
    /// </summary>
    internal static unsafe void ClearTableA(valradex.Collection.aln* me)
    {
        qrb((valradex.Collection.TableSimple*)me ) ;
    }
    /// <summary>
    /// Calls qra with the requested size and then returns the same table pointer, so calls can be
    /// chained. ReserveTableB, ReserveTableC and ReserveTableD follow the same pattern.
    /// </summary>
    internal static unsafe valradex.Collection.aln* ReserveTableA(valradex.Collection.aln* me, uint uiSize)
    {
        qra((valradex.Collection.TableSimple*)me , uiSize ) ;
        return me;
    }
    /// <summary>
    /// Hands the byte count straight to qrl and returns whatever address qrl yields. AllocateBytes
    /// further down forwards to the same function.
    /// </summary>
    internal static unsafe void* AllocateRawBytes(ulong size)
    {
        return qrl(size);
    }
    /// <summary>
    /// Reads the pointer stored in the holder's first word and reinterprets it as a Multiline. The
    /// holder address is dereferenced without a null check, so me must point at a valid holder.
    /// </summary>
    internal static unsafe valradex.Data.Line.Multiline* GetMultilinePointer(eastl.EastlRecordOne* me)
    {
        return (valradex.Data.Line.Multiline*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe eastl.EastlRecordOne* ReturnMultilineHolderRef(eastl.EastlRecordOne* @_Arg)
    {
        return @_Arg;
    }
    internal static unsafe eastl.allocator* AsAllocatorE(eastl.aqb* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorF(eastl.Record34* s)
    {
        return (eastl.allocator*)s;
    }
    /// <summary>
    /// Runs qpz on the holder viewed as an allocator, then stores x in the holder's leading word
    /// and returns the holder for chaining. Both views start at the same address, and the pointer
    /// store comes second, so x is the value left in the first word after the call.
    /// </summary>
    internal static unsafe eastl.aqb* AssignMultilineHolderA(eastl.aqb* me, valradex.Data.Line.Multiline* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    /// <summary>
    /// Returns the holder's address typed as a pointer to its leading Multiline pointer, which is
    /// the slot AssignMultilineHolderA writes and the Swap helpers exchange.
    /// </summary>
    internal static unsafe valradex.Data.Line.Multiline** AsMultilinePointerPointerA(eastl.aqb* me)
    {
        return (valradex.Data.Line.Multiline**)me;
    }
    internal static unsafe eastl.Record34* AssignMultilineHolderB(eastl.Record34* me, valradex.Data.Line.Multiline* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe valradex.Data.Line.Multiline** AsMultilinePointerPointerB(eastl.Record34* me)
    {
        return (valradex.Data.Line.Multiline**)me;
    }
    internal static unsafe void SwapMultilinePointers(valradex.Data.Line.Multiline** p, valradex.Data.Line.Multiline** p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    /// <summary>
    /// Exchanges only the leading Multiline pointers of two holders through a temporary.
    /// SwapMultilineHolderValues below performs exactly the same steps.
    /// </summary>
    internal static unsafe void SwapMultilineHolders(eastl.aqb* p, eastl.aqb* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMultilineHolderValues(eastl.aqb* p, eastl.aqb* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMixedMultilineHolders(eastl.Record34* p, eastl.aqb* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe valradex.Data.Line.Multiline** ReturnMultilinePointerRef(valradex.Data.Line.Multiline** r)
    {
        return r;
    }
    internal static unsafe void SwapMultilinePointerRefs(valradex.Data.Line.Multiline** t1, valradex.Data.Line.Multiline** t2)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(t1) ;
        *(global::System.IntPtr*)(t1) = *(global::System.IntPtr*)((global::System.IntPtr)t2) ;
        *(global::System.IntPtr*)(global::System.IntPtr)t2 = __ptr;
    }
    /// <summary>
    /// Returns _Where unchanged and ignores both size and the tag. No memory is allocated, so the
    /// caller must already own at least size bytes there. The PlacementNew overloads in this class
    /// differ only in their tag type.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bl.__clr_placement_new_t tag)
    {
        return _Where;
    }
    internal static unsafe valradex.Data.Line.Multiline* ReturnMultiline(valradex.Data.Line.Multiline* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Multiplies by 180 divided by the same pi literal that GetPi returns. For example, an input
    /// of 1.5707963267948966 gives 90, and negative angles stay negative.
    /// </summary>
    internal static double DegreesFromRadians(double iAngleInRad)
    {
        return iAngleInRad * ((double)180.0f / 3.14159265358979323846);
    }
    /// <summary>
    /// Returns _Left only when it is strictly greater. On a tie, or when either value is NaN, the
    /// comparison is false and _Right is returned, so MaxDouble(NaN, 1) gives 1.
    /// </summary>
    internal static double MaxDouble(double _Left, double _Right)
    {
        return _Left > _Right ? _Left : _Right;
    }
    internal static unsafe void* PlacementNew(ulong size, void* _Where, az.__clr_placement_new_t tag)
    {
        return _Where;
    }
    /// <summary>
    /// Compares the two values and returns one of the two pointers, not a copy of the value. On a
    /// tie _Left wins because the test is strict less-than, and a NaN on either side also yields
    /// _Left.
    /// </summary>
    internal static unsafe double* MaxDoublePointer(double* _Left, double* _Right)
    {
        return *_Left < *_Right ? _Right : _Left;
    }
    /// <summary>
    /// Copies the nullable's value into the slot at x1. Reading Value on an empty nullable throws
    /// InvalidOperationException, and in that case nothing is written.
    /// </summary>
    internal static unsafe void StoreNullableDouble(double* x1, ref double? x2)
    {
        *x1 = x2.Value;
    }
    internal static unsafe void* PlacementNew(ulong size, void* _Where, fe.__clr_placement_new_t tag)
    {
        return _Where;
    }
    /// <summary>
    /// Passes the Progress record to qsi, viewed at the same address as a Thermometer.
    /// </summary>
    internal static unsafe void ClearProgressThermometer(PointCloud.Progress* me)
    {
        qsi((valradex.General.Thermometer*)me) ;
    }
    /// <summary>
    /// Returns the same literal that DegreesFromRadians uses, so DegreesFromRadians(GetPi()) gives
    /// 180 up to floating-point rounding.
    /// </summary>
    internal static double GetPi()
    {
        return 3.14159265358979323846;
    }
    /// <summary>
    /// Keeps only bit 0 of the flag value and overwrites the whole first byte of the options with
    /// it. For example, a flag of 3 stores 1 and a flag of 2 stores 0, and any bits already in that
    /// byte are cleared.
    /// </summary>
    internal static unsafe void SetFinalizeFlag(valradex.Scanner.FinalizeOptions* p, valradex.Scanner.FinalizeOptions.Flags iFlag)
    {
        *(global::System.Byte*)(p) = (global::System.Byte)((global::System.Byte)((uint)iFlag & 0x01u));
    }
    internal static unsafe void ClearTableB(valradex.Collection.aqf* me)
    {
        qrb((valradex.Collection.TableSimple*)me ) ;
    }
    internal static unsafe valradex.Collection.aqf* ReserveTableB(valradex.Collection.aqf* me, uint uiSize)
    {
        qra((valradex.Collection.TableSimple*)me , uiSize ) ;
        return me;
    }
    internal static unsafe valradex.Data.Cloud.GCloud* ReturnCloudRefA(valradex.Data.Cloud.GCloud* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Takes the nullable's value, which throws when the nullable is empty, and converts it to uint
    /// before it widens into the ulong slot. The stored value therefore never exceeds
    /// uint.MaxValue.
    /// </summary>
    internal static unsafe void StoreNullableIndex(ulong* x1, ref global::PointCloud.MULongIndex? x2)
    {
        global::PointCloud.MULongIndex __x2 = x2.Value ;
        *x1 = (uint)__x2 ;
    }
    /// <summary>
    /// Casts the pointer to its own type and returns it, so the address is unchanged.
    /// </summary>
    internal static unsafe eastl.oy.Layout* ReturnLayout(eastl.oy.Layout* me)
    {
        return (eastl.oy.Layout*)me;
    }
    internal static unsafe eastl.oy.RawLayout* ReturnRawLayout(eastl.oy.RawLayout* me)
    {
        return (eastl.oy.RawLayout*)me;
    }
    /// <summary>
    /// Returns p1 when the two values are equal. For example, MaxULong(5, 7) gives 7 and
    /// MaxULong(7, 7) gives 7.
    /// </summary>
    internal static ulong MaxULong(ulong p1, ulong p2)
    {
        return p1 >= p2 ? p1 : p2;
    }
    internal static unsafe void* PlacementNew(ulong size, void* _Where, iy.__clr_placement_new_t tag)
    {
        return _Where;
    }
    internal static unsafe std.abm* ReturnAbmRef(std.abm* me)
    {
        return (std.abm*)me;
    }
    internal static unsafe std.abk* ReturnAbkRef(std.abk* me)
    {
        return (std.abk*)me;
    }
    /// <summary>
    /// Passes the string record to kve, viewed at the same address as std.ur, and returns the
    /// character pointer kve gives back.
    /// </summary>
    internal static unsafe char* GetCharPointer(std.th* me)
    {
        return kve((std.ur*)me ) ;
    }
    internal static unsafe void* PlacementNew(ulong size, void* _Where, lg.__clr_placement_new_t tag)
    {
        return _Where;
    }
    /// <summary>
    /// Same forwarding to qrl as AllocateRawBytes.
    /// </summary>
    internal static unsafe void* AllocateBytes(ulong size)
    {
        return qrl(size);
    }
    /// <summary>
    /// Writes the all-bits-set pointer value into the handle's first word, which is the same value
    /// GetInvalidHandle returns, and returns the handle for chaining.
    /// </summary>
    internal static unsafe valradex.Collection.xr* ResetToInvalidHandle(valradex.Collection.xr* me)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)(-1);
        return me;
    }
    /// <summary>
    /// Returns the pointer value -1 as a sentinel. Nothing is allocated or dereferenced.
    /// </summary>
    internal static unsafe valradex.Data.ExtraData.MeshExtraDataBase* GetInvalidHandle()
    {
        return (valradex.Data.ExtraData.MeshExtraDataBase*)(global::System.IntPtr)(-1);
    }
    /// <summary>
    /// Forwards the handle to lmz with false as the second argument.
    /// </summary>
    internal static unsafe void ReleaseHandle(valradex.Collection.xr* me)
    {
        lmz(me, false) ;
    }
    /// <summary>
    /// Stores the same all-bits-set sentinel as ResetToInvalidHandle, here in the first word of a
    /// PrimitiveExtraData.
    /// </summary>
    internal static unsafe valradex.Data.ExtraData.PrimitiveExtraData* ResetToInvalidPrimitive(valradex.Data.ExtraData.PrimitiveExtraData* me)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)(-1);
        return me;
    }
    internal static unsafe void ClearTableC(valradex.Collection.aqh* me)
    {
        qrb((valradex.Collection.TableSimple*)me ) ;
    }
    /// <summary>
    /// Reinterprets an aqh table as an aqj at the same address. No data is converted.
    /// </summary>
    internal static unsafe valradex.Collection.aqj* AsTableView(valradex.Collection.aqh* me)
    {
        return (valradex.Collection.aqj*)me;
    }
    internal static unsafe valradex.Collection.aqh* ReserveTableC(valradex.Collection.aqh* me, uint uiSize)
    {
        qra((valradex.Collection.TableSimple*)me , uiSize ) ;
        return me;
    }
    internal static unsafe valradex.Collection.aeb* ReserveTableD(valradex.Collection.aeb* me, uint uiSize)
    {
        qra((valradex.Collection.TableSimple*)me , uiSize ) ;
        return me;
    }
    internal static unsafe valradex.Data.Surface.GPolyhedron* ReturnPolyhedron(valradex.Data.Surface.GPolyhedron* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Calls lnx with the vertex table passed as untyped memory and followed by a 0. The normal
    /// table is followed by 0 and the index table by 1, and the gradient table and thermometer are
    /// passed through unchanged.
    /// </summary>
    internal static unsafe void InitPolyhedronFromFloats(valradex.Data.Surface.GPolyhedron* a, float* VertexTable, float* NormalTable, uint* IndexTable, float* GradientTable, valradex.General.Thermometer* TheThermo)
    {
        lnx(a, (void*)VertexTable,
            0, (void*)NormalTable, 0, (void*)IndexTable, 1, GradientTable, TheThermo ) ;
    }
    /// <summary>
    /// Identical to InitPolyhedronFromFloats except that the value after the vertex table is 1
    /// instead of 0, since this variant receives a double vertex table.
    /// </summary>
    internal static unsafe void InitPolyhedronFromDoubles(valradex.Data.Surface.GPolyhedron* a, double* VertexTable, float* NormalTable, uint* IndexTable, float* GradientTable, valradex.General.Thermometer* TheThermo)
    {
        lnx(a, (void*)VertexTable,
            1, (void*)NormalTable, 0, (void*)IndexTable, 1, GradientTable, TheThermo ) ;
    }
    /// <summary>
    /// Returns true when qyl reports a nonzero value for the polyhedron, and false when it reports
    /// 0.
    /// </summary>
    internal static unsafe bool IsVertexCountZero(valradex.Data.Surface.GPolyhedron* me)
    {
        return qyl(me ) != 0U;
    }
    /// <summary>
    /// Returns true when qym reports a nonzero value, and false when it reports 0.
    /// </summary>
    internal static unsafe bool IsIndexCountZero(valradex.Data.Surface.GPolyhedron* me)
    {
        return qym(me ) != 0U;
    }
    internal static unsafe void ClearTableE(valradex.Collection.aeb* me)
    {
        qrb((valradex.Collection.TableSimple*)me ) ;
    }
    /// <summary>
    /// Calls lgk on the holder viewed as aqa and then returns the holder so calls can be chained.
    /// </summary>
    internal static unsafe eastl.EastlRecordOne* ClearMultilineHolder(eastl.EastlRecordOne* me)
    {
        lgk((eastl.aqa*)me ) ;
        return me;
    }
    /// <summary>
    /// Reads the first word of the holder and returns it as a Mesh pointer, just as
    /// GetMultilinePointer does for Multiline holders.
    /// </summary>
    internal static unsafe valradex.Data.Surface.Mesh* GetMeshPointer(eastl.EastlTextureMesh* me)
    {
        return (valradex.Data.Surface.Mesh*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe eastl.EastlTextureMesh* ReturnMeshHolderRef(eastl.EastlTextureMesh* @_Arg)
    {
        return @_Arg;
    }
    internal static unsafe eastl.allocator* AsAllocatorG(eastl.Record02* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorH(eastl.Record37* s)
    {
        return (eastl.allocator*)s;
    }
    /// <summary>
    /// Calls qpz on the holder viewed as an allocator before writing x into its leading word, in
    /// the same order as the Multiline assign helpers.
    /// </summary>
    internal static unsafe eastl.Record02* AssignMeshHolderA(eastl.Record02* me, valradex.Data.Surface.Mesh* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe valradex.Data.Surface.Mesh** AsMeshPointerPointerA(eastl.Record02* me)
    {
        return (valradex.Data.Surface.Mesh**)me;
    }
    internal static unsafe eastl.Record37* AssignMeshHolderB(eastl.Record37* me, valradex.Data.Surface.Mesh* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe valradex.Data.Surface.Mesh** AsMeshPointerPointerB(eastl.Record37* me)
    {
        return (valradex.Data.Surface.Mesh**)me;
    }
    internal static unsafe void SwapMeshPointers(valradex.Data.Surface.Mesh** p, valradex.Data.Surface.Mesh** p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMeshHolders(eastl.Record02* p, eastl.Record02* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    internal static unsafe void SwapMeshHolderValues(eastl.Record02* p, eastl.Record02* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    /// <summary>
    /// Moves the leading Mesh pointer between a Record37 and a Record02, and no other bytes change.
    /// </summary>
    internal static unsafe void SwapMixedMeshHolders(eastl.Record37* p, eastl.Record02* p1)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(p) ;
        *(global::System.IntPtr*)(p) = *(global::System.IntPtr*)((global::System.IntPtr)p1) ;
        *(global::System.IntPtr*)(global::System.IntPtr)p1 = __ptr;
    }
    /// <summary>
    /// Doubles a positive capacity and turns 0 into 1, so repeated calls go 0, 1, 2, 4, 8. The me
    /// argument plays no part in the result.
    /// </summary>
    internal static unsafe ulong NextCapacity(eastl.aqa* me, ulong currentCapacity)
    {
        return currentCapacity > 0 ? currentCapacity * 2 : 1;
    }
    /// <summary>
    /// Delegates to lpv with the source bounds and destination and returns lpv's result unchanged.
    /// </summary>
    internal static unsafe valradex.Data.Line.Multiline* CopyMultilineRange(valradex.Data.Line.Multiline* first, valradex.Data.Line.Multiline* last, valradex.Data.Line.Multiline* dest)
    {
        return lpv(first, last, dest ) ;
    }
    internal static unsafe valradex.Data.Line.Multiline* ReturnMultilineRef(valradex.Data.Line.Multiline* r)
    {
        return r;
    }
    internal static unsafe valradex.Data.Surface.Mesh** ReturnMeshRef(valradex.Data.Surface.Mesh** r)
    {
        return r;
    }
    internal static unsafe void SwapMeshRefs(valradex.Data.Surface.Mesh** t1, valradex.Data.Surface.Mesh** t2)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(t1) ;
        *(global::System.IntPtr*)(t1) = *(global::System.IntPtr*)((global::System.IntPtr)t2) ;
        *(global::System.IntPtr*)(global::System.IntPtr)t2 = __ptr;
    }
    /// <summary>
    /// Stores the element address in the iterator's only word and returns the iterator.
    /// SetMultilineIteratorTarget below does exactly the same.
    /// </summary>
    internal static unsafe eastl.Record54* SetMultilineIteratorValue(eastl.Record54* me, valradex.Data.Line.Multiline* i)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)i;
        return me;
    }
    /// <summary>
    /// The iterators are passed by value, so lpz works on copies and the caller's iterator records
    /// are not moved.
    /// </summary>
    internal static unsafe valradex.Data.Line.Multiline* CopyMultilineRangeIter(eastl.Record54 first, eastl.Record54 last, valradex.Data.Line.Multiline* result)
    {
        return lpz(first, last, result ) ;
    }
    internal static unsafe eastl.Record54* SetMultilineIteratorTarget(eastl.Record54* me, valradex.Data.Line.Multiline* mi)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)mi;
        return me;
    }
    /// <summary>
    /// Reads the stored address as a 64-bit integer and adds 24, so an iterator at byte 1000 moves
    /// to byte 1024. The Mesh and Cloud iterators below use the same 24-byte step.
    /// </summary>
    internal static unsafe eastl.Record54* AdvanceMultilineIterator(eastl.Record54* me)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)(*(long*)(me)) + 24;
        return me;
    }
    internal static unsafe valradex.Data.Line.Multiline* GetMultilineIteratorValue(eastl.Record54* me)
    {
        return (valradex.Data.Line.Multiline*)(*(global::System.IntPtr*)(me));
    }
    /// <summary>
    /// Compares the stored addresses only, so two iterators are equal exactly when they point at
    /// the same byte.
    /// </summary>
    internal static unsafe bool IsMultilineIteratorNotEqual(eastl.Record54* a, eastl.Record54* b)
    {
        return (*(global::System.IntPtr*)(a)) != (*(global::System.IntPtr*)(b));
    }
    internal static unsafe valradex.Data.Line.Multiline* ReturnMultilineValue(valradex.Data.Line.Multiline* value)
    {
        return value;
    }
    /// <summary>
    /// The exact negation of IsMultilineIteratorNotEqual.
    /// </summary>
    internal static unsafe bool IsMultilineIteratorEqual(eastl.Record54* a, eastl.Record54* b)
    {
        return (*(global::System.IntPtr*)(a)) == (*(global::System.IntPtr*)(b));
    }
    internal static unsafe valradex.Data.Line.Multiline* GetMultilineIteratorPointer(eastl.Record54* me)
    {
        return (valradex.Data.Line.Multiline*)(*(global::System.IntPtr*)(me));
    }
    /// <summary>
    /// When alignment is 16 or less, it calls the three-argument qqa with a trailing 0 and drops
    /// both alignment arguments. A larger alignment such as 32 uses the five-argument qqa, which
    /// receives the alignment and the offset.
    /// </summary>
    internal static unsafe void* AllocateAligned(eastl.allocator* me, ulong n, ulong alignment, ulong alignmentOffset)
    {
        return alignment <= 16ul ? qqa(me, n, 0) : qqa(me, n, alignment, alignmentOffset, 0) ;
    }
    /// <summary>
    /// Writes x straight into the leading word with no other call, unlike the Assign helpers, which
    /// call qpz first. SetPointerHolderB and SetPointerHolderC do the same.
    /// </summary>
    internal static unsafe eastl.Record27* SetPointerHolderA(eastl.Record27* me, valradex.Collection.xb* x)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe eastl.abr* SetPointerHolderB(eastl.abr* me, valradex.Collection.xb* x)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe eastl.Record67* SetPointerHolderC(eastl.Record67* me, valradex.Collection.xb* pValue)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)pValue;
        return me;
    }
    internal static unsafe valradex.Collection.xb** ReturnPointerRefA(valradex.Collection.xb** r)
    {
        return r;
    }
    internal static unsafe valradex.Collection.xb** ReturnPointerRefB(valradex.Collection.xb** r)
    {
        return r;
    }
    /// <summary>
    /// Writes the pointer held at new_value into obj and returns the previous pointer from obj.
    /// Unlike the Swap helpers, new_value itself is left unchanged.
    /// </summary>
    internal static unsafe valradex.Collection.xb* ExchangePointer(valradex.Collection.xb** obj, valradex.Collection.xb** new_value)
    {
        global::System.IntPtr __ptr = *(global::System.IntPtr*)(obj) ;
        *(global::System.IntPtr*)(obj) = *(global::System.IntPtr*)(new_value) ;
        return (valradex.Collection.xb*)__ptr;
    }
    /// <summary>
    /// Returns the holder's address typed as a pointer to its stored pointer, the same slot that
    /// SetPointerHolderA writes.
    /// </summary>
    internal static unsafe valradex.Collection.xb** AsPointerRefA(eastl.Record27* me)
    {
        return (valradex.Collection.xb**)me;
    }
    internal static unsafe valradex.Collection.xb** AsPointerRefB(eastl.abr* me)
    {
        return (valradex.Collection.xb**)me;
    }
    /// <summary>
    /// Skips a null p, and otherwise calls lrd with p and 1u. The me argument is not read.
    /// </summary>
    internal static unsafe void ReleaseReference(eastl.adh* me, valradex.Collection.xb* p)
    {
        if (p != null)
        {
            lrd(p, 1u) ;
        }
    }
    /// <summary>
    /// Views the holder at the same address as an adh, so ReleaseReference can be called on it.
    /// </summary>
    internal static unsafe eastl.adh* AsRefBaseA(eastl.Record27* me)
    {
        return (eastl.adh*)me;
    }
    internal static unsafe eastl.adh* AsRefBaseB(eastl.abr* me)
    {
        return (eastl.adh*)me;
    }
    internal static unsafe eastl.adh* AsRefBaseC(eastl.Record67* me)
    {
        return (eastl.adh*)me;
    }
    /// <summary>
    /// Calls lqu with this holder and a null pointer.
    /// </summary>
    internal static unsafe void ClearHolder(eastl.Record67* me)
    {
        lqu(me, null) ;
    }
    /// <summary>
    /// Returns the pointer stored in the holder's first word. GetHolderValueB repeats the same
    /// read.
    /// </summary>
    internal static unsafe valradex.Collection.xb* GetHolderValue(eastl.Record67* me)
    {
        return (valradex.Collection.xb*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe valradex.Collection.xb** AsPointerRefC(eastl.Record27* s)
    {
        return (valradex.Collection.xb**)s;
    }
    internal static unsafe valradex.Collection.xb** AsPointerRefD(eastl.abr* s)
    {
        return (valradex.Collection.xb**)s;
    }
    internal static unsafe valradex.Collection.xb* GetHolderValueB(eastl.Record67* me)
    {
        return (valradex.Collection.xb*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bi.__clr_placement_new_t tag)
    {
        return _Where;
    }
    internal static unsafe valradex.Data.Surface.Mesh* ReturnMesh(valradex.Data.Surface.Mesh* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Calls loz on the holder viewed as aqm and returns the holder for chaining.
    /// </summary>
    internal static unsafe eastl.EastlTextureMesh* ClearMeshHolder(eastl.EastlTextureMesh* me)
    {
        loz((eastl.aqm*)me ) ;
        return me;
    }
    /// <summary>
    /// Calls lrw on the holder viewed as aqu and returns the holder for chaining.
    /// </summary>
    internal static unsafe eastl.aqt* ClearCloudHolder(eastl.aqt* me)
    {
        lrw((eastl.aqu*)me ) ;
        return me;
    }
    /// <summary>
    /// Reads the holder's first word as a PointCloud pointer without checking the holder itself for
    /// null.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.PointCloud* GetCloudPointer(eastl.aqt* me)
    {
        return (valradex.Data.Cloud.PointCloud*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe valradex.Scanner.IGridTable* ReturnGridTable(valradex.Scanner.IGridTable* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Calls qpz on the holder viewed as an allocator before writing x into its leading word, in
    /// the same order as the Mesh and Multiline assign helpers.
    /// </summary>
    internal static unsafe eastl.aqv* AssignCloudHolderA(eastl.aqv* me, valradex.Data.Cloud.PointCloud* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    /// <summary>
    /// Yields the same address as AsCloudPointerPointerA, because both are plain casts of me.
    /// </summary>
    internal static unsafe eastl.allocator* AsAllocatorI(eastl.aqv* me)
    {
        return (eastl.allocator*)me;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud** AsCloudPointerPointerA(eastl.aqv* me)
    {
        return (valradex.Data.Cloud.PointCloud**)me;
    }
    internal static unsafe eastl.Record30* AssignCloudHolderB(eastl.Record30* me, valradex.Data.Cloud.PointCloud* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    internal static unsafe eastl.allocator* AsAllocatorJ(eastl.Record30* me)
    {
        return (eastl.allocator*)me;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud** AsCloudPointerPointerB(eastl.Record30* me)
    {
        return (valradex.Data.Cloud.PointCloud**)me;
    }
    /// <summary>
    /// Uses the same 0-to-1, otherwise doubling rule as NextCapacity, for example 3 becomes 6.
    /// NextCapacityC matches it.
    /// </summary>
    internal static unsafe ulong NextCapacityB(eastl.aqm* me, ulong currentCapacity)
    {
        return currentCapacity > 0 ? currentCapacity * 2 : 1;
    }
    internal static unsafe ulong NextCapacityC(eastl.aqu* me, ulong currentCapacity)
    {
        return currentCapacity > 0 ? currentCapacity * 2 : 1;
    }
    /// <summary>
    /// Delegates to lsw and returns its result unchanged. CopyCloudRange does the same through lsx.
    /// </summary>
    internal static unsafe valradex.Data.Surface.Mesh* CopyMeshRange(valradex.Data.Surface.Mesh* first, valradex.Data.Surface.Mesh* last, valradex.Data.Surface.Mesh* dest)
    {
        return lsw(first, last, dest ) ;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* CopyCloudRange(valradex.Data.Cloud.PointCloud* first, valradex.Data.Cloud.PointCloud* last, valradex.Data.Cloud.PointCloud* dest)
    {
        return lsx(first, last, dest ) ;
    }
    internal static unsafe valradex.Data.Surface.Mesh* ReturnMeshRefB(valradex.Data.Surface.Mesh* r)
    {
        return r;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* ReturnCloudRef(valradex.Data.Cloud.PointCloud* r)
    {
        return r;
    }
    /// <summary>
    /// Stores the Mesh address in the iterator's only word. SetMeshIteratorTarget performs the same
    /// write.
    /// </summary>
    internal static unsafe eastl.Record55* SetMeshIteratorValue(eastl.Record55* me, valradex.Data.Surface.Mesh* i)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)i;
        return me;
    }
    internal static unsafe valradex.Data.Surface.Mesh* CopyMeshRangeIter(eastl.Record55 first, eastl.Record55 last, valradex.Data.Surface.Mesh* result)
    {
        return lte(first, last, result ) ;
    }
    internal static unsafe eastl.Record52* SetCloudIteratorValue(eastl.Record52* me, valradex.Data.Cloud.PointCloud* i)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)i;
        return me;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* CopyCloudRangeIter(eastl.Record52 first, eastl.Record52 last, valradex.Data.Cloud.PointCloud* result)
    {
        return ltf(first, last, result ) ;
    }
    internal static unsafe eastl.Record52* SetCloudIteratorTarget(eastl.Record52* me, valradex.Data.Cloud.PointCloud* mi)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)mi;
        return me;
    }
    internal static unsafe eastl.Record55* SetMeshIteratorTarget(eastl.Record55* me, valradex.Data.Surface.Mesh* mi)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)mi;
        return me;
    }
    /// <summary>
    /// Advances the stored address by 24 bytes, so byte 2000 becomes 2024.
    /// </summary>
    internal static unsafe eastl.Record52* AdvanceCloudIterator(eastl.Record52* me)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)(*(long*)(me)) + 24;
        return me;
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* GetCloudIteratorValue(eastl.Record52* me)
    {
        return (valradex.Data.Cloud.PointCloud*)(*(global::System.IntPtr*)(me));
    }
    /// <summary>
    /// Advances the stored address by 24 bytes, the same step as the Multiline and Cloud iterators.
    /// </summary>
    internal static unsafe eastl.Record55* AdvanceMeshIterator(eastl.Record55* me)
    {
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)(*(long*)(me)) + 24;
        return me;
    }
    internal static unsafe valradex.Data.Surface.Mesh* GetMeshIteratorValue(eastl.Record55* me)
    {
        return (valradex.Data.Surface.Mesh*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe bool IsMeshIteratorNotEqual(eastl.Record55* a, eastl.Record55* b)
    {
        return (*(global::System.IntPtr*)(a)) != (*(global::System.IntPtr*)(b));
    }
    internal static unsafe valradex.Data.Surface.Mesh* ReturnMeshValue(valradex.Data.Surface.Mesh* value)
    {
        return value;
    }
    /// <summary>
    /// Compares the addresses stored in the two iterators. IsCloudIteratorEqual returns the
    /// opposite result.
    /// </summary>
    internal static unsafe bool IsCloudIteratorNotEqual(eastl.Record52* a, eastl.Record52* b)
    {
        return (*(global::System.IntPtr*)(a)) != (*(global::System.IntPtr*)(b));
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* ReturnCloudValue(valradex.Data.Cloud.PointCloud* value)
    {
        return value;
    }
    internal static unsafe bool IsMeshIteratorEqual(eastl.Record55* a, eastl.Record55* b)
    {
        return (*(global::System.IntPtr*)(a)) == (*(global::System.IntPtr*)(b));
    }
    internal static unsafe bool IsCloudIteratorEqual(eastl.Record52* a, eastl.Record52* b)
    {
        return (*(global::System.IntPtr*)(a)) == (*(global::System.IntPtr*)(b));
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* GetCloudIteratorPointer(eastl.Record52* me)
    {
        return (valradex.Data.Cloud.PointCloud*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe valradex.Data.Surface.Mesh* GetMeshIteratorPointer(eastl.Record55* me)
    {
        return (valradex.Data.Surface.Mesh*)(*(global::System.IntPtr*)(me));
    }
    internal static unsafe valradex.Data.Cloud.PointCloud* ReturnCloudRefB(valradex.Data.Cloud.PointCloud* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// Always calls raq first. If bit 0 of flags is clear, nothing else happens. When bit 0 is set,
    /// qqq is called unless bit 2 is also set, in which case delete is called with 40. For example,
    /// flags 1 reaches qqq, flags 5 reaches delete, and flags 0 or 4 stop after raq. The pointer is
    /// returned in every case.
    /// </summary>
    internal static unsafe void* ReleaseInputParameter(global::valradex.Data.Feature.TALLEVO.InputParameter* me, uint flags)
    {
        raq(me ) ;
        if ((flags & 0x01U) != 0U)
        {
            if ((flags & 0x04U) == 0U)
            {
                qqq((void*)me) ;
            }
            else
            {
                delete((void*)me, 40ul) ;
            }
        }
        return (void*)me;
    }
    /// <summary>
    /// Passes the record to lak, viewed at the same address as its Layout, and returns the byte
    /// pointer lak gives.
    /// </summary>
    internal static unsafe sbyte* ReturnLayoutBytes(eastl.oy* me)
    {
        return lak((eastl.oy.Layout*)me) ;
    }
    /// <summary>
    /// A plain numeric cast between the two enums, with no range check, so each value maps to the
    /// member with the same underlying number.
    /// </summary>
    internal static global::valradex.Data.Feature.TALLEVO.MSurfacePointTypeId ToMSurfacePointTypeId(global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId iVal)
    {
        return (global::valradex.Data.Feature.TALLEVO.MSurfacePointTypeId)iVal ;
    }
    /// <summary>
    /// The same unchecked numeric cast, applied to the line type enums.
    /// </summary>
    internal static global::valradex.Data.Feature.TALLEVO.MLineForSplineComputationTypeId ToMLineTypeId(global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId iVal)
    {
        return (global::valradex.Data.Feature.TALLEVO.MLineForSplineComputationTypeId)iVal ;
    }
    /// <summary>
    /// Calls lvr on the list viewed as CapacityPolicyLineId and returns the list for chaining.
    /// </summary>
    internal static unsafe eastl.arg* ClearSurfaceTypeList(eastl.arg* me)
    {
        lvr((eastl.CapacityPolicyLineId*)me ) ;
        return me;
    }
    /// <summary>
    /// Calls lvs on the same view. Unlike ClearSurfaceTypeList, it returns nothing.
    /// </summary>
    internal static unsafe void DestroySurfaceTypeList(eastl.arg* me)
    {
        lvs((eastl.CapacityPolicyLineId*)me ) ;
    }
    /// <summary>
    /// Reads the base address from the list's first word and adds n times 4 bytes, so n = 3 lands
    /// 12 bytes past the base. n is not checked against any count here.
    /// </summary>
    internal static unsafe global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId* GetSurfaceTypeAt(eastl.arg* me, ulong n)
    {
        return (global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId*)(*(long*)(me) + (long)(n * 4ul));
    }
    internal static unsafe eastl.arh* ClearLineTypeList(eastl.arh* me)
    {
        lvt((eastl.CapacityPolicySurfacePoint*)me ) ;
        return me;
    }
    internal static unsafe void DestroyLineTypeList(eastl.arh* me)
    {
        lvu((eastl.CapacityPolicySurfacePoint*)me ) ;
    }
    /// <summary>
    /// Uses the same 4-byte stride as GetSurfaceTypeAt, so n = 5 points 20 bytes past the base
    /// address in the list's first word.
    /// </summary>
    internal static unsafe global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* GetLineTypeAt(eastl.arh* me, ulong n)
    {
        return (global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId*)(*(long*)(me) + (long)(n * 4ul));
    }
    internal static unsafe eastl.arg* ReturnSurfaceTypeListRef(eastl.arg* @_Arg)
    {
        return @_Arg;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId* ReturnSurfaceTypeIds(global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId* @_Arg)
    {
        return @_Arg;
    }
    internal static unsafe eastl.arh* ReturnLineTypeListRef(eastl.arh* @_Arg)
    {
        return @_Arg;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* ReturnLineTypeIds(global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* @_Arg)
    {
        return @_Arg;
    }
    /// <summary>
    /// The allocator view and the line-type pointer slot returned by AsLineTypePointerRef share
    /// this same starting address.
    /// </summary>
    internal static unsafe eastl.allocator* AsAllocatorK(eastl.LineIdIterator* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId** AsLineTypePointerRef(eastl.LineIdIterator* s)
    {
        return (global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorL(eastl.SurfacePointIterator* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId** AsSurfaceTypePointerRef(eastl.SurfacePointIterator* s)
    {
        return (global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorM(eastl.Record18* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId** AsLineTypePointerRefB(eastl.Record18* s)
    {
        return (global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)s;
    }
    internal static unsafe eastl.allocator* AsAllocatorN(eastl.Record19* s)
    {
        return (eastl.allocator*)s;
    }
    internal static unsafe global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId** AsSurfaceTypePointerRefB(eastl.Record19* s)
    {
        return (global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)s;
    }
    /// <summary>
    /// The body is empty, so any range, including an empty or reversed one, is left as it is and no
    /// element is visited. DestroyLineTypeRange is likewise empty.
    /// </summary>
    internal static unsafe void DestroySurfaceTypeRange(global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId* first, global::valradex.Data.Feature.TALLEVO.SurfacePointTypeId* last)
    {
    }
    internal static unsafe void DestroyLineTypeRange(global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* first, global::valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* last)
    {
    }
    /// <summary>
    /// Calls qpz on the record viewed as an allocator, then stores the array pointer in the leading
    /// word and returns the record.
    /// </summary>
    internal static unsafe eastl.LineIdIterator* AssignLineTypeArray(eastl.LineIdIterator* me, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
    /// <summary>
    /// Same two steps as AssignLineTypeArray, storing a SurfacePointTypeId array pointer instead.
    /// </summary>
    internal static unsafe eastl.SurfacePointIterator* AssignSurfaceTypeArray(eastl.SurfacePointIterator* me, valradex.Data.Feature.TALLEVO.SurfacePointTypeId* x, eastl.allocator* alloc)
    {
        qpz((eastl.allocator*)me, alloc) ;
        *(global::System.IntPtr*)(me) = (global::System.IntPtr)x;
        return me;
    }
}
