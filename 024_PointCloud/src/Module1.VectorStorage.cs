internal partial class Module1
{
    /// <summary>
    /// Readies a line-id record by handing its own address, viewed as an allocator, together with
    /// the given allocator to qpz, then storing start. The cast works only if the allocator part
    /// sits at offset zero of the record. The same pointer comes back so calls can be chained.
    /// </summary>
    internal static unsafe eastl.Record18* ConstructLineIdPointer(eastl.Record18* container, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        // _M_start is written after qpz returns, so whatever qpz does to the record cannot
        // overwrite the start pointer set here.
        container->_M_start = start;
        return container;
    }
    /// <summary>
    /// Same two steps as ConstructLineIdPointer, for a surface-point record: qpz on the record's
    /// leading allocator part first, then _M_start.
    /// </summary>
    internal static unsafe eastl.Record19* ConstructSurfacePointPointer(eastl.Record19* container, valradex.Data.Feature.TALLEVO.SurfacePointTypeId* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    /// <summary>
    /// Growth rule for the line-id policy. A capacity of 0 becomes 1 and any other capacity
    /// doubles, e.g. 3 gives 6 and 8 gives 16. The policy pointer does not affect the result.
    /// </summary>
    internal static unsafe ulong GetDoubledCapacityArj(eastl.CapacityPolicyLineId* policy, ulong currentCapacity)
    {
        ulong lReturn;
        // The zero case is split out because doubling 0 would stay 0. In the default unchecked
        // context a capacity of 2^63 or more wraps modulo 2^64, e.g. 2^63 gives 0.
        if (currentCapacity > 0) lReturn = currentCapacity * 2; else lReturn = 1;
        return lReturn;
    }
    /// <summary>
    /// Same 0→1, n→2n rule as GetDoubledCapacityArj, for the surface-point policy.
    /// </summary>
    internal static unsafe ulong GetDoubledCapacityAri(eastl.CapacityPolicySurfacePoint* policy, ulong currentCapacity)
    {
        ulong lReturn;
        if (currentCapacity > 0) lReturn = currentCapacity * 2; else lReturn = 1;
        return lReturn;
    }
    /// <summary>
    /// Forwards the half-open range [first, last) and dest to lwx and returns its result unchanged.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId* CopySurfacePointRange(valradex.Data.Feature.TALLEVO.SurfacePointTypeId* first, valradex.Data.Feature.TALLEVO.SurfacePointTypeId* last, valradex.Data.Feature.TALLEVO.SurfacePointTypeId* dest)
    {
        return lwx(first, last, dest);
    }

    /// <summary>
    /// Exchanges the two stored addresses. The surface points they refer to are neither moved nor
    /// copied.
    /// </summary>
    internal static unsafe void SwapSurfacePointPointers(valradex.Data.Feature.TALLEVO.SurfacePointTypeId** left, valradex.Data.Feature.TALLEVO.SurfacePointTypeId** right)
    {
        // The temporary holds left's old address; without it the second assignment would lose it
        // and both slots would end up equal to right.
        var lTemp = *(valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)(left);
        *(valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)(left) = *(valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)(right);
        *(valradex.Data.Feature.TALLEVO.SurfacePointTypeId**)(right) = lTemp;
    }
    /// <summary>
    /// Only the first field of each iterator is exchanged; any other fields of the two records keep
    /// their values.
    /// </summary>
    internal static unsafe void SwapSurfacePointIterators(eastl.SurfacePointIterator* left, eastl.SurfacePointIterator* right)
    {
        valradex.Data.Feature.TALLEVO.SurfacePointTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }
    /// <summary>
    /// Forwards [first, last) and dest to lwz and returns its result as-is.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* CopyLineIdRange(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* first, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* last, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* dest)
    {
        return lwz(first, last, dest);
    }

    /// <summary>
    /// Line-id counterpart of SwapSurfacePointPointers: only the pointer values trade places.
    /// </summary>
    internal static unsafe void SwapLineIdPointers(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId** left, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId** right)
    {
        var lTemp = *(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)(left);
        *(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)(left) = *(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)(right);
        *(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId**)(right) = lTemp;
    }
    /// <summary>
    /// Swaps just the first field of two line-id iterators. SwapLineIdIterator below does exactly
    /// the same.
    /// </summary>
    internal static unsafe void SwapLineIdIterators(eastl.LineIdIterator* left, eastl.LineIdIterator* right)
    {
        valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }

    /// <summary>
    /// The body is empty, so calling this leaves the surface points in [first, last) and their
    /// memory exactly as they were.
    /// </summary>
    internal static unsafe void DestroySurfacePointRange(valradex.Data.Feature.TALLEVO.SurfacePointTypeId *first, valradex.Data.Feature.TALLEVO.SurfacePointTypeId *last, eastl.Allocator allocator)
    {}
    /// <summary>
    /// Identity: returns the same address it receives.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId* ToSurfacePointPointer(valradex.Data.Feature.TALLEVO.SurfacePointTypeId *value)
    {
        return value;
    }
    /// <summary>
    /// Empty body: the line ids in [first, last) are left untouched.
    /// </summary>
    internal static unsafe void DestroyLineIdRange(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *first, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *last, eastl.Allocator allocator)
    {}
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* ToLineIdPointer(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *value)
    {
        return value;
    }


    /// <summary>
    /// Same swap of the first field as SwapLineIdIterators.
    /// </summary>
    internal static unsafe void SwapLineIdIterator(eastl.LineIdIterator* left, eastl.LineIdIterator* right)
    {
        valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }

    internal static unsafe void SwapSurfacePointIterator(eastl.SurfacePointIterator* left, eastl.SurfacePointIterator* right)
    {
        valradex.Data.Feature.TALLEVO.SurfacePointTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }
    /// <summary>
    /// Mixed swap between a line-id record and an iterator: the record's first field and the
    /// iterator's first field exchange values.
    /// </summary>
    internal static unsafe void SwapLineIdWithIterator(eastl.Record18* left, eastl.LineIdIterator* right)
    {
        valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }

    /// <summary>
    /// Surface-point version of the mixed swap: Record19.first and the iterator's first field trade
    /// values.
    /// </summary>
    internal static unsafe void SwapSurfacePointWithIterator(eastl.Record19* left, eastl.SurfacePointIterator* right)
    {
        valradex.Data.Feature.TALLEVO.SurfacePointTypeId* lTemp = left->first;
        left->first = right->first;
        right->first = lTemp;
    }
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId **ToSurfacePointPointerPointer(valradex.Data.Feature.TALLEVO.SurfacePointTypeId **value)
    {
        return value;
    }
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId **ToLineIdPointerPointer(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId **value)
    {
        return value;
    }

    /// <summary>
    /// Swaps the addresses held in *t1 and *t2. If both arguments point to the same slot, the slot
    /// ends up unchanged.
    /// </summary>
    internal static unsafe void SwapLineIdPointerRefs(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId **t1, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId **t2)
    {
        valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* lTemp = *t1;
        *t1 = *t2;
        *t2 = lTemp;
    }
    internal static unsafe void SwapSurfacePointPointerRefs(valradex.Data.Feature.TALLEVO.SurfacePointTypeId **t1, valradex.Data.Feature.TALLEVO.SurfacePointTypeId **t2)
    {
        valradex.Data.Feature.TALLEVO.SurfacePointTypeId* lTemp = *t1;
        *t1 = *t2;
        *t2 = lTemp;
    }

    /// <summary>
    /// Points the iterator at current and returns the same iterator pointer so calls can be
    /// chained.
    /// </summary>
    internal static unsafe eastl.Record50 *SetSurfacePointIterator(eastl.Record50 *iterator, valradex.Data.Feature.TALLEVO.SurfacePointTypeId *current)
    {
        iterator->_M_current = current;
        return iterator;
    }
    /// <summary>
    /// first and last are passed by value, so lxj works on copies and the caller's iterators are
    /// not moved by this call.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId* CopySurfacePointIteratorRange(eastl.Record50 first, eastl.Record50 last, valradex.Data.Feature.TALLEVO.SurfacePointTypeId *result)
    {
        return lxj(first, last, result);
    }
    /// <summary>
    /// Sets the line-id iterator's position. SetLineIdIteratorValue below performs the same single
    /// assignment.
    /// </summary>
    internal static unsafe eastl.Record49 *SetLineIdIterator(eastl.Record49 *iterator, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *current)
    {
        iterator->_M_current = current;
        return iterator;
    }

    /// <summary>
    /// The iterators are copied into the call; the copy into result is left to lxk, whose return
    /// value is passed straight back.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId* CopyLineIdIteratorRange(eastl.Record49 first, eastl.Record49 last, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *result)
    {
        return lxk(first, last, result);
    }

    internal static unsafe eastl.Record49 *SetLineIdIteratorValue(eastl.Record49 *iterator, valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *current)
    {
        iterator->_M_current = current;
        return iterator;
    }
    internal static unsafe eastl.Record50 *SetSurfacePointIteratorValue(eastl.Record50 *iterator, valradex.Data.Feature.TALLEVO.SurfacePointTypeId *current)
    {
        iterator->_M_current = current;
        return iterator;
    }

    /// <summary>
    /// Steps the iterator forward by one element in place and returns it.
    /// </summary>
    internal static unsafe eastl.Record49 *AdvanceLineIdIterator(eastl.Record49 *iterator)
    {
        // Pointer arithmetic adds one element, not one byte, so the address grows by the size of a
        // line-id entry.
        iterator->_M_current = iterator->_M_current + 1;
        return iterator;
    }
    /// <summary>
    /// Reads the current position without moving the iterator.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *GetLineIdFromIterator(eastl.Record49 *iterator)
    {
        return iterator->_M_current;
    }

    /// <summary>
    /// Moves the surface-point iterator to the next element in place, scaled by the element size.
    /// </summary>
    internal static unsafe eastl.Record50 *AdvanceSurfacePointIterator(eastl.Record50 *iterator)
    {
        iterator->_M_current = iterator->_M_current + 1;
        return iterator;
    }
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId *GetSurfacePointFromIterator(eastl.Record50 *iterator)
    {
        return iterator->_M_current;
    }
    /// <summary>
    /// Two iterators differ only when their _M_current addresses differ. The return value is
    /// marshalled as a one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsSurfacePointIteratorNotEqual(eastl.Record50 *left, eastl.Record50 *right)
    {
        return left->_M_current != right->_M_current;
    }
    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId *ToSurfacePointValue(valradex.Data.Feature.TALLEVO.SurfacePointTypeId *value)
    {
        return value;
    }

    /// <summary>
    /// Address comparison only: two iterators over equal values at different addresses still count
    /// as not equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsLineIdIteratorNotEqual(eastl.Record49 *left, eastl.Record49 *right)
    {
        return left->_M_current != right->_M_current;
    }
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *ToLineIdValue(valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *value)
    {
        return value;
    }
    /// <summary>
    /// Exact negation of IsSurfacePointIteratorNotEqual. A typical loop advances until this returns
    /// true against the end iterator.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsSurfacePointIteratorEqual(eastl.Record50 *left, eastl.Record50 *right)
    {
        return left->_M_current == right->_M_current;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsLineIdIteratorEqual(eastl.Record49 *left, eastl.Record49 *right)
    {
        return left->_M_current == right->_M_current;
    }
    /// <summary>
    /// Same read as GetLineIdFromIterator: yields the address the iterator currently holds.
    /// </summary>
    internal static unsafe valradex.Data.Feature.TALLEVO.LineForSplineComputationTypeId *GetLineIdFromIteratorRef(eastl.Record49 *iterator)
    {
        return iterator->_M_current;
    }

    internal static unsafe valradex.Data.Feature.TALLEVO.SurfacePointTypeId *GetSurfacePointFromIteratorRef(eastl.Record50 *iterator)
    {
        return iterator->_M_current;
    }






    /// <summary>
    /// No memory is obtained here. The result is where itself, so the caller supplies storage of at
    /// least size bytes, and size and tag do not change the result.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, gh.__clr_placement_new_t tag)
    {
        return where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, jp.__clr_placement_new_t tag)
    {
        return where;
    }

    /// <summary>
    /// The handle address is reinterpreted as a TableSimple and passed to qrb, so the handle must
    /// have TableSimple's layout at its start.
    /// </summary>
    internal static unsafe void ClearTableSimpleHandle(PointCloud.Collection.TableSimpleHandle* table)
    {
        qrb((PointCloud.Collection.TableSimple*)table);
    }

    /// <summary>
    /// Passes the table, seen as a TableSimple, and iSize on to qra, then returns the handle
    /// unchanged for chaining.
    /// </summary>
    internal static unsafe PointCloud.Collection.TableSimpleHandle* InitTableSimpleHandle(PointCloud.Collection.TableSimpleHandle* table, uint iSize)
    {
        qra((PointCloud.Collection.TableSimple*)table, iSize);
        return table;
    }

    /// <summary>
    /// Reinterprets the matrix address as a vector, so the result refers to the matrix's leading
    /// bytes rather than a separate copy.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.GVector3* ToVector3Pointer(PointCloud.Math.Algebra.Matrix3x3* matrix)
    {
        return (PointCloud.Math.Algebra.GVector3*)(matrix);
    }

    /// <summary>
    /// Fills the matrix through three lyu calls, one per vector, and returns the matrix pointer for
    /// chaining.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.Matrix3x3* BuildMatrix3x3FromVectors(PointCloud.Math.Algebra.Matrix3x3* matrix, PointCloud.Math.Algebra.GVector3* v1, PointCloud.Math.Algebra.GVector3* v2, PointCloud.Math.Algebra.GVector3* v3)
    {
        // The indices passed to lyu are 1, 2 and 3, in that order: v1 goes with 1, v2 with 2 and
        // v3 with 3.
        lyu(matrix, v1, 1);
        lyu(matrix, v2, 2);
        lyu(matrix, v3, 3);
        return matrix;
    }

    /// <summary>
    /// Same address, seen as a 3x3 matrix. Only the leading part of the 3x4 matrix is reached
    /// through the result.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.Matrix3x3* ToMatrix3x3Pointer(PointCloud.Math.Algebra.Matrix3x4* matrix)
    {
        return (PointCloud.Math.Algebra.Matrix3x3*)(matrix);
    }


    /// <summary>
    /// Like ClearTableSimpleHandle: the Arx handle is viewed as a TableSimple and cleared through
    /// qrb.
    /// </summary>
    internal static unsafe void ClearTableArx(PointCloud.Collection.TableHandleArx* table)
    {
        qrb((PointCloud.Collection.TableSimple*)table);
    }

    internal static unsafe void ClearTableAry(PointCloud.Collection.TableHandleAry* table)
    {
        qrb((PointCloud.Collection.TableSimple*)table);
    }

    /// <summary>
    /// Initialises the Ary table through qra with iSize and returns the same handle.
    /// </summary>
    internal static unsafe PointCloud.Collection.TableHandleAry* InitTableAry(PointCloud.Collection.TableHandleAry* table, uint iSize)
    {
        qra((PointCloud.Collection.TableSimple*)table, iSize);
        return table;
    }

    /// <summary>
    /// Arx counterpart of InitTableAry: qra gets the table cast to TableSimple and iSize.
    /// </summary>
    internal static unsafe PointCloud.Collection.TableHandleArx* InitTableArx(PointCloud.Collection.TableHandleArx* table, uint iSize)
    {
        qra((PointCloud.Collection.TableSimple*)table, iSize);
        return table;
    }

    /// <summary>
    /// The container is handed to maf as its policy view; the same handle is returned.
    /// </summary>
    internal static unsafe eastl.ContainerHandleAsa* InitContainerAsa(eastl.ContainerHandleAsa* container)
    {
        maf((eastl.ContainerPolicyAsa*)container);
        return container;
    }
    /// <summary>
    /// Passes the container, viewed as its policy, to mag. InitContainerAsa and this method take
    /// the same cast.
    /// </summary>
    internal static unsafe void DestroyContainerAsa(eastl.ContainerHandleAsa* container)
    {
        mag((eastl.ContainerPolicyAsa*)container);
    }
    /// <summary>
    /// Reading through the result yields the pointer-sized value at offset zero of the record.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.GPointDouble** ToPointDoublePointerPointer(eastl.Record03* container)
    {
        return (PointCloud.Math.Algebra.GPointDouble**)(container);
    }
    internal static unsafe PointCloud.Math.Algebra.GPointDouble** ToPointDoublePointerPointerB(eastl.Record38* container)
    {
        return (PointCloud.Math.Algebra.GPointDouble**)(container);
    }

    internal static unsafe void DestroyPointDoubleRange(PointCloud.Math.Algebra.GPointDouble* first, PointCloud.Math.Algebra.GPointDouble* last)
    {}


    /// <summary>
    /// Same sequence as ConstructLineIdPointer for a point vector record: qpz on the record seen as
    /// an allocator, then _M_start.
    /// </summary>
    internal static unsafe eastl.Record03* ConstructPointDoubleVector(eastl.Record03* container, PointCloud.Math.Algebra.GPointDouble* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    /// <summary>
    /// Only the pointer type changes; the allocator is the record's own leading bytes.
    /// </summary>
    internal static unsafe eastl.allocator* ToAllocatorFromAsb(eastl.Record03* container)
    {
        return (eastl.allocator*)(container);
    }

    /// <summary>
    /// Second record type with the same two-step setup as ConstructPointDoubleVector.
    /// </summary>
    internal static unsafe eastl.Record38* ConstructPointDoubleVectorB(eastl.Record38* container, PointCloud.Math.Algebra.GPointDouble* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    internal static unsafe eastl.allocator* ToAllocatorFromAsc(eastl.Record38* container)
    {
        return (eastl.allocator*)(container);
    }




    /// <summary>
    /// Same growth rule as the other GetDoubledCapacity methods: 0 becomes 1 and 5 becomes 10.
    /// </summary>
    internal static unsafe ulong GetDoubledCapacityAsa(eastl.ContainerPolicyAsa* policy, ulong currentCapacity)
    {
        ulong lReturn;
        if (currentCapacity > 0) lReturn = currentCapacity * 2; else lReturn = 1;
        return lReturn;
    }
    /// <summary>
    /// Copy of [first, last) to dest is delegated to mau; its return value is passed through.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* CopyPointDoubleRange(PointCloud.Math.Algebra.GPointDouble* first, PointCloud.Math.Algebra.GPointDouble* last, PointCloud.Math.Algebra.GPointDouble* dest)
    {
        return mau(first, last, dest);
    }

    internal static unsafe void DestroyPointDoubleRangeB(PointCloud.Math.Algebra.GPointDouble *first, PointCloud.Math.Algebra.GPointDouble *last, eastl.Allocator allocator)
    {}
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* ToPointDoublePointer(PointCloud.Math.Algebra.GPointDouble *value)
    {
        return value;
    }





    /// <summary>
    /// Places the point iterator at current. SetPointDoubleIteratorValue is identical.
    /// </summary>
    internal static unsafe eastl.Record56* SetPointDoubleIterator(eastl.Record56 *iterator, PointCloud.Math.Algebra.GPointDouble *current)
    {
        iterator->_M_current = current;
        return iterator;
    }
    /// <summary>
    /// Both iterator arguments are copies, so may cannot change the caller's iterators; result and
    /// may's return are the only link back.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* CopyPointDoubleIteratorRange(eastl.Record56 first, eastl.Record56 last, PointCloud.Math.Algebra.GPointDouble *result)
    {
        return may(first, last, result);
    }

    internal static unsafe eastl.Record56* SetPointDoubleIteratorValue(eastl.Record56 *iterator, PointCloud.Math.Algebra.GPointDouble *current)
    {
        iterator->_M_current = current;
        return iterator;
    }



    /// <summary>
    /// Advances one GPointDouble in place, scaled by the element size; the same iterator pointer is
    /// returned.
    /// </summary>
    internal static unsafe eastl.Record56* AdvancePointDoubleIterator(eastl.Record56 *iterator)
    {
        iterator->_M_current = iterator->_M_current + 1;
        return iterator;
    }
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* GetPointDoubleFromIterator(eastl.Record56 *iterator)
    {
        return iterator->_M_current;
    }
    /// <summary>
    /// Compares the two current addresses and reports whether they differ, marshalled as one byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsPointDoubleIteratorNotEqual(eastl.Record56 *left, eastl.Record56 *right)
    {
        return left->_M_current != right->_M_current;
    }
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* ToPointDoubleValue(PointCloud.Math.Algebra.GPointDouble *value)
    {
        return value;
    }

    /// <summary>
    /// True only when both iterators hold the same address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsPointDoubleIteratorEqual(eastl.Record56 *left, eastl.Record56 *right)
    {
        return left->_M_current == right->_M_current;
    }
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* GetPointDoubleFromIteratorRef(eastl.Record56 *iterator)
    {
        return iterator->_M_current;
    }
    /// <summary>
    /// Hands the buffer handle, seen as its policy, to mbo and returns the handle for chaining.
    /// </summary>
    internal static unsafe eastl.PointDoubleBufferHandle* InitPointDoubleBuffer(eastl.PointDoubleBufferHandle* buffer)
    {
        mbo((eastl.PointDoubleBufferPolicy*)buffer);
        return buffer;
    }
    /// <summary>
    /// Passes the same policy view of the buffer to mbp.
    /// </summary>
    internal static unsafe void DestroyPointDoubleBuffer(eastl.PointDoubleBufferHandle* buffer)
    {
        mbp((eastl.PointDoubleBufferPolicy*)buffer);
    }


    internal static unsafe PointCloud.Data.Surface.GPolyhedron* ToPolyhedronPointer(PointCloud.Data.Surface.GPolyhedron* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The result views the record's first pointer-sized field as a uint pointer slot.
    /// </summary>
    internal static unsafe uint** ToUintPointerPointer(eastl.Record09* container)
    {
        return (uint**)(container);
    }
    internal static unsafe uint** ToUintPointerPointerB(eastl.Record44* container)
    {
        return (uint**)(container);
    }


    internal static unsafe void DestroyUintRange(uint* first, uint* last)
    {}


    /// <summary>
    /// uint vector record setup: qpz on the record's allocator part first, then _M_start.
    /// </summary>
    internal static unsafe eastl.Record09* ConstructUintVector(eastl.Record09* container, uint* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    internal static unsafe eastl.allocator* ToAllocatorFromAsh(eastl.Record09* container)
    {
        return (eastl.allocator*)(container);
    }
    /// <summary>
    /// Same setup for the second uint record type.
    /// </summary>
    internal static unsafe eastl.Record44* ConstructUintVectorB(eastl.Record44* container, uint* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    internal static unsafe eastl.allocator* ToAllocatorFromAsi(eastl.Record44* container)
    {
        return (eastl.allocator*)(container);
    }




    /// <summary>
    /// Growth rule for this buffer policy: 0 becomes 1 and anything else doubles, e.g. 7 gives 14.
    /// </summary>
    internal static unsafe ulong GetDoubledCapacityAsg(eastl.PointDoubleBufferPolicy* policy, ulong currentCapacity)
    {
        ulong lReturn;
        if (currentCapacity > 0) lReturn = currentCapacity * 2; else lReturn = 1;
        return lReturn;
    }
    /// <summary>
    /// Forwards [first, last) and dest to mcd and returns its result.
    /// </summary>
    internal static unsafe uint* CopyUintRange(uint* first, uint* last, uint* dest)
    {
        return mcd(first, last, dest);
    }

    internal static unsafe void DestroyUintRangeB(uint *first, uint *last, eastl.Allocator allocator)
    {}
    internal static unsafe uint* ToUintPointer(uint *value)
    {
        return value;
    }




    /// <summary>
    /// Sets the uint iterator's current address and returns the iterator.
    /// </summary>
    internal static unsafe eastl.Record60* SetUintIterator(eastl.Record60 *iterator, uint *current)
    {
        iterator->_M_current = current;
        return iterator;
    }
    /// <summary>
    /// The iterator records are copied into the call before mch receives them.
    /// </summary>
    internal static unsafe uint* CopyUintIteratorRange(eastl.Record60 first, eastl.Record60 last, uint *result)
    {
        return mch(first, last, result);
    }

    internal static unsafe eastl.Record60* SetUintIteratorValue(eastl.Record60 *iterator, uint *current)
    {
        iterator->_M_current = current;
        return iterator;
    }



    /// <summary>
    /// Moves four bytes forward, one uint, because pointer arithmetic is scaled by the element
    /// size.
    /// </summary>
    internal static unsafe eastl.Record60* AdvanceUintIterator(eastl.Record60 *iterator)
    {
        iterator->_M_current = iterator->_M_current + 1;
        return iterator;
    }
    internal static unsafe uint* GetUintFromIterator(eastl.Record60 *iterator)
    {
        return iterator->_M_current;
    }
    /// <summary>
    /// Address-based inequality of two uint iterators.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsUintIteratorNotEqual(eastl.Record60 *left, eastl.Record60 *right)
    {
        return left->_M_current != right->_M_current;
    }
    internal static unsafe uint* ToUintValue(uint *value)
    {
        return value;
    }

    /// <summary>
    /// Equal exactly when both iterators hold the same address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsUintIteratorEqual(eastl.Record60 *left, eastl.Record60 *right)
    {
        return left->_M_current == right->_M_current;
    }
    internal static unsafe uint* GetUintFromIteratorRef(eastl.Record60 *iterator)
    {
        return iterator->_M_current;
    }

    /// <summary>
    /// Returns the handle's _M_start field as a mesh-hole pointer without changing the handle.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* GetMeshHoleFromHandle(eastl.MeshHoleHandle* handle)
    {
        return handle->_M_start;
    }


    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* ToMeshHolePointer(PointCloud.Algo.Reconstruction.MeshHole* _Arg)
    {
        return _Arg;
    }




    internal static unsafe eastl.MeshHoleHandle* ToMeshHoleHandleRef(eastl.MeshHoleHandle* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The holder's own address, seen as an allocator.
    /// </summary>
    internal static unsafe eastl.allocator* ToAllocatorFromAsm(eastl.MeshHoleHolderA* container)
    {
        return (eastl.allocator*)(container);
    }
    internal static unsafe eastl.allocator* ToAllocatorFromAsn(eastl.Record21* container)
    {
        return (eastl.allocator*)(container);
    }

    /// <summary>
    /// Mesh-hole vector record setup in the usual order: qpz on the allocator view first, then
    /// _M_start.
    /// </summary>
    internal static unsafe eastl.MeshHoleHolderA* ConstructMeshHoleVector(eastl.MeshHoleHolderA* container, PointCloud.Algo.Reconstruction.MeshHole* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    /// <summary>
    /// Reading through the result gives the holder's first pointer-sized field.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole** ToMeshHolePointerPointer(eastl.MeshHoleHolderA* container)
    {
        return (PointCloud.Algo.Reconstruction.MeshHole**)(container);
    }
    /// <summary>
    /// Same two-step setup for Record21.
    /// </summary>
    internal static unsafe eastl.Record21* ConstructMeshHoleVectorB(eastl.Record21* container, PointCloud.Algo.Reconstruction.MeshHole* start, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        container->_M_start = start;
        return container;
    }
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole** ToMeshHolePointerPointerB(eastl.Record21* container)
    {
        return (PointCloud.Algo.Reconstruction.MeshHole**)(container);
    }

    /// <summary>
    /// Exchanges two mesh-hole addresses; the mesh holes themselves stay in place.
    /// </summary>
    internal static unsafe void SwapMeshHolePointers(PointCloud.Algo.Reconstruction.MeshHole** left, PointCloud.Algo.Reconstruction.MeshHole** right)
    {
        var lTemp = *(PointCloud.Algo.Reconstruction.MeshHole**)(left);
        *(PointCloud.Algo.Reconstruction.MeshHole**)(left) = *(PointCloud.Algo.Reconstruction.MeshHole**)(right);
        *(PointCloud.Algo.Reconstruction.MeshHole**)(right) = lTemp;
    }
    /// <summary>
    /// Swaps the _M_start fields of two holders. SwapMeshHoleIteratorValues does the same.
    /// </summary>
    internal static unsafe void SwapMeshHoleIterators(eastl.MeshHoleHolderA* left, eastl.MeshHoleHolderA* right)
    {
        PointCloud.Algo.Reconstruction.MeshHole* lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }
    internal static unsafe void SwapMeshHoleIteratorValues(eastl.MeshHoleHolderA* left, eastl.MeshHoleHolderA* right)
    {
        PointCloud.Algo.Reconstruction.MeshHole* lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }
    /// <summary>
    /// Cross-type swap: Record21's _M_start and the holder's _M_start exchange values, and all
    /// other fields stay put.
    /// </summary>
    internal static unsafe void SwapMeshHoleIteratorMixed(eastl.Record21* left, eastl.MeshHoleHolderA* right)
    {
        PointCloud.Algo.Reconstruction.MeshHole* lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole** ToMeshHolePointerPointerIdentity(PointCloud.Algo.Reconstruction.MeshHole** value)
    {
        return value;
    }
    /// <summary>
    /// Swaps what *t1 and *t2 point to by way of a temporary.
    /// </summary>
    internal static unsafe void SwapMeshHolePointerRefs(PointCloud.Algo.Reconstruction.MeshHole** t1, PointCloud.Algo.Reconstruction.MeshHole** t2)
    {
        PointCloud.Algo.Reconstruction.MeshHole* lTemp = *t1;
        *t1 = *t2;
        *t2 = lTemp;
    }

    /// <summary>
    /// As with the other PlacementNew overloads, the result is where unchanged.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, gl.__clr_placement_new_t tag)
    {
        return where;
    }

    /// <summary>
    /// Identity: returns iVal as given.
    /// </summary>
    internal static uint ToUnsignedValue(uint iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Passes the handle, seen as its capacity policy, to mdb and returns the handle.
    /// </summary>
    internal static unsafe eastl.MeshHoleHandle* ClearMeshHoleHandle(eastl.MeshHoleHandle* handle)
    {
        mdb((eastl.CapacityPolicyMeshHole*)handle);
        return handle;
    }

    /// <summary>
    /// Returns the address of the n-th uint after _M_start without reading it.
    /// </summary>
    internal static unsafe uint* GetUintAtOffset(eastl.PointDoubleBufferHandle* buffer, ulong n)
    {
        // No bounds check is made, so n must stay within the buffer's elements. With n = 3 the
        // address lies 12 bytes past _M_start.
        return buffer->_M_start + n;
    }

    internal static unsafe eastl.PointDoubleBufferHandle* ToPointerBufferRef(eastl.PointDoubleBufferHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ToUintPointerIdentity(uint* _Arg)
    {
        return _Arg;
    }


    /// <summary>
    /// Swaps two uint pointers; the uint values they address are not touched.
    /// </summary>
    internal static unsafe void SwapUintPointers(uint** left, uint** right)
    {
        var lTemp = *(uint**)(left);
        *(uint**)(left) = *(uint**)(right);
        *(uint**)(right) = lTemp;
    }
    /// <summary>
    /// Swaps _M_start between two Record09 values. SwapUintIteratorValues repeats the same steps.
    /// </summary>
    internal static unsafe void SwapUintIterators(eastl.Record09* left, eastl.Record09* right)
    {
        uint *lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }
    internal static unsafe void SwapUintIteratorValues(eastl.Record09* left, eastl.Record09* right)
    {
        uint *lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }
    /// <summary>
    /// Mixed swap: a Record44 and a Record09 exchange their _M_start pointers.
    /// </summary>
    internal static unsafe void SwapUintIteratorMixed(eastl.Record44* left, eastl.Record09* right)
    {
        uint *lTemp = left->_M_start;
        left->_M_start = right->_M_start;
        right->_M_start = lTemp;
    }


    /// <summary>
    /// Mesh-hole growth rule: 0 becomes 1, otherwise capacity doubles, e.g. 4 gives 8.
    /// </summary>
    internal static unsafe ulong GetDoubledCapacityAsl(eastl.CapacityPolicyMeshHole* policy, ulong currentCapacity)
    {
        ulong lReturn;
        if (currentCapacity > 0) lReturn = currentCapacity * 2; else lReturn = 1;
        return lReturn;
    }
    /// <summary>
    /// Delegates the copy of [first, last) into dest to mer and returns its result.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* CopyMeshHoleRange(PointCloud.Algo.Reconstruction.MeshHole* first, PointCloud.Algo.Reconstruction.MeshHole* last, PointCloud.Algo.Reconstruction.MeshHole* dest)
    {
        return mer(first, last, dest);
    }

    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* ToMeshHolePointerIdentity(PointCloud.Algo.Reconstruction.MeshHole* value)
    {
        return value;
    }











    internal static unsafe uint** ToUintPointerPointerIdentity(uint** value)
    {
        return value;
    }

    /// <summary>
    /// Three-step exchange of *t1 and *t2; the temporary keeps t1's old value.
    /// </summary>
    internal static unsafe void SwapUintPointerRefs(uint** t1, uint** t2)
    {
        uint* lTemp = *t1;
        *t1 = *t2;
        *t2 = lTemp;
    }
    /// <summary>
    /// Points the mesh-hole iterator at current and returns it for chaining.
    /// </summary>
    internal static unsafe eastl.Record51* SetMeshHoleIterator(eastl.Record51* iterator, PointCloud.Algo.Reconstruction.MeshHole* current)
    {
        iterator->_M_current = current;
        return iterator;
    }
    /// <summary>
    /// mev receives copies of first and last; its result is returned unchanged.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* CopyMeshHoleIteratorRange(eastl.Record51 first, eastl.Record51 last, PointCloud.Algo.Reconstruction.MeshHole* result)
    {
        return mev(first, last, result);
    }

    internal static unsafe eastl.Record51* SetMeshHoleIteratorValue(eastl.Record51* iterator, PointCloud.Algo.Reconstruction.MeshHole* current)
    {
        iterator->_M_current = current;
        return iterator;
    }



    /// <summary>
    /// Steps forward one MeshHole; the address grows by that type's size.
    /// </summary>
    internal static unsafe eastl.Record51* AdvanceMeshHoleIterator(eastl.Record51* iterator)
    {
        iterator->_M_current = iterator->_M_current + 1;
        return iterator;
    }
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* GetMeshHoleFromIterator(eastl.Record51* iterator)
    {
        return iterator->_M_current;
    }
    /// <summary>
    /// Reports whether the two iterators hold different addresses.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsMeshHoleIteratorNotEqual(eastl.Record51* left, eastl.Record51* right)
    {
        return left->_M_current != right->_M_current;
    }
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* ToMeshHoleValue(PointCloud.Algo.Reconstruction.MeshHole* value)
    {
        return value;
    }

    /// <summary>
    /// Equality of the two current addresses only.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] internal static unsafe bool IsMeshHoleIteratorEqual(eastl.Record51* left, eastl.Record51* right)
    {
        return left->_M_current == right->_M_current;
    }
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* GetMeshHoleFromIteratorRef(eastl.Record51* iterator)
    {
        return iterator->_M_current;
    }




    /// <summary>
    /// Returns where; no storage is obtained here, so the caller must provide enough space.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* where, ho.__clr_placement_new_t tag)
    {
        return where;
    }

    internal static unsafe PointCloud.Data.Line.GMultiLine* ToMultiLinePointer(PointCloud.Data.Line.GMultiLine* _Arg)
    {
        return _Arg;
    }




    internal static unsafe PointCloud.Data.Line.GMultiLine* ToMultiLinePointerB(PointCloud.Data.Line.GMultiLine* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Runs rjq on the object every time, then uses the flag bits to decide whether and how the
    /// object's memory is released. The same address comes back.
    /// </summary>
    internal static unsafe void* ReleaseOutputInformation(valradex.Data.Feature.TALLEVO.OutputInformation* information, uint flags)
    {
        rjq(information);
        // Bit 1 selects release. With flags 0 or 4 only rjq runs and nothing more is done.
        if ((flags & 1) != 0)
        {
            // Bit 4 picks the route. With flags 1 qqq receives the object; with flags 5 delete
            // receives it with a size argument of 888.
            if ((flags & 4) == 0) qqq((void*)information); else delete((void*)information, 888);
        }
        // The pointer is returned even after release, so callers must not dereference it when bit
        // 1 was set.
        return (void*)information;
    }

    internal static unsafe PointCloud.Data.Cloud.GCloud* ToCloudPointer(PointCloud.Data.Cloud.GCloud* _Arg)
    {
        return _Arg;
    }









    internal static unsafe void DestroySensorData(PointCloud.Scanner.SensorData* sensorData)
    {}















    /// <summary>
    /// Returns the collection's ___M_Capacity field as stored. The Wv, Yb and Vi versions read the
    /// same field of their own types.
    /// </summary>
    internal static unsafe long GetLongFromWs(PointCloud.Collection.ws* collection)
    {
        return collection->___M_Capacity;
    }


    internal static unsafe long GetLongFromWv(PointCloud.Collection.wv* collection)
    {
        return collection->___M_Capacity;
    }






    internal static unsafe long GetLongFromYb(PointCloud.Collection.yb* collection)
    {
        return collection->___M_Capacity;
    }












    internal static unsafe PointCloud.Scanner.StripeData* ToStripeDataPointer(PointCloud.Scanner.StripeData* _Arg)
    {
        return _Arg;
    }


    internal static unsafe long GetLongFromVi(PointCloud.Collection.details.vi* collection)
    {
        return collection->___M_Capacity;
    }

    /// <summary>
    /// Returns 0 for any extent; the extent is not read.
    /// </summary>
    internal static unsafe long GetZeroFromRp(PointCloud.Collection.details.rp* extent)
    {
        return 0;
    }

    /// <summary>
    /// Resets the collection by setting ___M_Capacity to 0 and returns the same pointer.
    /// </summary>
    internal static unsafe PointCloud.Collection.details.vi* InitVi(PointCloud.Collection.details.vi* collection, PointCloud.Collection.details.rp ext)
    {
        collection->___M_Capacity = 0;
        return collection;
    }

    internal static unsafe PointCloud.Math.Algebra.GPointDouble* ToPointDoublePointerIdentity(PointCloud.Math.Algebra.GPointDouble* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Takes the first pointer-sized field at offset zero of the vector handle as a GPointDouble
    /// pointer.
    /// </summary>
    internal static unsafe PointCloud.Math.Algebra.GPointDouble* GetPointDoubleFromStdVector(std.StdVectorHandle* vector)
    {
        return *(PointCloud.Math.Algebra.GPointDouble**)(vector);
    }

    /// <summary>
    /// Maps a signed index to an unsigned one. Non-negative values pass through, and a negative x
    /// becomes -1 - x, e.g. -1 gives 0 and -5 gives 4.
    /// </summary>
    internal static uint ToUnsignedIndex(int SignedIndex)
    {
        int lIndex;
        // -1 - x cannot overflow: even int.MinValue gives int.MaxValue, so the cast to uint always
        // sees a non-negative value.
        if (SignedIndex >= 0) lIndex = SignedIndex; else lIndex = -1 - SignedIndex;
        return (uint)lIndex;
    }

    /// <summary>
    /// Stores size directly in ___M_Capacity and returns the collection for chaining.
    /// </summary>
    internal static unsafe PointCloud.Collection.details.vi* SetViSize(PointCloud.Collection.details.vi* collection, long size)
    {
        collection->___M_Capacity = size;
        return collection;
    }




    internal static unsafe std.StdAllocatorAdf* ToAdfIdentity(std.StdAllocatorAdf* allocator)
    {
        return allocator;
    }








    /// <summary>
    /// The same address, seen through the other allocator type.
    /// </summary>
    internal static unsafe std.StdAllocatorAdf* ToAdfFromAdz(std.StdAllocatorAdz* allocator)
    {
        return (std.StdAllocatorAdf*)(allocator);
    }

    /// <summary>
    /// Reinterprets the vector handle's leading bytes as its allocator.
    /// </summary>
    internal static unsafe std.StdAllocatorAdf *ToAdfFromWu(std.StdVectorHandle *vector)
    {
        return (std.StdAllocatorAdf*)(vector);
    }

    internal static unsafe void DestroyPointDoubleRangeC(PointCloud.Math.Algebra.GPointDouble* _First, PointCloud.Math.Algebra.GPointDouble* _Last, std.StdAllocatorAdf* _Al)
    {}

    /// <summary>
    /// Returns the buffer to kzb with a byte count of _Count times 24.
    /// </summary>
    internal static unsafe void DeallocatePointDoubleBuffer(std.StdAllocatorAdf* allocator, PointCloud.Math.Algebra.GPointDouble* _Ptr, ulong _Count)
    {
        // The count is multiplied in ulong, e.g. 10 elements give 240 bytes; it must match the
        // size used when the buffer was obtained.
        kzb((void*)_Ptr, _Count * 24);
    }


    /// <summary>
    /// Forwards the vector handle to mhy.
    /// </summary>
    internal static unsafe void DestroyStdVectorHandle(std.StdVectorHandle* vector)
    {
        mhy(vector);
    }

    /// <summary>
    /// Clears the Asw table through its TableSimple view, like the other Clear methods.
    /// </summary>
    internal static unsafe void ClearTableAsw(PointCloud.Collection.TableHandleAsw* table)
    {
        qrb((PointCloud.Collection.TableSimple*)table);
    }

    /// <summary>
    /// Initialises the Asw table through qra with iSize and returns the handle.
    /// </summary>
    internal static unsafe PointCloud.Collection.TableHandleAsw* InitTableAsw(PointCloud.Collection.TableHandleAsw* table, uint iSize)
    {
        qra((PointCloud.Collection.TableSimple*)table, iSize);
        return table;
    }

    /// <summary>
    /// Calls rld on the filter first, then releases it through delete with a size argument of 232
    /// only when bit 1 of flags is set. The pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteStripeFilter(PointCloud.Scanner.StripeFilter* filter, uint flags)
    {
        rld(filter);
        // Only bit 1 matters here. For example, flags 1 or 3 release the filter, while flags 0 or
        // 2 leave it allocated after rld.
        if ((flags & 1) != 0) delete((void*)filter, 232);
        return (void*)filter;
    }





    internal static unsafe bool* ToBoolPointer(bool* value)
    {
        return value;
    }
    /// <summary>
    /// Copies the bool into the first byte of storage.
    /// </summary>
    internal static unsafe void SetBoolFromPointer(eastl.BoolStorage* storage, bool* value)
    {
        *(bool*)storage = *value;
    }

    internal static uint ToUnsignedValueB(uint iVal)
    {
        return iVal;
    }

    internal static unsafe void* PlacementNew(ulong size, void* where, dg.__clr_placement_new_t tag)
    {
        return where;
    }

    /// <summary>
    /// Same mapping as ToUnsignedIndex: -3 gives 2 and 7 stays 7.
    /// </summary>
    internal static uint ToUnsignedIndexB(int SignedIndex)
    {
        int lIndex;
        if (SignedIndex >= 0) lIndex = SignedIndex; else lIndex = -1 - SignedIndex;
        return (uint)lIndex;
    }



    internal static unsafe eastl.allocator* ToAllocatorFromAht(eastl.Record06* container)
    {
        return (eastl.allocator*)(container);
    }
    internal static unsafe eastl.allocator* ToAllocatorFromAhu(eastl.Record41* container)
    {
        return (eastl.allocator*)(container);
    }

    /// <summary>
    /// Forwards the range copy to mjd. CopyTilePointRangeB below makes the identical call.
    /// </summary>
    internal static unsafe PointCloud.Scanner.TilePoint* CopyTilePointRange(PointCloud.Scanner.TilePoint* first, PointCloud.Scanner.TilePoint* last, PointCloud.Scanner.TilePoint* result)
    {
        return mjd(first, last, result);
    }
    /// <summary>
    /// Only the allocator part is set up: qpz gets the record seen as an allocator, and no start
    /// pointer is stored.
    /// </summary>
    internal static unsafe eastl.Record06* InitAht(eastl.Record06* container, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        return container;
    }
    /// <summary>
    /// Same allocator-only setup for Record41.
    /// </summary>
    internal static unsafe eastl.Record41* InitAhu(eastl.Record41* container, eastl.allocator* allocator)
    {
        qpz((eastl.allocator*)container, allocator);
        return container;
    }
    internal static unsafe PointCloud.Scanner.TilePoint* CopyTilePointRangeB(PointCloud.Scanner.TilePoint* first, PointCloud.Scanner.TilePoint* last, PointCloud.Scanner.TilePoint* result)
    {
        return mjd(first, last, result);
    }





    /// <summary>
    /// Returns the grid's column count widened to ulong.
    /// </summary>
    internal static unsafe ulong GetUlongFromVz(PointCloud.Data.Primitive.PrimitiveGrid* grid)
    {
        return (ulong)(grid->mCols);
    }

    /// <summary>
    /// The tile point's address is viewed as a GPointSimple, so rll works on its leading bytes
    /// together with iPoint.
    /// </summary>
    internal static unsafe void SetTilePointFromPoint(PointCloud.Scanner.TilePoint* tilePoint, PointCloud.Math.Algebra.GPointSimple* iPoint)
    {
        rll((PointCloud.Math.Algebra.GPointSimple*)(tilePoint), iPoint);
    }
    /// <summary>
    /// Row-major index: row times column count plus column. With 5 columns, row 2 and column 3 give
    /// 13.
    /// </summary>
    internal static unsafe ulong ComputeGridIndex(PointCloud.Data.Primitive.PrimitiveGrid* grid, ulong iRowIndex, ulong iColIndex)
    {
        // Nothing checks iColIndex here, so callers keep it below mCols. With 5 columns, (1, 5)
        // and (2, 0) would both give 10.
        return (ulong)(grid->mCols) * iRowIndex + iColIndex;
    }
}
