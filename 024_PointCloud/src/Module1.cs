/*
 * Provides small unmanaged helpers for the point-cloud and feature-output records. They read and
 * write the first 64-bit word of a record, reinterpret one record pointer as another type, swap or
 * hand over owned pointers, and turn element counts into byte counts for allocation and
 * deallocation routines. Allocation goes through AllocateBytesOrLarge, which returns null for zero
 * bytes, sends requests of 4096 bytes or more to ley and smaller ones to @new; the wide-char
 * variants first send counts above long.MaxValue to koc and then double them. Ownership moves of
 * ScanInfo and sbyte pointers read the word and zero the source, so the source no longer refers to
 * the pointer afterwards. The Delete* methods always run a teardown routine first and free the
 * object only when bit 0 of their flags is set.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal partial class Module1
{
    /// <summary>
    /// Returns _Where unchanged. The size and tag are never read, so no memory is obtained here and
    /// the caller must already hold storage large enough at that address.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong __unnamed000,
                                              void* _Where,
                                              gp.__clr_placement_new_t __unnamed002)
    {
        var _Where_0 = _Where;
        return _Where_0;
    }
    /// <summary>
    /// Returns at once and frees nothing at place. Storage reached through PlacementNew must be
    /// released by whoever supplied it.
    /// </summary>
    internal static unsafe void delete(void* pointer,
                                       void* place,
                                       gp.__clr_placement_new_t tag)
    {
        return;
    }
    /// <summary>
    /// Like the three-argument overload, this ignores _Size and hands back the given address as the
    /// result.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _Size,
                                              void* _Where)
    {
        var _Where_0 = _Where;
        return _Where_0;
    }
    /// <summary>
    /// Forwards the pointer unchanged to qqq. FreeStorageBuffer and FreeStorageBlock below do
    /// exactly the same thing, so the three names can be used interchangeably.
    /// </summary>
    internal static unsafe void FreeStorage(void* ipAddress)
    {
        qqq(ipAddress);
        return;
    }
    internal static unsafe void FreeStorageBuffer(void* ipAddress)
    {
        qqq(ipAddress);
        return;
    }
    internal static unsafe void FreeStorageBlock(void* ipAddress)
    {
        qqq(ipAddress);
        return;
    }
    /// <summary>
    /// The result is marshalled as a single byte, and its value is false on every call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AlwaysFalse()
    {
        var num = false;
        return num;
    }
    /// <summary>
    /// Passes the exception_ptr's own address, not anything stored inside it, to
    /// __ExceptionPtrDestroy.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* _Left)
    {
        __ExceptionPtrDestroy((void*)_Left);
        return;
    }
    /// <summary>
    /// 9223372036854775807 is long.MaxValue (2^63 − 1).
    /// </summary>
    internal static long MaxLongValue()
    {
        var num = 9223372036854775807L;
        return num;
    }
    /// <summary>
    /// Hands back _Left and reads nothing from _Right, so the target record keeps its previous
    /// contents.
    /// </summary>
    [SpecialName]
    internal static unsafe std.sx* AssignSx(std.sx* _Left,
                                            std.sx* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    internal static unsafe void* Allocate(ulong _Bytes)
    {
        var result = Module1.@new(_Bytes);
        return result;
    }
    /// <summary>
    /// ResetContainerBase, CopyContainerBase and BindAllocator return without touching either
    /// argument.
    /// </summary>
    internal static unsafe void ResetContainerBase(std._Container_base0* _Left)
    {
        return;
    }
    internal static unsafe void CopyContainerBase(std._Container_base0* _Left,
                                                  std._Container_base0* _Right)
    {
        return;
    }
    internal static unsafe void BindAllocator(std._Container_base0* this0,
                                              std._Fake_allocator* _Parent)
    {
        return;
    }
    /// <summary>
    /// Copies only the first 8 bytes of _Right into _Left and returns _Left. Bytes past that word
    /// are left as they were in the target.
    /// </summary>
    internal static unsafe std._Iterator_base12* CopyIterator(std._Iterator_base12* _Left,
                                                              std._Iterator_base12* _Right)
    {
        var num = *(long*)_Right;
        *(long*)_Left = num;
        var this0 = _Left;
        return this0;
    }
    /// <summary>
    /// Returns this0 without storing the allocator or container pointer, so nothing links the proxy
    /// to them.
    /// </summary>
    internal static unsafe std._Fake_proxy_ptr_impl* InitProxyPtr(std._Fake_proxy_ptr_impl* this0,
                                                                  std._Fake_allocator* allocator,
                                                                  std._Container_base0* container)
    {
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe void DestroyProxyPtr(std._Fake_proxy_ptr_impl* this0)
    {
        return;
    }
    /// <summary>
    /// Accepts any order value, including ones that do not match a memory_order member, and does
    /// nothing with it.
    /// </summary>
    internal static void _Check_memory_order(uint _Order)
    {
        return;
    }
    /// <summary>
    /// Compares the pointed-to words as unsigned 64-bit values. On a tie _Left wins: with both
    /// words 5, _Left is returned. A word with its top bit set counts as larger than any word
    /// without it.
    /// </summary>
    internal static unsafe ulong* MaxPointer(ulong* _Left,
                                             ulong* _Right)
    {
        ulong* result = default;
        ulong* result_0;
        if ((ulong)(*(long*)_Left) >= (ulong)(*(long*)_Right))
        {
            result = _Left;
            result_0 = result;
            return result_0;
        }
        result = _Right;
        result_0 = result;
        return result_0;
    }
    /// <summary>
    /// Both paths are reinterpreted as std.th and passed to vex; the target pointer is returned
    /// whatever vex does. CopyAssignPath below follows the same pattern but calls kuh instead.
    /// </summary>
    internal static unsafe std.filesystem.path* AssignFilesystemPath(std.filesystem.path* target,
                                                                     std.filesystem.path* source)
    {
        vex((std.th*)target, (std.th*)source);
        return target;
    }
    [SpecialName]
    internal static unsafe std.filesystem.path* CopyAssignPath(std.filesystem.path* _Left,
                                                               std.filesystem.path* _Right)
    {
        kuh((std.th*)_Left, (std.th*)_Right);
        return _Left;
    }
    /// <summary>
    /// The tag is accepted only for its type and is never read.
    /// </summary>
    internal static void AcquireOrderTag(eastl.@internal.memory_order_acquire_s tag)
    {
        return;
    }
    /// <summary>
    /// Copies the state word from _Other before inspecting it, so both tokens hold the same state
    /// pointer afterwards.
    /// </summary>
    [SpecialName]
    internal static unsafe std.stop_token* CopyStopToken(std.stop_token* _Left,
                                                         std.stop_token* _Other)
    {
        var num = *(long*)_Other;
        *(long*)_Left = num;
        var num_0 = num;
        var ptr = (std._Stop_state*)num_0;
        std._Stop_state* ptr_0 = ptr;
        // An empty token (state word 0) skips qqj, so copying an empty token yields an empty token
        // and makes no further call.
        if (ptr_0 != null)
        {
            var ptr_1 = (std.vl*)ptr;
            var memoryOrder = std.memory_order.memory_order_relaxed;
            // qqj receives the state, the value 1 and relaxed memory order. The order is fixed
            // here regardless of the caller's context.
            qqj(ptr_1, 1U, memoryOrder);
        }
        var this0 = _Left;
        return this0;
    }
    /// <summary>
    /// Stores the type_info address itself as the first word of the type_index. Two indexes built
    /// from the same type_info therefore hold equal words.
    /// </summary>
    internal static unsafe std.type_index* SetTypeInfo(std.type_index* _Left,
                                                       type_info* _Tinfo)
    {
        *(long*)_Left = (long)_Tinfo;
        var this0 = _Left;
        return this0;
    }
    /// <summary>
    /// Returns true for any argument, including null, because _Obj is never read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRangeValid(PointCloud.Data.Cloud.Attribute.RangeAttribute* _Obj)
    {
        var num = true;
        return num;
    }
    /// <summary>
    /// Reinterprets the range data as eastl.oy and calls lbq, the same routine DestroyLayout uses.
    /// </summary>
    internal static unsafe void DestroyRangeData(PointCloud.Data.Cloud.Attribute.RangeAttributeData* _Start)
    {
        lbq((eastl.oy*)_Start);
        return;
    }
    /// <summary>
    /// _Obj is ignored and the count comes from kxf alone. GetStripeCount and GetTileCount follow
    /// the same shape with kxh and kxi, so every object of a given kind yields the same count.
    /// </summary>
    internal static unsafe int GetPatchCount(PointCloud.Data.Cloud.Attribute.CloudPatch* _Obj)
    {
        var num = kxf();
        return num;
    }
    internal static unsafe int GetStripeCount(PointCloud.Data.Cloud.Attribute.CloudStripe* _Obj)
    {
        var num = kxh();
        return num;
    }
    internal static unsafe int GetTileCount(PointCloud.Data.Cloud.Attribute.CloudTile* _Obj)
    {
        var num = kxi();
        return num;
    }
    /// <summary>
    /// Reinterprets the buffer and forwards it to ksx with no other work.
    /// </summary>
    internal static unsafe void DisposeWkBuffer(eastl.wk* this0)
    {
        ksx((eastl.Internal.wm*)this0);
        return;
    }
    /// <summary>
    /// Reads the held pointer and zeroes the word before returning it. If the record held P, the
    /// caller receives P and the record now holds 0, so a later GetPointer on it returns null.
    /// </summary>
    internal static unsafe sbyte* TakeOwnership(Record86* _Left)
    {
        var num = *(long*)_Left;
        *(long*)_Left = 0L;
        var ptr = (sbyte*)num;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// Reads the word without clearing it, so the record keeps the pointer afterwards.
    /// </summary>
    internal static unsafe sbyte* GetPointer(Record86* s)
    {
        var ptr = (sbyte*)(*(long*)s);
        return ptr;
    }
    /// <summary>
    /// Hands the held pointer to qre but leaves the word as it is, so the record still contains the
    /// same address after this call.
    /// </summary>
    internal static unsafe void FreeHeldPointer(Record86* s)
    {
        var ptr = (void*)(*(long*)s);
        qre(ptr);
        return;
    }
    /// <summary>
    /// Stores whatever qqm(_size) returns as the first word. Any pointer previously held there is
    /// overwritten, not passed to qre.
    /// </summary>
    internal static unsafe Record86* ResetToNewBlock(Record86* this0,
                                                    ulong _size)
    {
        var num = qqm(_size);
        *(long*)this0 = num;
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Both tables are reinterpreted as TableSimple and qra does the copy; this0 is returned so
    /// that assignments can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe PointCloud.Collection.vy* CopyAssignTable(PointCloud.Collection.vy* this0,
                                                                     PointCloud.Collection.vy* iTableToCopy)
    {
        qra((PointCloud.Collection.TableSimple*)this0, (PointCloud.Collection.TableSimple*)iTableToCopy);
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// A record counts as holding a value exactly when its first word is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasValue(Record68* _Left)
    {
        var num = *(long*)_Left;
        var flag = num != 0L;
        return flag;
    }
    /// <summary>
    /// Returns the held ScanInfo pointer without clearing it; ownership stays with the record.
    /// </summary>
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo* GetScanInfo(Record68* _Left)
    {
        var num = *(long*)_Left;
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo*)num;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// Resets through kuw with a null pointer, the same routine that move assignment uses, so both
    /// paths share one replacement step.
    /// </summary>
    internal static unsafe void ClearScanInfo(Record68* this0)
    {
        kuw(this0, null);
        return;
    }
    /// <summary>
    /// p's word is read and zeroed before kuw runs. If this0 and p are the same record, the word is
    /// already 0 when kuw is called, and kuw receives the original pointer.
    /// </summary>
    internal static unsafe Record68* MoveAssignScanInfo(Record68* this0,
                                                       Record68* p)
    {
        var num = *(long*)p;
        *(long*)p = 0L;
        kuw(this0, (PointCloud.Data.Cloud.vr.ScanInfo*)num);
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Writes 0, which HasValue reads as empty and GetScanInfo returns as null.
    /// </summary>
    internal static unsafe Record68* InitScanInfoEmpty(Record68* this0)
    {
        *(long*)this0 = 0L;
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Stores pValue directly, without looking at or releasing whatever the word held before; meant
    /// for fresh storage.
    /// </summary>
    internal static unsafe Record68* InitScanInfo(Record68* this0,
                                                 PointCloud.Data.Cloud.vr.ScanInfo* pValue)
    {
        var num = pValue;
        *(long*)this0 = (long)num;
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Returns 9223372036854775806, which is 2^63 − 2, whatever this0 points to.
    /// </summary>
    internal static unsafe ulong MaxSizeMinusTwo(std.th* this0)
    {
        var num = 9223372036854775806UL;
        return num;
    }
    /// <summary>
    /// ReleaseAbjState, ReleaseUrState, ReleaseAblState and ReleaseAahState all return without
    /// touching their argument.
    /// </summary>
    internal static unsafe void ReleaseAbjState(std.abj* this0)
    {
        return;
    }
    internal static unsafe void ReleaseUrState(std.ur* this0)
    {
        return;
    }
    /// <summary>
    /// Reinterprets _Where as std.aah and returns kvm's result as the character pointer.
    /// </summary>
    internal static unsafe sbyte* GetPnCString(std.pn* _Where)
    {
        var ptr = kvm((std.aah*)_Where);
        return ptr;
    }
    internal static unsafe void ReleaseAblState(std.abl* this0)
    {
        return;
    }
    internal static unsafe void ReleaseAahState(std.aah* this0)
    {
        return;
    }
    /// <summary>
    /// Runs qqp on the object before any freeing. With flags 0, or with flags 2 where bit 0 is
    /// clear, only that teardown happens. With flags 1 the memory is also released with 16 as the
    /// size. Either way the original address is returned.
    /// </summary>
    internal static unsafe void* DeleteMeshHole(PointCloud.Algo.Reconstruction.MeshHole* this0,
                                                uint __flags)
    {
        var this0_0 = this0;
        qqp((void*)this0);
        if ((__flags & 1U) != 0U)
        {
            Module1.delete((void*)this0, 16UL);
        }
        var result = this0_0;
        return result;
    }
    /// <summary>
    /// Reinterprets the record as AdditionalFlushAndGapOutput and calls ksf, the same teardown
    /// routine DeleteFlushAndGapOutput runs.
    /// </summary>
    internal static unsafe void DisposeWm(eastl.Internal.wm* this0)
    {
        ksf((valradex.AutomotiveFeature.Data.AdditionalFlushAndGapOutput*)this0);
        return;
    }
    /// <summary>
    /// This and the other Cast* methods only reinterpret the address as another pointer type. No
    /// data is read or moved, and the pointer value is unchanged.
    /// </summary>
    internal static unsafe eastl.abv* CastToAbv(eastl.abu* this0)
    {
        var this0_0 = (eastl.abv*)this0;
        return this0_0;
    }
    /// <summary>
    /// Treats the start of the record as a slot that holds one ScanInfo pointer, matching how
    /// SetScanInfoPtr writes the first word.
    /// </summary>
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** CastToScanInfoPtrs(eastl.abu* _Where)
    {
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo**)_Where;
        return ptr;
    }
    /// <summary>
    /// Writes last into the first word and returns this0; the previous word is overwritten.
    /// </summary>
    internal static unsafe eastl.abu* SetScanInfoPtr(eastl.abu* this0,
                                                    PointCloud.Data.Cloud.vr.ScanInfo* last)
    {
        *(long*)this0 = (long)last;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe eastl.abv* CastXmToAbv(Record68* this0)
    {
        var this0_0 = (eastl.abv*)this0;
        return this0_0;
    }
    /// <summary>
    /// Same take-and-zero sequence as TakeOwnership, but for a ScanInfo holder. The caller becomes
    /// responsible for the returned pointer, and HasValue on the record is false afterwards.
    /// </summary>
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo* TakeScanInfo(Record68* this0)
    {
        var num = *(long*)this0;
        *(long*)this0 = 0L;
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo*)num;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// Reinterprets the iterator and passes it to kvt with 0.
    /// </summary>
    internal static unsafe void ResetIterator(eastl.Internal.xq* this0)
    {
        kvt((PointCloud.Collection.LightTableOfBit.Iterator*)this0, 0U);
        return;
    }
    internal static unsafe int* CastToIntPtr(Record85* this0)
    {
        var ptr = (int*)this0;
        return ptr;
    }
    internal static unsafe std.abk* CastToAbk(std.th* this0)
    {
        var this0_0 = (std.abk*)this0;
        return this0_0;
    }
    internal static unsafe std.abk* CastToAbkFromTh(std.th* source)
    {
        var ptr = (std.abk*)source;
        return ptr;
    }
    internal static unsafe void ReleaseUrBuffer(std.ur._Bxty* this0)
    {
        return;
    }
    internal static unsafe std.abk* InitAbkAllocator(std.abk* this0,
                                                     std.abk* _Al)
    {
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// MaxAbkSize and MaxPnSize both report long.MaxValue, the same limit that AllocateWideChars
    /// checks before doubling a count.
    /// </summary>
    internal static unsafe ulong MaxAbkSize(std.abk* this0)
    {
        var num = 9223372036854775807UL;
        return num;
    }
    /// <summary>
    /// Converts a character count to bytes at two per char: 10 chars become 20 bytes for kzb. _Al
    /// is not used.
    /// </summary>
    internal static unsafe void DeallocateWideChars(std.abk* _Al,
                                                    char* _Ptr,
                                                    ulong _Count)
    {
        var ptr = (void*)_Ptr;
        var num = _Count * 2UL;
        kzb(ptr, num);
        return;
    }
    internal static unsafe std.abm* CastPnToAbm(std.pn* this0)
    {
        var this0_0 = (std.abm*)this0;
        return this0_0;
    }
    internal static unsafe std.abm* CastPnToAbmAlt(std.pn* source)
    {
        var ptr = (std.abm*)source;
        return ptr;
    }
    internal static unsafe void ReleaseAahBuffer(std.aah._Bxty* this0)
    {
        return;
    }
    internal static unsafe std.abm* InitAbmAllocator(std.abm* this0,
                                                     std.abm* _Al)
    {
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Byte elements need no scaling, so _Count goes to kzb unchanged.
    /// </summary>
    internal static unsafe void DeallocateBytes(std.abm* _Al,
                                                sbyte* _Ptr,
                                                ulong _Count)
    {
        var ptr = (void*)_Ptr;
        kzb(ptr, _Count);
        return;
    }
    /// <summary>
    /// Copies one 16-bit unit; CopyCharValue below does the same.
    /// </summary>
    internal static unsafe void CopyChar(char* _Left,
                                         char* _Right)
    {
        var num = *(ushort*)_Right;
        *(ushort*)_Left = num;
        return;
    }
    /// <summary>
    /// ksf tears the object down first. Only when bit 0 of __flags is set is the memory released,
    /// with 224 as the size, and the original pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteFlushAndGapOutput(valradex.AutomotiveFeature.Data.AdditionalFlushAndGapOutput* this0,
                                                         uint __flags)
    {
        var this0_0 = this0;
        ksf((valradex.AutomotiveFeature.Data.AdditionalFlushAndGapOutput*)this0);
        if ((__flags & 1U) != 0U)
        {
            Module1.delete((void*)this0, 224UL);
        }
        var result = this0_0;
        return result;
    }
    /// <summary>
    /// Tears the table down through qrb after reinterpreting it as TableSimple.
    /// </summary>
    internal static unsafe void DestroyAdcTable(PointCloud.Collection.adc* this0)
    {
        qrb((PointCloud.Collection.TableSimple*)this0);
        return;
    }
    /// <summary>
    /// These CopyAssign methods return _Left without reading _Right, so the target keeps its
    /// previous contents.
    /// </summary>
    [SpecialName]
    internal static unsafe std.abk* CopyAssignAbk(std.abk* _Left,
                                                  std.abk* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.abm* CopyAssignAbm(std.abm* _Left,
                                                  std.abm* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** CastToScanInfoPtrsAlt(eastl.abu* source)
    {
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo**)source;
        return ptr;
    }
    internal static unsafe eastl.abv* CastAdiToAbv(Record28* this0)
    {
        var this0_0 = (eastl.abv*)this0;
        return this0_0;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** CastAdiToScanInfoPtrs(Record28* _Where)
    {
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo**)_Where;
        return ptr;
    }
    /// <summary>
    /// Stores fill_value as the first word of the Record28 and returns the record.
    /// </summary>
    internal static unsafe Record28* SetAdiScanInfo(Record28* this0,
                                                   PointCloud.Data.Cloud.vr.ScanInfo* fill_value)
    {
        *(long*)this0 = (long)fill_value;
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// A null p makes no call. Otherwise p is passed to kwo with the value 1. this0 is never read.
    /// </summary>
    internal static unsafe void ReleaseScanInfoIfAny(eastl.abv* this0,
                                                     PointCloud.Data.Cloud.vr.ScanInfo* p)
    {
        if (p != null)
        {
            kwo(p, 1U);
        }
        return;
    }
    internal static unsafe std.abk* CastAbjToAbk(std.abj* this0)
    {
        var this0_0 = (std.abk*)this0;
        return this0_0;
    }
    internal static unsafe std.abk* CastAbjToAbkAlt(std.abj* source)
    {
        var ptr = (std.abk*)source;
        return ptr;
    }
    /// <summary>
    /// Returns without copying anything from _Right.
    /// </summary>
    internal static unsafe void CopyTh(std.th* _Left,
                                       std.th* _Right)
    {
        return;
    }
    /// <summary>
    /// Frees capacity plus one chars, at two bytes each: capacity 15 gives (15 + 1) × 2 = 32 bytes.
    /// This matches the size AllocateWideCharsWithCapacity requests for the same capacity.
    /// </summary>
    internal static unsafe void DeallocateWideOld(std.abk* _Al,
                                                  char* _Old_ptr,
                                                  ulong _Capacity)
    {
        var ptr = (void*)_Old_ptr;
        var num = (_Capacity + 1UL) * 2UL;
        kzb(ptr, num);
        return;
    }
    internal static unsafe void ReleaseUrBufferAlt(std.ur._Bxty* this0)
    {
        return;
    }
    internal static unsafe void ReleaseUrState2(std.ur* this0)
    {
        return;
    }
    internal static unsafe std.abm* CastAblToAbm(std.abl* this0)
    {
        var this0_0 = (std.abm*)this0;
        return this0_0;
    }
    internal static unsafe std.abm* CastAblToAbmAlt(std.abl* source)
    {
        var ptr = (std.abm*)source;
        return ptr;
    }
    internal static unsafe void CopyPnState(std.pn* _Left,
                                            std.pn* _Right)
    {
        return;
    }
    /// <summary>
    /// Frees capacity plus one bytes, for example 16 for capacity 15, matching
    /// AllocateBytesWithCapacity.
    /// </summary>
    internal static unsafe void DeallocateAbmBuffer(std.abm* _Al,
                                                    sbyte* _Old_ptr,
                                                    ulong _Capacity)
    {
        var ptr = (void*)_Old_ptr;
        kzb(ptr, _Capacity + 1UL);
        return;
    }
    internal static unsafe void ReleaseAahBufferAlt(std.aah._Bxty* this0)
    {
        return;
    }
    internal static unsafe void ReleaseAahState2(std.aah* this0)
    {
        return;
    }
    /// <summary>
    /// Copies one signed byte from _Right to _Left.
    /// </summary>
    internal static unsafe void CopySbyteValue(sbyte* _Left,
                                               sbyte* _Right)
    {
        var num = *_Right;
        *_Left = num;
        return;
    }
    internal static unsafe void CopyCharValue(char* _Left,
                                              char* _Right)
    {
        var num = *(ushort*)_Right;
        *(ushort*)_Left = num;
        return;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** CastAdiToScanInfoPtrsAlt2(Record28* source)
    {
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo**)source;
        return ptr;
    }
    internal static unsafe void CopySbyteValueAlt(sbyte* _Left,
                                                  sbyte* _Right)
    {
        var num = *_Right;
        *_Left = num;
        return;
    }
    /// <summary>
    /// Forwards to lbq, which DestroyRangeData also reaches for range data.
    /// </summary>
    internal static unsafe void DestroyLayout(eastl.oy* this0)
    {
        lbq(this0);
        return;
    }
    /// <summary>
    /// This and the PassThrough* methods return their argument unchanged. They exist only to give
    /// the value back under its declared type.
    /// </summary>
    internal static unsafe char* PassThroughCharPointer(char* _Ptr)
    {
        var _Ptr_0 = _Ptr;
        char* result = _Ptr_0;
        return result;
    }
    /// <summary>
    /// Returns the logical negation of lbt(lhs, rhs); whatever lbt reports, the result is its
    /// opposite.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LayoutNotLessThan(eastl.oy* lhs,
                                                  eastl.oy* rhs)
    {
        var num = lbt(lhs, rhs);
        var flag = !num;
        return flag;
    }
    internal static unsafe eastl.afg.type* PassThroughAfgType(eastl.afg.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.AdditionalFlushAndGapOutput* PassThroughFlushOutput(valradex.AutomotiveFeature.Data.AdditionalFlushAndGapOutput* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.afh.type* PassThroughAfhType(eastl.afh.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe PointCloud.Data.Cloud.PointCloud* PassThroughPointCloud(PointCloud.Data.Cloud.PointCloud* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe PointCloud.Math.Algebra.GVector3* PassThroughGVector3(PointCloud.Math.Algebra.GVector3* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.afi.type* PassThroughAfiType(eastl.afi.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe bool* PassThroughBool(bool* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe PointCloud.Data.Line.Multiline* PassThroughMultiline(PointCloud.Data.Line.Multiline* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.afh.type* PassThroughAfhTypeAlt(eastl.afh.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe eastl.afj.type* PassThroughAfjType(eastl.afj.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe double* PassThroughDouble(double* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.abv* PassThroughAbv(eastl.abv* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.abv* PassThroughAbvAlt(eastl.abv* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.afk.type* PassThroughAfkType(eastl.afk.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    /// <summary>
    /// Reinterprets p as an iterator and lets qrc copy first into it.
    /// </summary>
    internal static unsafe void CopyLightTableIterator(eastl.vv* p,
                                                       PointCloud.Collection.LightTableOfBit.Iterator* first)
    {
        qrc((PointCloud.Collection.LightTableOfBit.Iterator*)p, first);
        return;
    }
    internal static unsafe int* CastAfmToIntPtr(std.afm* _Source)
    {
        var ptr = (int*)_Source;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// In an unchecked context, int.MinValue negates to itself because +2147483648 does not fit in
    /// an int.
    /// </summary>
    internal static int NegateInt(int val)
    {
        var num = -val;
        return num;
    }
    internal static unsafe int* PassThroughIntPtr(int* ptr)
    {
        return ptr;
    }
    /// <summary>
    /// Reads the count through the pointer and treats it directly as a byte count. A count of 0
    /// yields null via AllocateBytesOrLarge.
    /// </summary>
    internal static unsafe sbyte* AllocateAbmCount(std.abm* _Al,
                                                   ulong* _Count)
    {
        var num = *(long*)_Count;
        var num_0 = AllocateBytesOrLarge((ulong)num);
        var result = (sbyte*)num_0;
        return result;
    }
    internal static unsafe sbyte* PassThroughSbytePtr(sbyte* _Ptr)
    {
        var _Ptr_0 = _Ptr;
        sbyte* result = _Ptr_0;
        return result;
    }
    /// <summary>
    /// Counts above long.MaxValue go to koc before doubling, since doubling such a value would not
    /// fit in 64 bits. A count of 3 becomes a 6-byte request.
    /// </summary>
    internal static unsafe char* AllocateAbkCount(std.abk* _Al,
                                                  ulong* _Count)
    {
        var num = *(long*)_Count;
        var num_0 = (ulong)num;
        if (num_0 > 9223372036854775807UL)
        {
            koc();
        }
        var num_1 = num_0 * 2UL;
        var num_2 = AllocateBytesOrLarge(num_1);
        var result = (char*)num_2;
        return result;
    }
    /// <summary>
    /// Returns _Left when the words are equal or _Left's is smaller, using an unsigned comparison.
    /// With 7 and 4, _Right (4) is returned; with 4 and 4, _Left is returned.
    /// </summary>
    internal static unsafe ulong* MinPointer(ulong* _Left,
                                             ulong* _Right)
    {
        ulong* result = default;
        if ((ulong)(*(long*)_Right) >= (ulong)(*(long*)_Left))
        {
            result = _Left;
            var result_0 = result;
            return result_0;
        }
        result = _Right;
        var result_1 = result;
        return result_1;
    }
    internal static unsafe std.ur* PassThroughUr(std.ur* _Val)
    {
        var _Val_0 = _Val;
        std.ur* result = _Val_0;
        return result;
    }
    internal static unsafe std.abk* PassThroughAbk(std.abk* _Arg)
    {
        var _Arg_0 = _Arg;
        std.abk* result = _Arg_0;
        return result;
    }
    internal static unsafe std.abm* PassThroughAbm(std.abm* _Arg)
    {
        var _Arg_0 = _Arg;
        std.abm* result = _Arg_0;
        return result;
    }
    internal static unsafe char* PassThroughChar(char* _Val)
    {
        var _Val_0 = _Val;
        char* result = _Val_0;
        return result;
    }
    internal static unsafe sbyte* PassThroughSbyte(sbyte* _Val)
    {
        var _Val_0 = _Val;
        sbyte* result = _Val_0;
        return result;
    }
    /// <summary>
    /// Writes new_value's pointer into obj and returns what obj held before. new_value itself is
    /// not cleared, so afterwards both slots hold the same pointer.
    /// </summary>
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo* ExchangeScanInfo(PointCloud.Data.Cloud.vr.ScanInfo** obj,
                                                                               PointCloud.Data.Cloud.vr.ScanInfo** new_value)
    {
        var num = *(long*)obj;
        *(long*)obj = *(long*)new_value;
        var ptr = (PointCloud.Data.Cloud.vr.ScanInfo*)num;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.afk.type* PassThroughAfkTypeAlt(eastl.afk.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe int* PassThroughIntValue(int* value)
    {
        var value_0 = value;
        return value_0;
    }
    /// <summary>
    /// Copies the 8-byte pointer value, not the characters it points at.
    /// </summary>
    internal static unsafe void CopyCharPointer(char** _Obj,
                                                char** _Rep)
    {
        *(long*)_Obj = *(long*)_Rep;
        return;
    }
    internal static unsafe std.aah* PassThroughAah(std.aah* _Val)
    {
        var _Val_0 = _Val;
        std.aah* result = _Val_0;
        return result;
    }
    internal static unsafe void CopySbytePointer(sbyte** _Obj,
                                                 sbyte** _Rep)
    {
        *(long*)_Obj = *(long*)_Rep;
        return;
    }
    internal static unsafe void CopyCharPointerAlt(char** _Obj,
                                                   char** _Rep)
    {
        *(long*)_Obj = *(long*)_Rep;
        return;
    }
    /// <summary>
    /// ResetCharPointer and ResetSbytePointer leave the slot unchanged.
    /// </summary>
    internal static unsafe void ResetCharPointer(char** _Obj)
    {
        return;
    }
    internal static unsafe void ResetSbytePointer(sbyte** _Obj)
    {
        return;
    }
    /// <summary>
    /// Writes one 16-bit unit to _Location and returns _Location, so a caller can chain on the
    /// written slot.
    /// </summary>
    internal static unsafe char* CopyCharAt(char* _Location,
                                            char* _Val)
    {
        var num = *(ushort*)_Val;
        *(ushort*)_Location = num;
        var _Location_0 = _Location;
        char* result = _Location_0;
        return result;
    }
    /// <summary>
    /// Same as CopyCharAt but for a single signed byte.
    /// </summary>
    internal static unsafe sbyte* CopySbyteAt(sbyte* _Location,
                                              sbyte* _Val)
    {
        var num = *_Val;
        *_Location = num;
        var _Location_0 = _Location;
        sbyte* result = _Location_0;
        return result;
    }
    [SpecialName]
    internal static unsafe std.acl* CopyAssignAcl(std.acl* _Left,
                                                  std.acl* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.acm* CopyAssignAcm(std.acm* _Left,
                                                  std.acm* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.acn* CopyAssignAcn(std.acn* _Left,
                                                  std.acn* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.abc* CopyAssignAbc(std.abc* _Left,
                                                  std.abc* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.abf* CopyAssignAbf(std.abf* _Left,
                                                  std.abf* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    [SpecialName]
    internal static unsafe std.abi* CopyAssignAbi(std.abi* _Left,
                                                  std.abi* _Right)
    {
        var this0 = _Left;
        return this0;
    }
    internal static unsafe eastl.oy.Layout* CastToLayout(eastl.oy* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    internal static unsafe eastl.oy.Layout* CastToLayoutAlt(eastl.oy* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    /// <summary>
    /// Same check and doubling as AllocateAbkCount, but the count arrives by value. 0 chars gives a
    /// 0-byte request, and so null.
    /// </summary>
    internal static unsafe char* AllocateWideChars(std.abk* _Al,
                                                   ulong _Count)
    {
        var num = _Count;
        if (num > 9223372036854775807UL)
        {
            koc();
        }
        var num_0 = num * 2UL;
        var num_1 = AllocateBytesOrLarge(num_0);
        var result = (char*)num_1;
        return result;
    }
    internal static unsafe ulong MaxPnSize(std.pn* this0)
    {
        var num = 9223372036854775807UL;
        return num;
    }
    /// <summary>
    /// The count is already in bytes, so it goes straight to AllocateBytesOrLarge with no
    /// upper-bound check.
    /// </summary>
    internal static unsafe sbyte* AllocateBytes(std.abm* _Al,
                                                ulong _Count)
    {
        var num = _Count;
        var num_0 = AllocateBytesOrLarge(num);
        var ptr = (sbyte*)num_0;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.allocator* CastAgkToAllocator(eastl.agk* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.allocator* CastAglToAllocator(eastl.agl* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.allocator* CastAgmToAllocator(eastl.agm* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.oy.Layout* CastAghToLayout(eastl.agh* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    internal static unsafe eastl.oy.Layout* CastAghToLayoutAlt(eastl.agh* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    /// <summary>
    /// Returns the address of the Layout itself. GetLayoutBegin instead reads the pointer stored in
    /// the Layout's first word.
    /// </summary>
    internal static unsafe sbyte* CastLayoutToSbytePtr(eastl.oy.Layout* this0)
    {
        var ptr = (sbyte*)this0;
        return ptr;
    }
    internal static unsafe sbyte* GetLayoutBegin(eastl.oy.Layout* this0)
    {
        var ptr = (sbyte*)(*(long*)this0);
        return ptr;
    }
    /// <summary>
    /// Reports ulong.MaxValue, unlike the long.MaxValue limits used for the wide-char side.
    /// </summary>
    internal static unsafe ulong MaxAbmSize(std.abm* this0)
    {
        var num = 18446744073709551615UL;
        return num;
    }
    internal static unsafe eastl.allocator* CastAgwToAllocator(Record24* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.allocator* CastAgxToAllocator(Record25* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.allocator* CastAgyToAllocator(Record26* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    internal static unsafe eastl.oy.Layout* CastAgsToLayout(Record11* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    internal static unsafe eastl.oy.Layout* CastAgsToLayoutAlt(Record11* source)
    {
        var ptr = (eastl.oy.Layout*)source;
        return ptr;
    }
    internal static unsafe sbyte* CastLayoutToSbytePtrAlt(eastl.oy.Layout* this0)
    {
        var ptr = (sbyte*)this0;
        return ptr;
    }
    internal static unsafe eastl.allocator* CastOyToAllocator(eastl.oy* this0)
    {
        var ptr = (eastl.allocator*)this0;
        var result = ptr;
        return result;
    }
    internal static unsafe char* PassThroughWideChar(char* _Arg)
    {
        var _Arg_0 = _Arg;
        char* result = _Arg_0;
        return result;
    }
    internal static unsafe sbyte* PassThroughSbyteArg(sbyte* _Arg)
    {
        var _Arg_0 = _Arg;
        sbyte* result = _Arg_0;
        return result;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo* PassThroughScanInfo(PointCloud.Data.Cloud.vr.ScanInfo* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.allocator* PassThroughAllocator(eastl.allocator* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe PointCloud.Collection.LightTableOfBit.Iterator* PassThroughLightIterator(PointCloud.Collection.LightTableOfBit.Iterator* i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe eastl.ahi.type* PassThroughAhiType(eastl.ahi.type* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe int* PassThroughIntA(int* value)
    {
        var value_0 = value;
        return value_0;
    }
    internal static unsafe int* PassThroughIntB(int* value)
    {
        var value_0 = value;
        return value_0;
    }
    /// <summary>
    /// Temporarily adds one to *_Capacity so the request covers the extra slot, then subtracts it
    /// again. Capacity 15 requests 16 chars, that is 32 bytes, and the caller sees 15 again
    /// afterwards.
    /// </summary>
    internal static unsafe char* AllocateWideCharsWithCapacity(std.abk* _Al,
                                                               ulong* _Capacity)
    {
        var num = *(long*)_Capacity;
        *(long*)_Capacity = num + 1L;
        var num_0 = *(long*)_Capacity;
        var num_1 = (ulong)num_0;
        if (num_1 > 9223372036854775807UL)
        {
            koc();
        }
        var num_2 = num_1 * 2UL;
        var num_3 = AllocateBytesOrLarge(num_2);
        var ptr = (char*)num_3;
        var num_4 = *(long*)_Capacity;
        *(long*)_Capacity = num_4 + -1L;
        return ptr;
    }
    internal static unsafe std.abk* PassThroughAbkArg(std.abk* _Arg)
    {
        var _Arg_0 = _Arg;
        std.abk* result = _Arg_0;
        return result;
    }
    /// <summary>
    /// Same temporary +1 on *_Capacity as the wide-char version, without scaling: capacity 15
    /// requests 16 bytes and *_Capacity ends at 15.
    /// </summary>
    internal static unsafe sbyte* AllocateBytesWithCapacity(std.abm* _Al,
                                                            ulong* _Capacity)
    {
        var num = *(long*)_Capacity;
        *(long*)_Capacity = num + 1L;
        var num_0 = *(long*)_Capacity;
        var num_1 = AllocateBytesOrLarge((ulong)num_0);
        var num_2 = *(long*)_Capacity;
        *(long*)_Capacity = num_2 + -1L;
        var result = (sbyte*)num_1;
        return result;
    }
    internal static unsafe void CopySbytePointerAlt(sbyte** _Obj,
                                                    sbyte** _Rep)
    {
        *(long*)_Obj = *(long*)_Rep;
        return;
    }
    internal static unsafe std.abm* PassThroughAbmArg(std.abm* _Arg)
    {
        var _Arg_0 = _Arg;
        std.abm* result = _Arg_0;
        return result;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** PassThroughScanInfoPtr(PointCloud.Data.Cloud.vr.ScanInfo** i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe PointCloud.Data.Cloud.vr.ScanInfo** PassThroughScanInfoPtrAlt(PointCloud.Data.Cloud.vr.ScanInfo** i)
    {
        var i_0 = i;
        return i_0;
    }
    internal static unsafe char** PassThroughCharPtrVal(char** _Val)
    {
        var _Val_0 = _Val;
        char** result = _Val_0;
        return result;
    }
    internal static unsafe char** PassThroughCharPtrArg(char** _Arg)
    {
        var _Arg_0 = _Arg;
        char** result = _Arg_0;
        return result;
    }
    /// <summary>
    /// Stores the pointer held in _Val into _Location and returns _Location; the pointed-at
    /// characters are not touched.
    /// </summary>
    internal static unsafe char** CopyCharPointerAt(char** _Location,
                                                    char** _Val)
    {
        var num = *(long*)_Val;
        *(long*)_Location = num;
        var _Location_0 = _Location;
        char** result = _Location_0;
        return result;
    }
    internal static unsafe sbyte** PassThroughSbytePtrVal(sbyte** _Val)
    {
        var _Val_0 = _Val;
        sbyte** result = _Val_0;
        return result;
    }
    internal static unsafe sbyte** PassThroughSbytePtrArg(sbyte** _Arg)
    {
        var _Arg_0 = _Arg;
        sbyte** result = _Arg_0;
        return result;
    }
    internal static unsafe sbyte** CopySbytePointerAt(sbyte** _Location,
                                                      sbyte** _Val)
    {
        var num = *(long*)_Val;
        *(long*)_Location = num;
        var _Location_0 = _Location;
        sbyte** result = _Location_0;
        return result;
    }
    internal static unsafe char** PassThroughCharPtrArgAlt(char** _Arg)
    {
        var _Arg_0 = _Arg;
        char** result = _Arg_0;
        return result;
    }
    internal static unsafe char** CopyCharPointerAtAlt(char** _Location,
                                                       char** _Val)
    {
        var num = *(long*)_Val;
        *(long*)_Location = num;
        var _Location_0 = _Location;
        char** result = _Location_0;
        return result;
    }
    /// <summary>
    /// Same guard as the allocation helpers: counts above long.MaxValue go to koc first, so 5
    /// returns 10.
    /// </summary>
    internal static ulong ScaleCountByTwo(ulong _Count)
    {
        var num = _Count;
        if (num > 9223372036854775807UL)
        {
            koc();
        }
        return num * 2UL;
    }
    internal static unsafe void* AllocateBytesOrLarge(ulong _Bytes)
    {
        if (_Bytes == 0UL)
        {
            return null;
        }
        if (_Bytes >= 4096UL)
        {
            var result = ley(_Bytes);
            return result;
        }
        var num = Module1.@new(_Bytes);
        return num;
    }
    internal static ulong PassThroughCount(ulong _Count)
    {
        var num = _Count;
        return num;
    }
    /// <summary>
    /// qpz runs on this0 viewed as an allocator before value is stored. Because value is written at
    /// the same address afterwards, the first word ends up holding value whatever qpz put there.
    /// </summary>
    internal static unsafe eastl.agk* InitEdgePointAgk(eastl.agk* this0,
                                                      valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* value,
                                                      eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)value;
        var this0_0 = this0;
        return this0_0;
    }
    /// <summary>
    /// Same order as InitEdgePointAgk: qpz on the allocator view first, then value stored in the
    /// first word.
    /// </summary>
    internal static unsafe eastl.agl* InitSectionPointAgl(eastl.agl* this0,
                                                         valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* value,
                                                         eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)value;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe eastl.agm* InitSurfacePointAgm(eastl.agm* this0,
                                                         valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* value,
                                                         eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)value;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe eastl.allocator* CastOyToAllocatorAlt(eastl.oy* this0)
    {
        var ptr = (eastl.allocator*)this0;
        return ptr;
    }
    /// <summary>
    /// Overwrites the Layout's first word with pBegin, the word GetLayoutBegin reads back.
    /// </summary>
    internal static unsafe void SetLayoutBegin(eastl.oy.Layout* this0,
                                               sbyte* pBegin)
    {
        *(long*)this0 = (long)pBegin;
        return;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** CastAgkToEdgePtrs(eastl.agk* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput**)source;
        return ptr;
    }
    /// <summary>
    /// Same init order as InitEdgePointAgk, for Record24: allocator set up by qpz, then last stored
    /// in the first word.
    /// </summary>
    internal static unsafe Record24* InitEdgePointAgw(Record24* this0,
                                                     valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* last,
                                                     eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)last;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** CastAglToSectionPtrs(eastl.agl* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput**)source;
        return ptr;
    }
    internal static unsafe Record25* InitSectionPointAgx(Record25* this0,
                                                        valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* last,
                                                        eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)last;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** CastAgmToSurfacePtrs(eastl.agm* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput**)source;
        return ptr;
    }
    internal static unsafe Record26* InitSurfacePointAgy(Record26* this0,
                                                        valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* last,
                                                        eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)this0, allocator);
        *(long*)this0 = (long)last;
        var this0_0 = this0;
        return this0_0;
    }
    internal static unsafe eastl.allocator* CastAghToAllocator(eastl.agh* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// Same read of the first word as GetLayoutBegin.
    /// </summary>
    internal static unsafe sbyte* GetLayoutBeginAlt(eastl.oy.Layout* source)
    {
        var ptr = (sbyte*)(*(long*)source);
        var result = ptr;
        return result;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** CastAgwToEdgePtrs(Record24* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput**)source;
        return ptr;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** CastAgxToSectionPtrs(Record25* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput**)source;
        return ptr;
    }
    internal static unsafe valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** CastAgyToSurfacePtrs(Record26* source)
    {
        var ptr = (valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput**)source;
        return ptr;
    }
    internal static unsafe eastl.allocator* CastAgsToAllocator(Record11* source)
    {
        var ptr = (eastl.allocator*)source;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// The size comes from ldq on the Layout view of the same address.
    /// </summary>
    internal static unsafe ulong GetLayoutSize(eastl.oy* this0)
    {
        var num = ldq((eastl.oy.Layout*)this0);
        return num;
    }
    internal static unsafe ulong MaxOySize(eastl.oy* this0)
    {
        var num = 9223372036854775807UL;
        return num;
    }
    /// <summary>
    /// Returns lak's result for the Layout view; no data is copied.
    /// </summary>
    internal static unsafe sbyte* GetLayoutData(eastl.oy* this0)
    {
        var ptr = lak((eastl.oy.Layout*)this0);
        return ptr;
    }
    internal static unsafe sbyte* AllocateOyBytes(eastl.oy* @this,
                                                  ulong n)
    {
        var num = qqa((eastl.allocator*)@this, n, 0);
        var ptr = (sbyte*)num;
        var result = ptr;
        return result;
    }
    /// <summary>
    /// A null p skips qqb entirely. Otherwise p and n are passed through unchanged, so n must be
    /// the size originally requested.
    /// </summary>
    internal static unsafe void DeallocateOyBytes(eastl.oy* @this,
                                                  sbyte* p,
                                                  ulong n)
    {
        if (p != null)
        {
            qqb((eastl.allocator*)@this, (void*)p, n);
        }
        return;
    }
    /// <summary>
    /// Exchanges the two 8-byte pointer values through a temporary. Passing the same slot twice
    /// leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapSurfacePtrs(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** a,
                                                valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput** b)
    {
        var temp = *(long*)a;
        *(long*)a = *(long*)b;
        *(long*)b = temp;
        return;
    }
    /// <summary>
    /// Swaps only the first word of each record; any later fields stay with their original owners.
    /// </summary>
    internal static unsafe void SwapSurfaceOutputs(eastl.agm* x,
                                                   eastl.agm* y)
    {
        var temp = *(long*)x;
        *(long*)x = *(long*)y;
        *(long*)y = temp;
        return;
    }
    internal static unsafe void SwapSectionPtrs(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** a,
                                                valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput** b)
    {
        var temp = *(long*)a;
        *(long*)a = *(long*)b;
        *(long*)b = temp;
        return;
    }
    internal static unsafe void SwapSectionOutputs(eastl.agl* x,
                                                   eastl.agl* y)
    {
        var temp = *(long*)x;
        *(long*)x = *(long*)y;
        *(long*)y = temp;
        return;
    }
    internal static unsafe void SwapEdgePtrs(valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** a,
                                             valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput** b)
    {
        var temp = *(long*)a;
        *(long*)a = *(long*)b;
        *(long*)b = temp;
        return;
    }
    internal static unsafe void SwapEdgeOutputs(eastl.agk* x,
                                                eastl.agk* y)
    {
        var temp = *(long*)x;
        *(long*)x = *(long*)y;
        *(long*)y = temp;
        return;
    }
    internal static unsafe sbyte** PassThroughSbytePtrArgAlt2(sbyte** _Arg)
    {
        var _Arg_0 = _Arg;
        sbyte** result = _Arg_0;
        return result;
    }
    internal static unsafe sbyte** CopySbytePointerAtAlt2(sbyte** _Location,
                                                          sbyte** _Val)
    {
        var num = *(long*)_Val;
        *(long*)_Location = num;
        var _Location_0 = _Location;
        sbyte** result = _Location_0;
        return result;
    }
    /// <summary>
    /// ksj runs first. Only with bit 0 of __flags set is the memory freed, with 80 as the size, and
    /// the original address is returned either way.
    /// </summary>
    internal static unsafe void* DeleteSurfaceOutput(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* this0,
                                                     uint __flags)
    {
        var this0_0 = this0;
        ksj(this0);
        if ((__flags & 1U) != 0U)
        {
            Module1.delete((void*)this0, 80UL);
        }
        var result = this0_0;
        return result;
    }
    /// <summary>
    /// Same sequence as DeleteSurfaceOutput but with ksl as the teardown: flags 1 frees with size
    /// 80, while flags 0 only tears down.
    /// </summary>
    internal static unsafe void* DeleteSectionOutput(valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* this0,
                                                     uint __flags)
    {
        var this0_0 = this0;
        ksl(this0);
        if ((__flags & 1U) != 0U)
        {
            Module1.delete((void*)this0, 80UL);
        }
        var result = this0_0;
        return result;
    }
    /// <summary>
    /// Does the same single-word swap as SwapEdgeOutputs.
    /// </summary>
    internal static unsafe void SwapEdgeOutputsAlt(eastl.agk* x,
                                                   eastl.agk* y)
    {
        var temp = *(long*)x;
        *(long*)x = *(long*)y;
        *(long*)y = temp;
        return;
    }
}
