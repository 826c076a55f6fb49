/*
 * Unsafe helpers that let managed code work on native container records and feature outputs
 * through raw pointers. Most helpers read or write the first eight bytes of a record as an
 * address, view a record as another type at the same address, or pass their arguments to a
 * short-named routine such as qpz, mjz or mpv. Iterator records step by the element size: 12 bytes
 * for TilePoint and 8 for ulong. Iterators compare by the address they store. Holder and vector
 * initializers call qpz on the record before storing an element pointer at offset zero, and the
 * matching As... casts read that same offset back. The Load... methods test the input's Reference,
 * try a mesh first and then a point cloud, and write into the shared @out block.
 */
using System;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Reads the base address from the first eight bytes of the Record80 and adds n times the
    /// 12-byte TilePoint stride. For a base of 1000 and n = 3 the result is 1036. No range check is
    /// made, so the caller must keep n below the element count.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* ElementPointerAt(global::eastl.Record80* a, ulong n)
    {
        return (global::valradex.Scanner.TilePoint*)(n * 12uL + (ulong)(*(long*)a));
    }

    /// <summary>
    /// Ignores a and doubles the capacity, except that zero becomes one. Repeated growth therefore
    /// runs 0, 1, 2, 4, 8, and a capacity of 5 grows to 10.
    /// </summary>
    internal unsafe static ulong GrowCapacity(global::eastl.ahe* a, ulong currentCapacity)
    {
        return (currentCapacity > 0uL) ? (currentCapacity * 2uL) : 1uL;
    }

    /// <summary>
    /// Returns the larger value. When both are equal it returns a, which holds the same value.
    /// </summary>
    internal static ulong MaxULong2(ulong a, ulong b)
    {
        return (a < b) ? b : a;
    }

    /// <summary>
    /// Moves the stored address forward in place by one 12-byte TilePoint, so 1000 becomes 1012. It
    /// returns the same record so calls can be chained.
    /// </summary>
    internal unsafe static global::eastl.Record58* AdvancePointer(global::eastl.Record58* a)
    {
        *(long*)a = *(long*)a + 12L;
        return a;
    }

    /// <summary>
    /// Returns the stored address without dereferencing it. GetCurrentPointer below does the same.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* GetPointerValue(global::eastl.Record58* _Arg)
    {
        return (global::valradex.Scanner.TilePoint*)(*(long*)_Arg);
    }

    /// <summary>
    /// Compares only the stored addresses, not the TilePoint contents. Two iterators over separate
    /// copies of equal points compare unequal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PointerEquals(global::eastl.Record58* a, global::eastl.Record58* y)
    {
        return *(long*)a == *(long*)y;
    }

    /// <summary>
    /// Exact negation of PointerEquals. It also compares only the eight-byte addresses.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PointerNotEquals(global::eastl.Record58* a, global::eastl.Record58* y)
    {
        return *(long*)a != *(long*)y;
    }

    internal unsafe static global::valradex.Scanner.TilePoint* GetCurrentPointer(global::eastl.Record58* _Arg)
    {
        return (global::valradex.Scanner.TilePoint*)(*(long*)_Arg);
    }

    /// <summary>
    /// first and last are passed by value, so mjz receives copies and the caller's iterators are
    /// not moved by this call. The returned pointer is whatever mjz returns.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* CopyPointerRange(global::eastl.Record58 first, global::eastl.Record58 last, global::valradex.Scanner.TilePoint* result)
    {
        return mjz(first, last, result);
    }

    /// <summary>
    /// Overwrites the iterator's stored address with mi. SetCurrentPointer below is identical.
    /// </summary>
    internal unsafe static global::eastl.Record58* SetPointerValue(global::eastl.Record58* a, global::valradex.Scanner.TilePoint* mi)
    {
        *(long*)a = (long)mi;
        return a;
    }

    internal unsafe static global::eastl.Record58* SetCurrentPointer(global::eastl.Record58* a, global::valradex.Scanner.TilePoint* i)
    {
        *(long*)a = (long)i;
        return a;
    }

    /// <summary>
    /// Same copy as CopyPointerRange, but on raw TilePoint pointers instead of iterator records,
    /// and handed to mkd.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* CopyTilePointBlock(global::valradex.Scanner.TilePoint* first, global::valradex.Scanner.TilePoint* last, global::valradex.Scanner.TilePoint* dest)
    {
        return mkd(first, last, dest);
    }

    /// <summary>
    /// Returns its argument unchanged. The other Forward... methods in this class do the same for
    /// their own pointer or value types.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* ForwardTilePoint(global::valradex.Scanner.TilePoint* value)
    {
        return value;
    }

    /// <summary>
    /// Views the 12-byte TilePoint as a GPointSimple so that rlm can be handed the same memory, and
    /// passes 10000 for all three floats. It returns the original TilePoint pointer.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* ResetTilePointToMax(global::valradex.Scanner.TilePoint* a)
    {
        rlm((global::valradex.Math.Algebra.GPointSimple*)a, 10000f, 10000f, 10000f);
        return a;
    }

    /// <summary>
    /// The pointer store comes after the qpz call, so the first eight bytes end up holding x
    /// whatever qpz wrote there. AsTilePointAllocator and AsTilePointArray later read the same
    /// address.
    /// </summary>
    internal unsafe static global::eastl.Record41* InitTilePointStorage(global::eastl.Record41* a, global::valradex.Scanner.TilePoint* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    /// <summary>
    /// Same sequence as InitTilePointStorage, for a Record06: qpz first, then x stored at offset
    /// zero.
    /// </summary>
    internal unsafe static global::eastl.Record06* InitTilePointHolder(global::eastl.Record06* a, global::valradex.Scanner.TilePoint* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    /// <summary>
    /// Views the Record80 as an ahe, calls miy on it, and returns the record for chaining.
    /// </summary>
    internal unsafe static global::eastl.Record80* ClearPointBuffer(global::eastl.Record80* a)
    {
        miy(( global::eastl.ahe*)a);
        return a;
    }

    /// <summary>
    /// Reads the pointer at offset zero. This is the same address ElementPointerAt returns for n =
    /// 0.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint* GetFirstTilePoint(global::eastl.Record80* a)
    {
        return (global::valradex.Scanner.TilePoint*)(*(long*)a);
    }

    /// <summary>
    /// Views the point as a GPointSimple and compares rln's result strictly against 9999. A result
    /// of exactly 9999 yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBelowDistanceLimit(global::valradex.Scanner.TilePoint* a)
    {
        return ( rln((global::valradex.Math.Algebra.GPointSimple*)a) < 9999f);
    }

    /// <summary>
    /// Reinterprets the pointer with no copy. Writes through the result change the TilePoint
    /// itself.
    /// </summary>
    internal unsafe static global::valradex.Math.Algebra.GPointSimple* AsGPointSimple(global::valradex.Scanner.TilePoint* a)
    {
        return (global::valradex.Math.Algebra.GPointSimple*)a;
    }

    /// <summary>
    /// Returns the record's own address typed as an allocator. AsTilePointArray returns the same
    /// address typed as TilePoint**, so both views share offset zero.
    /// </summary>
    internal unsafe static global::eastl.allocator* AsTilePointAllocator(global::eastl.Record41* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsTilePointHolderAllocator(global::eastl.Record06* a)
    {
        return (global::eastl.allocator*)a;
    }

    /// <summary>
    /// Offset zero is where InitTilePointStorage stored x, so dereferencing this result yields that
    /// pointer.
    /// </summary>
    internal unsafe static global::valradex.Scanner.TilePoint** AsTilePointArray(global::eastl.Record41* a)
    {
        return (global::valradex.Scanner.TilePoint**)a;
    }

    internal unsafe static global::valradex.Scanner.TilePoint** AsTilePointHolderArray(global::eastl.Record06* a)
    {
        return (global::valradex.Scanner.TilePoint**)a;
    }

    internal unsafe static void DestroyTilePointRange(global::valradex.Scanner.TilePoint* first, global::valradex.Scanner.TilePoint* last, global::eastl.Allocator pred)
    {
    }

    internal unsafe static void FreeTilePointRange(global::valradex.Scanner.TilePoint* first, global::valradex.Scanner.TilePoint* last)
    {
    }

    /// <summary>
    /// Unlike ClearPointBuffer, this calls mky rather than miy and returns nothing.
    /// </summary>
    internal unsafe static void ClearPointContainer(global::eastl.Record80* a)
    {
        mky(( global::eastl.ahe*)a);
    }

    internal unsafe static void ReleaseSerializable(global::valradex.Data.ISerializeBase* a)
    {
    }

    /// <summary>
    /// Views the Record81 as an ata and calls mln on it. FreeStorageNode is the matching call
    /// through mlo.
    /// </summary>
    internal unsafe static global::eastl.Record81* InitStorageNode(global::eastl.Record81* a)
    {
        mln(( global::eastl.ata*)a);
        return a;
    }

    internal unsafe static void FreeStorageNode(global::eastl.Record81* a)
    {
        mlo(( global::eastl.ata*)a);
    }

    internal unsafe static global::eastl.allocator* AsNodeAllocatorList(global::eastl.Record07* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsNodeAllocatorVector(global::eastl.Record42* a)
    {
        return (global::eastl.allocator*)a;
    }

    /// <summary>
    /// Copies the ExtendedNode range [first, last) to result by delegating to mlx, and returns
    /// mlx's result.
    /// </summary>
    internal unsafe static global::valradex.Scanner.Trajectory.ExtendedNode* CopyExtendedNodes(global::valradex.Scanner.Trajectory.ExtendedNode* first, global::valradex.Scanner.Trajectory.ExtendedNode* last, global::valradex.Scanner.Trajectory.ExtendedNode* result)
    {
        return mlx(first, last, result);
    }

    internal unsafe static void FreeExtendedNodes(global::valradex.Scanner.Trajectory.ExtendedNode* first, global::valradex.Scanner.Trajectory.ExtendedNode* last)
    {
    }

    /// <summary>
    /// Only calls qpz, so offset zero keeps whatever qpz left there. InitNodeListWithNode
    /// additionally stores a node pointer there afterwards.
    /// </summary>
    internal unsafe static global::eastl.Record07* InitEmptyNodeList(global::eastl.Record07* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    /// <summary>
    /// qpz runs before x is stored at offset zero, so x is what GetNodeListHead later sees.
    /// </summary>
    internal unsafe static global::eastl.Record07* InitNodeListWithNode(global::eastl.Record07* a, global::valradex.Scanner.Trajectory.ExtendedNode* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    internal unsafe static global::eastl.allocator* AsNodeListAllocator(global::eastl.Record07* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::valradex.Scanner.Trajectory.ExtendedNode** GetNodeListHead(global::eastl.Record07* a)
    {
        return (global::valradex.Scanner.Trajectory.ExtendedNode**)a;
    }

    /// <summary>
    /// Same pattern as InitEmptyNodeList, for the Record42 node vector.
    /// </summary>
    internal unsafe static global::eastl.Record42* InitEmptyNodeVector(global::eastl.Record42* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    /// <summary>
    /// Same ordering as InitNodeListWithNode: qpz first, then x written to offset zero, which
    /// GetNodeVectorStorage reads back.
    /// </summary>
    internal unsafe static global::eastl.Record42* InitNodeVectorWithNode(global::eastl.Record42* a, global::valradex.Scanner.Trajectory.ExtendedNode* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    internal unsafe static global::eastl.allocator* AsNodeVectorAllocator(global::eastl.Record42* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::valradex.Scanner.Trajectory.ExtendedNode** GetNodeVectorStorage(global::eastl.Record42* a)
    {
        return (global::valradex.Scanner.Trajectory.ExtendedNode**)a;
    }

    internal unsafe static void DestroyNodeRange(global::valradex.Scanner.Trajectory.ExtendedNode* first, global::valradex.Scanner.Trajectory.ExtendedNode* last, global::eastl.Allocator pred)
    {
    }

    internal unsafe static global::valradex.Scanner.Trajectory.ExtendedNode* ForwardExtendedNode(global::valradex.Scanner.Trajectory.ExtendedNode* value)
    {
        return value;
    }

    /// <summary>
    /// Returns the zero value of ExitCodeRead whatever the arguments. ioRW, iVersion and iThermo
    /// are not read.
    /// </summary>
    internal unsafe static global::valradex.Data.ISerializeBase.ExitCodeRead ReadSerializedData(global::valradex.Data.ISerializeBase* a, global::valradex.IO.ReadWrite* ioRW, byte iVersion, global::valradex.General.Thermometer* iThermo)
    {
        return 0;
    }

    /// <summary>
    /// Returns double.MaxValue, about 1.797e308, which is larger than every other finite double.
    /// </summary>
    internal static double MaxDoubleValue()
    {
        return double.MaxValue;
    }

    internal static ulong ForwardULongValue(ulong iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Calls mmw on the vector viewed as an atg. DestroyULongVector is the matching call through
    /// mmx.
    /// </summary>
    internal unsafe static global::eastl.anj* InitULongVector(global::eastl.anj* a)
    {
        mmw(( global::eastl.atg*)a);
        return a;
    }

    internal unsafe static void DestroyULongVector(global::eastl.anj* a)
    {
        mmx(( global::eastl.atg*)a);
    }

    /// <summary>
    /// Same scheme as ElementPointerAt, with an 8-byte stride: base 1000 and n = 2 give 1016. The
    /// caller must keep n within the element count.
    /// </summary>
    internal unsafe static ulong* GetULongElementAt(global::eastl.anj* a, ulong n)
    {
        return (ulong*)(n * 8uL + (ulong)(*(long*)a));
    }

    internal unsafe static global::eastl.anj* ForwardULongVector(global::eastl.anj* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::eastl.allocator* AsULongPointerAllocator(global::eastl.Record08* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static ulong** AsULongPointerArray(global::eastl.Record08* a)
    {
        return (ulong**)a;
    }

    internal unsafe static global::eastl.allocator* AsULongHandleAllocator(global::eastl.Record43* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static ulong** AsULongHandleArray(global::eastl.Record43* a)
    {
        return (ulong**)a;
    }

    internal unsafe static void DestroyULongRange(ulong* first, ulong* last)
    {
    }

    /// <summary>
    /// qpz runs first, then x is stored at offset zero. AsULongPointerArray reads that offset back.
    /// </summary>
    internal unsafe static global::eastl.Record08* InitULongPointerHolder(global::eastl.Record08* a, ulong* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    /// <summary>
    /// Same two steps as InitULongPointerHolder, for a Record43.
    /// </summary>
    internal unsafe static global::eastl.Record43* InitULongHandle(global::eastl.Record43* a, ulong* x, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        *(long*)a = (long)x;
        return a;
    }

    /// <summary>
    /// Same growth rule as GrowCapacity: 0 becomes 1, otherwise the capacity doubles, so 3 becomes
    /// 6.
    /// </summary>
    internal unsafe static ulong GrowULongCapacity(global::eastl.atg* a, ulong currentCapacity)
    {
        return (currentCapacity > 0uL) ? (currentCapacity * 2uL) : 1uL;
    }

    /// <summary>
    /// Copies the ulong range [first, last) to dest through mnm and returns mnm's result.
    /// </summary>
    internal unsafe static ulong* CopyULongRange(ulong* first, ulong* last, ulong* dest)
    {
        return mnm(first, last, dest);
    }

    /// <summary>
    /// Exchanges the two stored addresses through a temporary. If a held P and b held Q, afterwards
    /// a holds Q and b holds P. When a and b are the same location, the value is left as it was.
    /// </summary>
    internal unsafe static void SwapULongPointers(ulong** a, ulong** b)
    {
        ulong* num = (ulong*)(*(long*)a);
        *(long*)a = *(long*)b;
        *(long*)b = (long)num;
    }

    /// <summary>
    /// Same three-step exchange, on the offset-zero pointers of two Record08 holders.
    /// </summary>
    internal unsafe static void SwapULongPointerHolders(global::eastl.Record08* x, global::eastl.Record08* y)
    {
        ulong* num = (ulong*)(*(long*)x);
        *(long*)x = *(long*)y;
        *(long*)y = (long)num;
    }

    internal unsafe static void FreeULongRange(ulong* first, ulong* last, global::eastl.Allocator pred)
    {
    }

    internal unsafe static ulong* ForwardULongPointer(ulong* x)
    {
        return x;
    }

    /// <summary>
    /// Identical to SwapULongPointerHolders.
    /// </summary>
    internal unsafe static void SwapULongPointerHolderValues(global::eastl.Record08* a, global::eastl.Record08* y)
    {
        ulong* num = (ulong*)(*(long*)a);
        *(long*)a = *(long*)y;
        *(long*)y = (long)num;
    }

    /// <summary>
    /// Swaps across two record types. This works because both keep their ulong pointer at offset
    /// zero.
    /// </summary>
    internal unsafe static void SwapULongHandleWithHolder(global::eastl.Record43* a, global::eastl.Record08* y)
    {
        ulong* num = (ulong*)(*(long*)a);
        *(long*)a = *(long*)y;
        *(long*)y = (long)num;
    }

    internal unsafe static ulong** ForwardULongPointerPointer(ulong** x)
    {
        return x;
    }

    /// <summary>
    /// Same exchange as SwapULongPointers.
    /// </summary>
    internal unsafe static void SwapULongPointerPointers(ulong** t1, ulong** t2)
    {
        ulong* num = (ulong*)(*(long*)t1);
        *(long*)t1 = *(long*)t2;
        *(long*)t2 = (long)num;
    }

    /// <summary>
    /// Stores i as the iterator's current address and returns the iterator for chaining.
    /// </summary>
    internal unsafe static global::eastl.Record59* SetULongIterator(global::eastl.Record59* a, ulong* i)
    {
        *(long*)a = (long)i;
        return a;
    }

    /// <summary>
    /// Iterators are passed by value, so mns works on copies and the caller's iterators stay where
    /// they were.
    /// </summary>
    internal unsafe static ulong* CopyULongIteratorRange(global::eastl.Record59 first, global::eastl.Record59 last, ulong* result)
    {
        return mns(first, last, result);
    }

    internal unsafe static global::eastl.Record59* SetULongIteratorValue(global::eastl.Record59* a, ulong* mi)
    {
        *(long*)a = (long)mi;
        return a;
    }

    /// <summary>
    /// Steps the stored address by one 8-byte ulong, so 1000 becomes 1008.
    /// </summary>
    internal unsafe static global::eastl.Record59* AdvanceULongIterator(global::eastl.Record59* a)
    {
        *(long*)a = *(long*)a + 8L;
        return a;
    }

    internal unsafe static ulong* GetULongIteratorValue(global::eastl.Record59* _Arg)
    {
        return (ulong*)(*(long*)_Arg);
    }

    /// <summary>
    /// Compares addresses only. It is the negation of ULongIteratorEquals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ULongIteratorNotEquals(global::eastl.Record59* a, global::eastl.Record59* y)
    {
        return *(long*)a != *(long*)y;
    }

    internal unsafe static ulong* ForwardULongValuePointer(ulong* value)
    {
        return value;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ULongIteratorEquals(global::eastl.Record59* a, global::eastl.Record59* y)
    {
        return *(long*)a == *(long*)y;
    }

    internal unsafe static ulong* GetULongIteratorTarget(global::eastl.Record59* _Arg)
    {
        return (ulong*)(*(long*)_Arg);
    }

    /// <summary>
    /// Ignores the size and the tag and returns _Where unchanged. The other PlacementNew overloads
    /// in this class differ only in the tag type, which picks the overload.
    /// </summary>
    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::en.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Turns any nonzero Fast into 1 and zero into 0 before calling rmj. Fast = 5 therefore passes
    /// 1.
    /// </summary>
    internal unsafe static void TopologicalSortDependencies(global::valradex.Collection.aln* Dep, global::valradex.Collection.aln* Arr, global::eastl.anj* Order, int Fast)
    {
        rmj(Dep, Arr, Order, (uint)((Fast == 0) ? 0 : 1));
    }

    internal unsafe static ulong* ForwardULongPointerAlt(ulong* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Negative inputs are negated, so -2.5 gives 2.5. Negative zero is not below 0f, so it comes
    /// back as -0f, and NaN is returned unchanged because the comparison is false.
    /// </summary>
    internal static float AbsoluteFloat(float a)
    {
        return (a < 0f) ? (0f - a) : a;
    }

    /// <summary>
    /// Views the atm container as a PointAaNative.Output and hands it to moh.
    /// </summary>
    internal unsafe static void ReleaseAtmOutput(global::valradex.Container.atm* a)
    {
        moh(( global::valradex.AutomotiveFeature.Point.PointAaNative.Output*)a);
    }

    /// <summary>
    /// Views the atn as an AdditionalPointOnSurfaceOutput and calls mpe with a zero flag.
    /// </summary>
    internal unsafe static void ReleaseAdditionalSurfaceOutput(global::eastl.Internal.atn* a)
    {
        mpe(( global::valradex.AutomotiveFeature.Data.AdditionalPointOnSurfaceOutput*)a, default(uint));
    }

    internal unsafe static void ReleaseWoStorage(global::eastl.Internal.wo* a)
    {
    }

    internal unsafe static void ReleaseWrStorage(global::eastl.Internal.wr* a)
    {
    }

    internal unsafe static void ReleaseWyStorage(global::eastl.Internal.wy* a)
    {
    }

    internal unsafe static global::eastl.atl* ForwardAtlPointer(global::eastl.atl* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// If Reference is a mesh, its native pointer from IWrapper.get is passed to mpv. Any other
    /// Reference falls through to LoadPointCloudPointData. A Reference that is both a mesh and a
    /// point cloud takes the mesh path.
    /// </summary>
    internal unsafe static void LoadSurfacePointData(global::belleLix.AutomotiveFeature.Point.AA.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Surface.IMMesh iMMesh = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (iMMesh != null)
        {
            mpv(@out, ( global::valradex.Data.Surface.Mesh*)(((global::PointCloud.IWrapper)iMMesh).@get()));
        }
        else
        {
            LoadPointCloudPointData(iData, @out);
        }
    }

    internal unsafe static global::valradex.AutomotiveFeature.Point.PointAaNative.Output* ForwardSurfacePointOutput(global::valradex.AutomotiveFeature.Point.PointAaNative.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::eastl.ats.type* ForwardAtsTypePointer(global::eastl.ats.type* value)
    {
        return value;
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.AdditionalPointOnSurfaceOutput* ForwardAdditionalSurfaceOutput(global::valradex.AutomotiveFeature.Data.AdditionalPointOnSurfaceOutput* x)
    {
        return x;
    }

    /// <summary>
    /// Copies a single byte, so the bool is treated as exactly one byte wide.
    /// </summary>
    internal unsafe static void AssignBoolValue(global::eastl.BoolStorage* a, bool* b)
    {
        *(byte*)a = *(byte*)b;
    }

    /// <summary>
    /// Copies the eight-byte double from b into the storage at a. AssignDoubleValueAlt below is
    /// identical.
    /// </summary>
    internal unsafe static void AssignDoubleValue(global::eastl.wj* a, double* b)
    {
        *(double*)a = *b;
    }

    internal unsafe static global::eastl.ats.type* ForwardAtsTypePointerAlt(global::eastl.ats.type* value)
    {
        return value;
    }

    /// <summary>
    /// Passes a, the StorageOp named here and other to mqc, then returns a for chaining.
    /// </summary>
    internal unsafe static global::eastl.Record73* CopyStorageOperation(global::eastl.Record73* a, global::eastl.Record73* other)
    {
        mqc(a, global::eastl.Record73.StorageOp.ss_move_from_heap_no_state_or_trivial_copy_then_delete, other);
        return a;
    }

    internal unsafe static global::eastl.Record73* ForwardAtoPointer(global::eastl.Record73* x)
    {
        return x;
    }

    internal unsafe static void LoadPointCloudPointData(global::belleLix.AutomotiveFeature.Point.AA.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Cloud.IMPointCloud iMPointCloud = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (iMPointCloud != null)
        {
            mqi(@out, ( global::valradex.Data.Cloud.PointCloud*)(((global::PointCloud.IWrapper)iMPointCloud).@get()));
        }
    }

    internal unsafe static global::valradex.Math.Algebra.GVector3* ForwardVector3Pointer(global::valradex.Math.Algebra.GVector3* x)
    {
        return x;
    }

    internal unsafe static bool* ForwardBoolPointer(bool* x)
    {
        return x;
    }

    internal unsafe static double* ForwardDoublePointer(double* x)
    {
        return x;
    }

    /// <summary>
    /// Tests whether the first eight bytes of the block hold -1, that is all bits set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsNullHandle(global::eastl.NodeBlock40* a)
    {
        return *(long*)a == -1;
    }

    internal unsafe static global::valradex.Data.Surface.Mesh* ForwardMeshPointer(global::valradex.Data.Surface.Mesh* x)
    {
        return x;
    }

    internal unsafe static global::valradex.Math.Algebra.GVector3* ForwardVector3PointerAlt(global::valradex.Math.Algebra.GVector3* x)
    {
        return x;
    }

    internal unsafe static double* ForwardDoublePointerAlt(double* x)
    {
        return x;
    }

    internal unsafe static void AssignDoubleValueAlt(global::eastl.wj* a, double* b)
    {
        *(double*)a = *b;
    }

    internal unsafe static global::valradex.Data.Cloud.PointCloud* ForwardPointCloudPointer(global::valradex.Data.Cloud.PointCloud* x)
    {
        return x;
    }

    internal unsafe static global::valradex.Data.Surface.Mesh* ForwardMeshPointerAlt(global::valradex.Data.Surface.Mesh* x)
    {
        return x;
    }

    internal unsafe static void NoOpVoidPair(void* first, void* last)
    {
    }

    /// <summary>
    /// Ignores the size argument and returns the caller's address unchanged.
    /// </summary>
    internal unsafe static void* ReturnPredefinedAddress(ulong __unnamed000, void* ipPredefinedAddress)
    {
        return ipPredefinedAddress;
    }

    internal unsafe static global::eastl.afj.type* ForwardAfjTypePointer(global::eastl.afj.type* value)
    {
        return value;
    }

    internal unsafe static global::eastl.afi.type* ForwardAfiTypePointer(global::eastl.afi.type* value)
    {
        return value;
    }

    internal unsafe static void delete(void* A_0, void* A_1, global::lh.__clr_placement_new_t A_2)
    {
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::lh.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal unsafe static global::valradex.Data.Feature.FSurfacePoint* ForwardFSurfacePointPointer(global::valradex.Data.Feature.FSurfacePoint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Views the aud container as a PointAcNative.Output and passes it to mrn.
    /// </summary>
    internal unsafe static void ReleaseAudOutput(global::valradex.Container.aud* a)
    {
        mrn(( global::valradex.AutomotiveFeature.Point.PointAcNative.Output*)a);
    }

    /// <summary>
    /// Views the aue as an AdditionalPointOnSectionOutput and calls msa with a zero flag.
    /// </summary>
    internal unsafe static void ReleaseAdditionalSectionOutput(global::eastl.Internal.aue* a)
    {
        msa(( global::valradex.AutomotiveFeature.Data.AdditionalPointOnSectionOutput*)a, default(uint));
    }

    internal unsafe static global::eastl.auc* ForwardAucPointer(global::eastl.auc* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same mesh-first dispatch as LoadSurfacePointData, for the AC input. The point-cloud fallback
    /// is LoadSectionPointCloudData.
    /// </summary>
    internal unsafe static void LoadSectionPointData(global::belleLix.AutomotiveFeature.Point.AC.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Surface.IMMesh iMMesh = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (iMMesh != null)
        {
            mpv(@out, ( global::valradex.Data.Surface.Mesh*)(((global::PointCloud.IWrapper)iMMesh).@get()));
        }
        else
        {
            LoadSectionPointCloudData(iData, @out);
        }
    }

    internal unsafe static global::valradex.AutomotiveFeature.Point.PointAcNative.Output* ForwardSectionPointOutput(global::valradex.AutomotiveFeature.Point.PointAcNative.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.AdditionalPointOnSectionOutput* ForwardAdditionalSectionOutput(global::valradex.AutomotiveFeature.Data.AdditionalPointOnSectionOutput* x)
    {
        return x;
    }

    internal unsafe static void LoadSectionPointCloudData(global::belleLix.AutomotiveFeature.Point.AC.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Cloud.IMPointCloud iMPointCloud = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (iMPointCloud != null)
        {
            mqi(@out, ( global::valradex.Data.Cloud.PointCloud*)(((global::PointCloud.IWrapper)iMPointCloud).@get()));
        }
    }

    internal unsafe static void delete(void* A_0, void* A_1, global::iq.__clr_placement_new_t A_2)
    {
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::iq.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Views the aug container as an EastlRecordOne and passes it to lgc.
    /// </summary>
    internal unsafe static void ReleaseAugStorage(global::valradex.Container.aug* a)
    {
        lgc(( global::eastl.EastlRecordOne*)a);
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::kr.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static uint ForwardUIntValue(uint iVal)
    {
        return iVal;
    }

    /// <summary>
    /// ReleaseAuhStorage below calls the same mbp on its own container type.
    /// </summary>
    internal unsafe static void ReleaseAlphaShapeOutput(global::valradex.Algo.Selection.AlphaShape.Output* a)
    {
        mbp(( global::eastl.PointDoubleBufferPolicy*)a);
    }

    internal unsafe static void ReleaseAuhStorage(global::valradex.Container.auh* a)
    {
        mbp(( global::eastl.PointDoubleBufferPolicy*)a);
    }

    /// <summary>
    /// Both records are viewed as PointDoubleBufferHandle and passed to vhb. The target a is
    /// returned so assignments can chain.
    /// </summary>
    internal unsafe static global::valradex.Algo.Selection.AlphaShape.Output* AssignAlphaShapeOutput(global::valradex.Algo.Selection.AlphaShape.Output* a, global::valradex.Algo.Selection.AlphaShape.Output* A_0)
    {
        vhb(( global::eastl.PointDoubleBufferHandle*)a, ( global::eastl.PointDoubleBufferHandle*)A_0);
        return a;
    }

    internal unsafe static global::valradex.Algo.Selection.AlphaShape.Output* ForwardAlphaShapeOutput(global::valradex.Algo.Selection.AlphaShape.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::cp.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// The output is viewed as an FLine for rnf. ReleaseAuiStorage runs the same call on its
    /// container.
    /// </summary>
    internal unsafe static void ReleaseApproxLineOutput(global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* a)
    {
        rnf(( global::valradex.Data.Feature.FLine*)a);
    }

    internal unsafe static void ReleaseAuiStorage(global::valradex.Container.aui* a)
    {
        rnf(( global::valradex.Data.Feature.FLine*)a);
    }

    /// <summary>
    /// Passes both outputs to vip as FLine views and returns the target a.
    /// </summary>
    internal unsafe static global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* AssignApproxLineOutput(global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* a, global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* A_0)
    {
        vip(( global::valradex.Data.Feature.FLine*)a, ( global::valradex.Data.Feature.FLine*)A_0);
        return a;
    }

    internal unsafe static global::valradex.Data.Feature.FLine* ForwardFLinePointer(global::valradex.Data.Feature.FLine* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* ForwardApproxLineOutput(global::valradex.Algo.Approximation.ApproxLineFromCloud.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::kx.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Views the output as a Multiline and calls qqf. ReleaseAujStorage does the same.
    /// </summary>
    internal unsafe static void ReleaseApproxMultilineOutput(global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* a)
    {
        qqf(( global::valradex.Data.Line.Multiline*)a);
    }

    internal unsafe static void ReleaseAujStorage(global::valradex.Container.auj* a)
    {
        qqf(( global::valradex.Data.Line.Multiline*)a);
    }

    /// <summary>
    /// Passes both outputs to vif as Multiline views and returns a.
    /// </summary>
    internal unsafe static global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* AssignApproxMultilineOutput(global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* a, global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* A_0)
    {
        vif(( global::valradex.Data.Line.Multiline*)a, ( global::valradex.Data.Line.Multiline*)A_0);
        return a;
    }

    internal unsafe static global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* ForwardApproxMultilineOutput(global::valradex.Algo.Approximation.ApproxMultilineFromCloud.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::bq.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Views the output as an FPlane and calls qqu. ReleaseAukStorage does the same.
    /// </summary>
    internal unsafe static void ReleaseApproxPlaneOutput(global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* a)
    {
        qqu(( global::valradex.Data.Feature.FPlane*)a);
    }

    internal unsafe static void ReleaseAukStorage(global::valradex.Container.auk* a)
    {
        qqu(( global::valradex.Data.Feature.FPlane*)a);
    }

    /// <summary>
    /// Passes both outputs to qqt as FPlane views and returns a.
    /// </summary>
    internal unsafe static global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* AssignApproxPlaneOutput(global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* a, global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* A_0)
    {
        qqt(( global::valradex.Data.Feature.FPlane*)a, ( global::valradex.Data.Feature.FPlane*)A_0);
        return a;
    }

    internal unsafe static global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* ForwardApproxPlaneOutput(global::valradex.Algo.Approximation.ApproxPlaneFromCloud.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, global::dm.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal unsafe static global::valradex.Data.Feature.FPlane* ForwardFPlanePointer(global::valradex.Data.Feature.FPlane* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Views the NodeBlock289 as an auo and passes it to muh.
    /// </summary>
    internal unsafe static void ReleaseAumStorage(global::eastl.NodeBlock289* a)
    {
        muh(( global::eastl.Internal.auo*)a);
    }

    /// <summary>
    /// Views the aun container as a ShapePointBaNative.Output and passes it to mtx.
    /// </summary>
    internal unsafe static void ReleaseShapePointOutput(global::valradex.Container.aun* a)
    {
        mtx(( global::valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBaNative.Output*)a);
    }

    /// <summary>
    /// Calls only mvv. DestroyContourPointsOutput adds the delete step on top of this.
    /// </summary>
    internal unsafe static void ReleaseAdditionalContourOutput(global::eastl.Internal.auo* a)
    {
        mvv(( global::valradex.AutomotiveFeature.Data.AdditionalContourPointsOutput*)a);
    }

    /// <summary>
    /// Always runs mvv first. It calls delete(a, 288) only when bit 0 of A_0 is set: A_0 of 1 or 3
    /// takes that branch, 0 or 2 does not. In both cases it returns the same pointer.
    /// </summary>
    internal unsafe static void* DestroyContourPointsOutput(global::valradex.AutomotiveFeature.Data.AdditionalContourPointsOutput* a, uint A_0)
    {
        mvv(a);
        if ((A_0 & 1) != 0)
        {
            delete(a, 288uL);
        }
        return a;
    }

    internal unsafe static global::eastl.aul* ForwardAulPointer(global::eastl.aul* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::eastl.NodeBlock289* ForwardAumPointer(global::eastl.NodeBlock289* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same mesh-first dispatch as LoadSurfacePointData, for the BA contour input. The fallback is
    /// LoadContourPointCloudData.
    /// </summary>
    internal unsafe static void LoadContourPointData(global::belleLix.AutomotiveFeature.Contour.ShapePoint.BA.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Surface.IMMesh iMMesh = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (iMMesh != null)
        {
            mpv(@out, ( global::valradex.Data.Surface.Mesh*)(((global::PointCloud.IWrapper)iMMesh).@get()));
        }
        else
        {
            LoadContourPointCloudData(iData, @out);
        }
    }

    internal unsafe static global::valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBaNative.Output* ForwardContourPointOutput(global::valradex.AutomotiveFeature.Contour.ShapePoint.ShapePointBaNative.Output* _Arg)
    {
        return _Arg;
    }

    internal unsafe static global::eastl.auq.type* ForwardAuqTypePointer(global::eastl.auq.type* value)
    {
        return value;
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.AdditionalContourPointsOutput* ForwardAdditionalContourOutput(global::valradex.AutomotiveFeature.Data.AdditionalContourPointsOutput* x)
    {
        return x;
    }

    internal unsafe static global::eastl.aur.type* ForwardAurTypePointer(global::eastl.aur.type* value)
    {
        return value;
    }

    internal unsafe static global::valradex.Data.Feature.FSurfacePoint* ForwardFSurfacePointAlt(global::valradex.Data.Feature.FSurfacePoint* x)
    {
        return x;
    }

    internal unsafe static global::eastl.auq.type* ForwardAuqTypePointerAlt(global::eastl.auq.type* value)
    {
        return value;
    }

    internal unsafe static global::eastl.aur.type* ForwardAurTypePointerAlt(global::eastl.aur.type* value)
    {
        return value;
    }

    /// <summary>
    /// Returns the record's own address typed as an allocator. The following casts for agl, agm and
    /// Record24 to Record26 work the same way.
    /// </summary>
    internal unsafe static global::eastl.allocator* AsAgkAllocator(global::eastl.agk* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsAglAllocator(global::eastl.agl* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsAgmAllocator(global::eastl.agm* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsAgwAllocator(global::eastl.Record24* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsAgxAllocator(global::eastl.Record25* a)
    {
        return (global::eastl.allocator*)a;
    }

    internal unsafe static global::eastl.allocator* AsAgyAllocator(global::eastl.Record26* a)
    {
        return (global::eastl.allocator*)a;
    }

    /// <summary>
    /// Copies the range [first, last) to result through mvp. CopyNamedSurfaceOutputsAlt is
    /// identical.
    /// </summary>
    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* CopyNamedSurfaceOutputs(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* result)
    {
        return mvp(first, last, result);
    }

    /// <summary>
    /// Delegates to mvq. CopyNamedSectionOutputsAlt makes the same call.
    /// </summary>
    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* CopyNamedSectionOutputs(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* result)
    {
        return mvq(first, last, result);
    }

    /// <summary>
    /// Delegates to mvr. CopyNamedEdgePointOutputsAlt makes the same call.
    /// </summary>
    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* CopyNamedEdgePointOutputs(global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* result)
    {
        return mvr(first, last, result);
    }

    internal unsafe static void LoadContourPointCloudData(global::belleLix.AutomotiveFeature.Contour.ShapePoint.BA.Input iData, global::eastl.NodeBlock40* @out)
    {
        global::valradex.Data.Cloud.IMPointCloud iMPointCloud = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (iMPointCloud != null)
        {
            mqi(@out, ( global::valradex.Data.Cloud.PointCloud*)(((global::PointCloud.IWrapper)iMPointCloud).@get()));
        }
    }

    /// <summary>
    /// Only calls qpz on the record, and stores no element pointer afterwards. The five
    /// Init...WithAllocator methods that follow are the same.
    /// </summary>
    internal unsafe static global::eastl.agk* InitAgkWithAllocator(global::eastl.agk* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::eastl.agl* InitAglWithAllocator(global::eastl.agl* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::eastl.agm* InitAgmWithAllocator(global::eastl.agm* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::eastl.Record24* InitAgwWithAllocator(global::eastl.Record24* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::eastl.Record25* InitAgxWithAllocator(global::eastl.Record25* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::eastl.Record26* InitAgyWithAllocator(global::eastl.Record26* a, global::eastl.allocator* y)
    {
        qpz(( global::eastl.allocator*)a, y);
        return a;
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* CopyNamedSurfaceOutputsAlt(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* result)
    {
        return mvp(first, last, result);
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* CopyNamedSectionOutputsAlt(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* result)
    {
        return mvq(first, last, result);
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* CopyNamedEdgePointOutputsAlt(global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* first, global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* last, global::valradex.AutomotiveFeature.Data.NamedAdditionalEdgePointOutput* result)
    {
        return mvr(first, last, result);
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* ForwardNamedSurfaceOutput(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSurfaceOutput* value)
    {
        return value;
    }

    internal unsafe static global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* ForwardNamedSectionOutput(global::valradex.AutomotiveFeature.Data.NamedAdditionalPointOnSectionOutput* value)
    {
        return value;
    }
}
