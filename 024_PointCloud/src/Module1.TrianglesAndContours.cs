internal partial class Module1
{
    /// <summary>
    /// Fills a handle in place and returns the same address so calls can chain. Both writes target
    /// the handle's first bytes. The allocator is copied first, and then the triangle pointer is
    /// stored over the first pointer-sized slot.
    /// </summary>
    internal static unsafe eastl.Record01* InitTriangleHandle(eastl.Record01* handle, PointCloud.Data.Primitive.Triangle** pointer, eastl.allocator* source)
    {
 // This copy must run before the pointer store below it. If the two were swapped, the allocator
 // copy would write over the same leading bytes and could overwrite the stored pointer.
 CopyAllocator((eastl.allocator*)handle, source); 
 *(PointCloud.Data.Primitive.Triangle***)handle = pointer; 
 return handle;
    }

    /// <summary>
    /// Reinterprets the handle as the address of its leading triangle pointer, which is the slot
    /// InitTriangleHandle writes. The result aliases the handle, so callers can read or replace
    /// that pointer in place without copying it.
    /// </summary>
    internal static unsafe PointCloud.Data.Primitive.Triangle*** AsTriangleRef(eastl.Record01* handle)
    {
 return (PointCloud.Data.Primitive.Triangle***)handle;
    }

    /// <summary>
    /// Fills a Record36 handle the same way InitTriangleHandle fills a Record01 handle: allocator
    /// copy first, then the pointer at offset zero, then the handle is returned for chaining.
    /// </summary>
    internal static unsafe eastl.Record36* InitTriangleNodeHandle(eastl.Record36* handle, PointCloud.Data.Primitive.Triangle** pointer, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)handle, source); 
 *(PointCloud.Data.Primitive.Triangle***)handle = pointer; 
 return handle;
    }

    /// <summary>
    /// Record36 counterpart of AsTriangleRef. A write through the returned address changes the
    /// handle itself.
    /// </summary>
    internal static unsafe PointCloud.Data.Primitive.Triangle*** AsTriangleNodeRef(eastl.Record36* handle)
    {
 return (PointCloud.Data.Primitive.Triangle***)handle;
    }

    /// <summary>
    /// Exchanges the pointers held in the two slots through a temporary. With left holding A and
    /// right holding B, left ends with B and right with A. Passing the same slot twice leaves it
    /// unchanged.
    /// </summary>
    internal static unsafe void SwapTriangleRefs(PointCloud.Data.Primitive.Triangle*** left, PointCloud.Data.Primitive.Triangle*** right)
    {
 PointCloud.Data.Primitive.Triangle** temp = *left;
 *left = *right;
 *right = temp;
    }

    /// <summary>
    /// Swaps only the first pointer-sized field of each handle. Any bytes after that field stay
    /// with their own handle.
    /// </summary>
    internal static unsafe void SwapTriangleHandles(eastl.Record01* left, eastl.Record01* right)
    {
 PointCloud.Data.Primitive.Triangle** temp = *(PointCloud.Data.Primitive.Triangle***)left;
 *(PointCloud.Data.Primitive.Triangle***)left = *(PointCloud.Data.Primitive.Triangle***)right;
 *(PointCloud.Data.Primitive.Triangle***)right = temp;
    }

    /// <summary>
    /// The body is empty, so a call leaves the slots from first to last untouched and does nothing
    /// with the allocator argument.
    /// </summary>
    internal static unsafe void DestroyTriangleRange(PointCloud.Data.Primitive.Triangle** first, PointCloud.Data.Primitive.Triangle** last, eastl.Allocator allocator)
    {
    }

    /// <summary>
    /// Despite the name, this is a swap and not a one-way move. After the call, source holds the
    /// pointer target had before, not a cleared value. With target holding P and source holding Q,
    /// target ends with Q and source with P.
    /// </summary>
    internal static unsafe void MoveTriangleHandle(eastl.Record01* target, eastl.Record01* source)
    {
 PointCloud.Data.Primitive.Triangle** temp = *(PointCloud.Data.Primitive.Triangle***)target;
 *(PointCloud.Data.Primitive.Triangle***)target = *(PointCloud.Data.Primitive.Triangle***)source;
 *(PointCloud.Data.Primitive.Triangle***)source = temp;
    }

    /// <summary>
    /// Performs the same swap as MoveTriangleHandle, but across two handle types. Both Record36 and
    /// Record01 are read as a triangle pointer at their start, so the exchange relies on that
    /// shared leading layout.
    /// </summary>
    internal static unsafe void MoveTriangleNodeHandle(eastl.Record36* target, eastl.Record01* source)
    {
 PointCloud.Data.Primitive.Triangle** temp = *(PointCloud.Data.Primitive.Triangle***)target;
 *(PointCloud.Data.Primitive.Triangle***)target = *(PointCloud.Data.Primitive.Triangle***)source;
 *(PointCloud.Data.Primitive.Triangle***)source = temp;
    }

    /// <summary>
    /// Returns the slot address unchanged without dereferencing it, so a null argument comes back
    /// as null.
    /// </summary>
    internal static unsafe PointCloud.Data.Primitive.Triangle*** IdentityTriangleRef(PointCloud.Data.Primitive.Triangle*** x)
    {
 return x;
    }

    /// <summary>
    /// Performs the same three-step exchange as SwapTriangleRefs on two triangle-pointer slots.
    /// </summary>
    internal static unsafe void SwapTriangleSlots(PointCloud.Data.Primitive.Triangle*** t1, PointCloud.Data.Primitive.Triangle*** t2)
    {
 PointCloud.Data.Primitive.Triangle** temp = *t1;
 *t1 = *t2;
 *t2 = temp;
    }

    /// <summary>
    /// Returns its argument unchanged with no rounding or clamping. The later IdentityDouble
    /// variants have the same body.
    /// </summary>
    internal static double IdentityDouble(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Pass-through: the output pointed to is neither read nor copied, and the caller gets back the
    /// same address.
    /// </summary>
    internal static unsafe PointCloud.Algo.Extraction.ExtractFeatureLinesFromMesh.Output* IdentityFeatureLinesOutput(PointCloud.Algo.Extraction.ExtractFeatureLinesFromMesh.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Reinterprets the container's address as a grid Output and destroys it. This requires that
    /// Output to sit at the very start of the container, and only that leading part is handed to
    /// DestroyGridOutput.
    /// </summary>
    internal static unsafe void ReleaseGridOutputs(PointCloud.Container.GridOutputContainer* container)
    {
 DestroyGridOutput((PointCloud.Algo.Extraction.ExtractGridFromMeshes.Output*)container);
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractGridFromMeshes.Output* IdentityGridOutput(PointCloud.Algo.Extraction.ExtractGridFromMeshes.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Treats the allocator as living at offset zero of the holder, so the returned pointer aliases
    /// the holder itself rather than a separate copy.
    /// </summary>
    internal static unsafe eastl.allocator* GetAllocatorA(eastl.Record02* holder)
    {
 return (eastl.allocator*)holder;
    }

    /// <summary>
    /// Same offset-zero reinterpretation as GetAllocatorA, applied to a Record37 holder.
    /// </summary>
    internal static unsafe eastl.allocator* GetAllocatorB(eastl.Record37* holder)
    {
 return (eastl.allocator*)holder;
    }

    /// <summary>
    /// Forwards all three pointers unchanged to CopyMeshRange and returns its result. Behaviour on
    /// an empty range, where first equals last, is therefore whatever CopyMeshRange does.
    /// </summary>
    internal static unsafe PointCloud.Data.Surface.Mesh* CopyMeshRange2(PointCloud.Data.Surface.Mesh* first, PointCloud.Data.Surface.Mesh* last, PointCloud.Data.Surface.Mesh* result)
    {
 return CopyMeshRange(first, last, result);
    }

    /// <summary>
    /// Copies the source allocator into the holder's leading bytes and returns the holder. Unlike
    /// the handle initializers, it stores no pointer after the copy.
    /// </summary>
    internal static unsafe eastl.Record02* InitAllocatorA(eastl.Record02* holder, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)holder, source); 
 return holder;
    }

    /// <summary>
    /// Record37 version of InitAllocatorA: allocator copy into the leading bytes, then the same
    /// holder returned.
    /// </summary>
    internal static unsafe eastl.Record37* InitAllocatorB(eastl.Record37* holder, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)holder, source); 
 return holder;
    }

    /// <summary>
    /// Has exactly the same body as CopyMeshRange2, so both give the same result for the same
    /// first, last and result.
    /// </summary>
    internal static unsafe PointCloud.Data.Surface.Mesh* CopyMeshRangeAlt(PointCloud.Data.Surface.Mesh* first, PointCloud.Data.Surface.Mesh* last, PointCloud.Data.Surface.Mesh* result)
    {
 return CopyMeshRange(first, last, result);
    }

    /// <summary>
    /// Returns the pointer itself; the int it points to is never read.
    /// </summary>
    internal static unsafe int* IdentityIntPointer(int* _Arg)
    {
 return _Arg;
    }

    internal static int IdentityInt(int iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Destroys the ground Output that the cast assumes is laid out at the container's start,
    /// following the same pattern as ReleaseGridOutputs.
    /// </summary>
    internal static unsafe void ReleaseGroundOutputs(PointCloud.Container.GroundOutputContainer* container)
    {
 DestroyGroundOutput((PointCloud.Algo.Surveying.ExtractGroundFromCloud.Output*)container);
    }

    internal static unsafe PointCloud.Algo.Surveying.ExtractGroundFromCloud.Output* IdentityGroundOutput(PointCloud.Algo.Surveying.ExtractGroundFromCloud.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractLineAutomatic.Output* IdentityLineAutomaticOutput(PointCloud.Algo.Extraction.ExtractLineAutomatic.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractLineFromCloud.Output* IdentityLineFromCloudOutput(PointCloud.Algo.Extraction.ExtractLineFromCloud.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Releases the container by destroying the line-section Output at its start through
    /// DestroyLineSectionOutput.
    /// </summary>
    internal static unsafe void ReleaseLineSectionOutputs(PointCloud.Container.LineSectionOutputContainer* container)
    {
 DestroyLineSectionOutput((PointCloud.Algo.Extraction.ExtractLineSection.Output*)container);
    }

    /// <summary>
    /// Unlike IdentityFLineRef, this reads memory: it returns the FLine pointer stored in the
    /// buffer's first field. The buffer must therefore point at readable memory.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FLine* GetFLineRef(eastl.ContourBuffer* buffer)
    {
 return *(valradex.Data.Feature.FLine**)buffer;
    }

    /// <summary>
    /// Returns the buffer address itself, not the FLine pointer inside it, so no memory is read.
    /// </summary>
    internal static unsafe eastl.ContourBuffer* IdentityFLineRef(eastl.ContourBuffer* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractLineSection.Output* IdentityLineSectionOutput(PointCloud.Algo.Extraction.ExtractLineSection.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Same offset-zero allocator view as GetAllocatorA, applied to an FLine list handle.
    /// </summary>
    internal static unsafe eastl.allocator* GetFLineListAllocator(eastl.FLineListHandle* handle)
    {
 return (eastl.allocator*)handle;
    }

    internal static unsafe eastl.allocator* GetFLineSetAllocator(eastl.Record31* handle)
    {
 return (eastl.allocator*)handle;
    }

    /// <summary>
    /// Uses the same allocator-then-pointer fill as InitTriangleHandle, but the leading field is a
    /// single FLine pointer rather than a pointer to a triangle pointer. The order matters for the
    /// same reason: the pointer store must follow the allocator copy.
    /// </summary>
    internal static unsafe eastl.FLineListHandle* InitFLineListHandle(eastl.FLineListHandle* handle, valradex.Data.Feature.FLine* line, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)handle, source); 
 *(valradex.Data.Feature.FLine**)handle = line; 
 return handle;
    }

    /// <summary>
    /// Exposes the FLine pointer slot that InitFLineListHandle writes, aliasing the handle.
    /// </summary>
    internal static unsafe valradex.Data.Feature.FLine** AsFLineListRef(eastl.FLineListHandle* handle)
    {
 return (valradex.Data.Feature.FLine**)handle;
    }

    /// <summary>
    /// Record31 version of InitFLineListHandle, with the same write order and the handle returned.
    /// </summary>
    internal static unsafe eastl.Record31* InitFLineSetHandle(eastl.Record31* handle, valradex.Data.Feature.FLine* line, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)handle, source); 
 *(valradex.Data.Feature.FLine**)handle = line; 
 return handle;
    }

    internal static unsafe valradex.Data.Feature.FLine** AsFLineSetRef(eastl.Record31* handle)
    {
 return (valradex.Data.Feature.FLine**)handle;
    }

    /// <summary>
    /// Exchanges two FLine pointers through a temporary. Passing the same slot for both arguments
    /// leaves it as it was.
    /// </summary>
    internal static unsafe void SwapFLineHandles(valradex.Data.Feature.FLine** left, valradex.Data.Feature.FLine** right)
    {
 valradex.Data.Feature.FLine* temp = *left;
 *left = *right;
 *right = temp;
    }

    /// <summary>
    /// Swaps only the leading FLine pointer of each list handle; anything stored after it stays in
    /// place.
    /// </summary>
    internal static unsafe void SwapFLineListHandles(eastl.FLineListHandle* left, eastl.FLineListHandle* right)
    {
 valradex.Data.Feature.FLine* temp = *(valradex.Data.Feature.FLine**)left;
 *(valradex.Data.Feature.FLine**)left = *(valradex.Data.Feature.FLine**)right;
 *(valradex.Data.Feature.FLine**)right = temp;
    }

    /// <summary>
    /// Swaps rather than moves: source receives the FLine pointer target held before.
    /// </summary>
    internal static unsafe void MoveFLineListHandle(eastl.FLineListHandle* target, eastl.FLineListHandle* source)
    {
 valradex.Data.Feature.FLine* temp = *(valradex.Data.Feature.FLine**)target;
 *(valradex.Data.Feature.FLine**)target = *(valradex.Data.Feature.FLine**)source;
 *(valradex.Data.Feature.FLine**)source = temp;
    }

    /// <summary>
    /// Performs the same swap as MoveFLineListHandle from a list handle into a Record31 handle.
    /// Both types must keep the FLine pointer at offset zero.
    /// </summary>
    internal static unsafe void MoveFLineSetHandle(eastl.Record31* target, eastl.FLineListHandle* source)
    {
 valradex.Data.Feature.FLine* temp = *(valradex.Data.Feature.FLine**)target;
 *(valradex.Data.Feature.FLine**)target = *(valradex.Data.Feature.FLine**)source;
 *(valradex.Data.Feature.FLine**)source = temp;
    }

    internal static unsafe valradex.Data.Feature.FLine** IdentityFLineSlot(valradex.Data.Feature.FLine** x)
    {
 return x;
    }

    internal static unsafe void SwapFLineSlots(valradex.Data.Feature.FLine** t1, valradex.Data.Feature.FLine** t2)
    {
 valradex.Data.Feature.FLine* temp = *t1;
 *t1 = *t2;
 *t2 = temp;
    }

    /// <summary>
    /// Both this Output and its container type are destroyed through DestroyRecordOne, so each
    /// relies on an EastlRecordOne laid out at its start.
    /// </summary>
    internal static unsafe void ReleaseFreeContourOutput(PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* output)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)output);
    }

    internal static unsafe void ReleaseFreeContourContainer(PointCloud.Container.FreeContourOutputContainer* container)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)container);
    }

    /// <summary>
    /// Assigns through AssignRecordOne and returns target, so assignments can chain. Both pointers
    /// are reinterpreted, so each must begin with an EastlRecordOne.
    /// </summary>
    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* AssignFreeContourOutput(PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* target, PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* source)
    {
 AssignRecordOne((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* IdentityFreeContourOutput(PointCloud.Algo.Extraction.ExtractMeshAllFreeContour.Output* _Arg)
    {
 return _Arg;
    }

    internal static uint IdentityUInt(uint iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Destroys the closest-contour output as a Multiline. The container release below reinterprets
    /// the same way, so both share that leading layout.
    /// </summary>
    internal static unsafe void ReleaseClosestContourOutput(PointCloud.Algo.Extraction.ExtractMeshClosestContour.Output* output)
    {
 DestroyMultiline((PointCloud.Data.Line.Multiline*)output);
    }

    internal static unsafe void ReleaseClosestContourContainer(PointCloud.Container.ClosestContourOutputContainer* container)
    {
 DestroyMultiline((PointCloud.Data.Line.Multiline*)container);
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshClosestContour.Output* IdentityClosestContourOutput(PointCloud.Algo.Extraction.ExtractMeshClosestContour.Output* _Arg)
    {
 return _Arg;
    }

    internal static double IdentityDoubleB(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Uses the same DestroyRecordOne path as the free-contour outputs. Changing the record layout
    /// of either Output type affects both pairs.
    /// </summary>
    internal static unsafe void ReleaseContourFromViewOutput(PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* output)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)output);
    }

    internal static unsafe void ReleaseContourFromViewContainer(PointCloud.Container.ContourFromViewOutputContainer* container)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)container);
    }

    /// <summary>
    /// Record-level assignment that returns target; apart from the types, it is identical to
    /// AssignFreeContourOutput.
    /// </summary>
    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* AssignContourFromViewOutput(PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* target, PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* source)
    {
 AssignRecordOne((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* IdentityContourFromViewOutput(PointCloud.Algo.Extraction.ExtractMeshContourFromView.Output* _Arg)
    {
 return _Arg;
    }

    internal static uint IdentityUIntB(uint iVal)
    {
 return iVal;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshHighestVertex.Output* IdentityHighestVertexOutput(PointCloud.Algo.Extraction.ExtractMeshHighestVertex.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Destroys the single-free-contour container by reinterpreting its start as the algorithm's
    /// Output.
    /// </summary>
    internal static unsafe void ReleaseSingleFreeContourContainer(PointCloud.Container.SingleFreeContourOutputContainer* container)
    {
 DestroySingleFreeContourOutput((PointCloud.Algo.Extraction.ExtractMeshSingleFreeContour.Output*)container);
    }

    /// <summary>
    /// Tears the list down through its VertexListBase view, so the list must begin with that base.
    /// </summary>
    internal static unsafe void ReleaseSingleFreeContourList(eastl.Record76* list)
    {
 DestroyVertexListBase((eastl.VertexListBase*)list);
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMeshSingleFreeContour.Output* IdentitySingleFreeContourOutput(PointCloud.Algo.Extraction.ExtractMeshSingleFreeContour.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Treats the allocator as living at offset zero of the mesh-vertex list handle, so the result
    /// aliases the handle.
    /// </summary>
    internal static unsafe eastl.allocator* GetMeshVertexAllocatorA(eastl.MeshVertexListHandle* handle)
    {
 return (eastl.allocator*)handle;
    }

    internal static unsafe eastl.allocator* GetMeshVertexAllocatorB(eastl.Record35* handle)
    {
 return (eastl.allocator*)handle;
    }

    /// <summary>
    /// The body is empty, so the vertex pointers from first to last are left untouched. Unlike
    /// DestroyMeshVertexSlots, it takes no allocator.
    /// </summary>
    internal static unsafe void DestroyMeshVertexRange(PointCloud.Data.Primitive.MeshVertex** first, PointCloud.Data.Primitive.MeshVertex** last)
    {
    }

    /// <summary>
    /// Copies the allocator first and then stores the vertex pointer over the handle's leading
    /// slot. Reversing the two writes could overwrite the pointer with allocator bytes.
    /// </summary>
    internal static unsafe eastl.MeshVertexListHandle* InitMeshVertexListHandle(eastl.MeshVertexListHandle* handle, PointCloud.Data.Primitive.MeshVertex** pointer, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)handle, source); 
 *(PointCloud.Data.Primitive.MeshVertex***)handle = pointer; 
 return handle;
    }

    /// <summary>
    /// Gives in-place access to the vertex pointer that InitMeshVertexListHandle stores.
    /// </summary>
    internal static unsafe PointCloud.Data.Primitive.MeshVertex*** AsMeshVertexRef(eastl.MeshVertexListHandle* handle)
    {
 return (PointCloud.Data.Primitive.MeshVertex***)handle;
    }

    /// <summary>
    /// Record35 version of InitMeshVertexListHandle, with the same order of writes.
    /// </summary>
    internal static unsafe eastl.Record35* InitMeshVertexSetHandle(eastl.Record35* handle, PointCloud.Data.Primitive.MeshVertex** pointer, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)handle, source); 
 *(PointCloud.Data.Primitive.MeshVertex***)handle = pointer; 
 return handle;
    }

    internal static unsafe PointCloud.Data.Primitive.MeshVertex*** AsMeshVertexSetRef(eastl.Record35* handle)
    {
 return (PointCloud.Data.Primitive.MeshVertex***)handle;
    }

    /// <summary>
    /// Exchanges two vertex-pointer slots; with A and B in, B and A come out.
    /// </summary>
    internal static unsafe void SwapMeshVertexHandles(PointCloud.Data.Primitive.MeshVertex*** left, PointCloud.Data.Primitive.MeshVertex*** right)
    {
 PointCloud.Data.Primitive.MeshVertex** temp = *left;
 *left = *right;
 *right = temp;
    }

    /// <summary>
    /// Swaps only the leading vertex pointer of each handle, leaving any later bytes where they
    /// are.
    /// </summary>
    internal static unsafe void SwapMeshVertexListHandles(eastl.MeshVertexListHandle* left, eastl.MeshVertexListHandle* right)
    {
 PointCloud.Data.Primitive.MeshVertex** temp = *(PointCloud.Data.Primitive.MeshVertex***)left;
 *(PointCloud.Data.Primitive.MeshVertex***)left = *(PointCloud.Data.Primitive.MeshVertex***)right;
 *(PointCloud.Data.Primitive.MeshVertex***)right = temp;
    }

    /// <summary>
    /// The body is empty, so neither the slots nor the allocator argument are touched.
    /// </summary>
    internal static unsafe void DestroyMeshVertexSlots(PointCloud.Data.Primitive.MeshVertex** first, PointCloud.Data.Primitive.MeshVertex** last, eastl.Allocator allocator)
    {
    }

    /// <summary>
    /// A swap, despite the name: source ends holding the vertex pointer target had before, not an
    /// emptied value.
    /// </summary>
    internal static unsafe void MoveMeshVertexListHandle(eastl.MeshVertexListHandle* target, eastl.MeshVertexListHandle* source)
    {
 PointCloud.Data.Primitive.MeshVertex** temp = *(PointCloud.Data.Primitive.MeshVertex***)target;
 *(PointCloud.Data.Primitive.MeshVertex***)target = *(PointCloud.Data.Primitive.MeshVertex***)source;
 *(PointCloud.Data.Primitive.MeshVertex***)source = temp;
    }

    /// <summary>
    /// Swaps across handle types, so the exchange relies on Record35 and the list handle both
    /// starting with a vertex pointer.
    /// </summary>
    internal static unsafe void MoveMeshVertexSetHandle(eastl.Record35* target, eastl.MeshVertexListHandle* source)
    {
 PointCloud.Data.Primitive.MeshVertex** temp = *(PointCloud.Data.Primitive.MeshVertex***)target;
 *(PointCloud.Data.Primitive.MeshVertex***)target = *(PointCloud.Data.Primitive.MeshVertex***)source;
 *(PointCloud.Data.Primitive.MeshVertex***)source = temp;
    }

    internal static unsafe PointCloud.Data.Primitive.MeshVertex*** IdentityMeshVertexRef(PointCloud.Data.Primitive.MeshVertex*** x)
    {
 return x;
    }

    internal static unsafe void SwapMeshVertexSlots(PointCloud.Data.Primitive.MeshVertex*** t1, PointCloud.Data.Primitive.MeshVertex*** t2)
    {
 PointCloud.Data.Primitive.MeshVertex** temp = *t1;
 *t1 = *t2;
 *t2 = temp;
    }

    internal static uint IdentityUIntC(uint iVal)
    {
 return iVal;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMultilineClosestVertex.Output* IdentityMultilineClosestVertex(PointCloud.Algo.Extraction.ExtractMultilineClosestVertex.Output* _Arg)
    {
 return _Arg;
    }

    internal static double IdentityDoubleC(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// The Output and container releases for multiline contours both go through DestroyRecordOne,
    /// like the free-contour pair.
    /// </summary>
    internal static unsafe void ReleaseMultilineContourOutput(PointCloud.Algo.Extraction.ExtractMultilineContour.Output* output)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)output);
    }

    internal static unsafe void ReleaseMultilineContourContainer(PointCloud.Container.MultilineContourOutputContainer* container)
    {
 DestroyRecordOne((eastl.EastlRecordOne*)container);
    }

    /// <summary>
    /// Assigns the record part and returns target for chaining.
    /// </summary>
    internal static unsafe PointCloud.Algo.Extraction.ExtractMultilineContour.Output* AssignMultilineContourOutput(PointCloud.Algo.Extraction.ExtractMultilineContour.Output* target, PointCloud.Algo.Extraction.ExtractMultilineContour.Output* source)
    {
 AssignRecordOne((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMultilineContour.Output* IdentityMultilineContourOutput(PointCloud.Algo.Extraction.ExtractMultilineContour.Output* _Arg)
    {
 return _Arg;
    }

    internal static uint IdentityUIntD(uint iVal)
    {
 return iVal;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractMultilineHighestVertex.Output* IdentityMultilineHighestVertexOutput(PointCloud.Algo.Extraction.ExtractMultilineHighestVertex.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractPlaneFromCloud.Output* IdentityPlaneFromCloudOutput(PointCloud.Algo.Extraction.ExtractPlaneFromCloud.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Returns the Radian pointer itself; no unit conversion happens here.
    /// </summary>
    internal static unsafe PointCloud.Unit.Radian* IdentityRadian(PointCloud.Unit.Radian* x)
    {
 return x;
    }

    internal static unsafe PointCloud.Unit.Radian* IdentityRadianB(PointCloud.Unit.Radian* x)
    {
 return x;
    }

    internal static double IdentityDoubleD(double iVal)
    {
 return iVal;
    }

    internal static uint IdentityUIntE(uint iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Destroys the plane-from-mesh Output found at the start of the container.
    /// </summary>
    internal static unsafe void ReleasePlaneFromMeshContainer(PointCloud.Container.PlaneFromMeshContainer* container)
    {
 DestroyPlaneFromMeshOutput((PointCloud.Algo.Extraction.ExtractPlaneFromMesh.Output*)container);
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractPlaneFromMesh.Output* IdentityPlaneFromMeshOutput(PointCloud.Algo.Extraction.ExtractPlaneFromMesh.Output* _Arg)
    {
 return _Arg;
    }

    internal static double IdentityDoubleE(double iVal)
    {
 return iVal;
    }

    internal static unsafe valradex.Data.Feature.FSphere* IdentitySphereFeature(valradex.Data.Feature.FSphere* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractSphereFromMesh.Output* IdentitySphereFromMeshOutput(PointCloud.Algo.Extraction.ExtractSphereFromMesh.Output* _Arg)
    {
 return _Arg;
    }

    internal static double IdentityDoubleF(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Destroys the output as a whole PointCloud, so the Output and its container must both start
    /// with a PointCloud.
    /// </summary>
    internal static unsafe void ReleaseStripesEndPointsOutput(PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* output)
    {
 DestroyPointCloud((PointCloud.Data.Cloud.PointCloud*)output);
    }

    internal static unsafe void ReleaseStripesEndPointsContainer(PointCloud.Container.StripesEndPointsContainer* container)
    {
 DestroyPointCloud((PointCloud.Data.Cloud.PointCloud*)container);
    }

    /// <summary>
    /// Copies through AssignPointCloud and returns target, so assignments can chain.
    /// </summary>
    internal static unsafe PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* AssignStripesEndPointsOutput(PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* target, PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* source)
    {
 AssignPointCloud((PointCloud.Data.Cloud.PointCloud*)target, (PointCloud.Data.Cloud.PointCloud*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* IdentityStripesEndPointsOutput(PointCloud.Algo.Extraction.ExtractStripesEndPoints.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Surveying.ExtractTargetCenter.Output* IdentityTargetCenterOutput(PointCloud.Algo.Surveying.ExtractTargetCenter.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe PointCloud.Algo.Extraction.ExtractThresholdLines.Output* IdentityThresholdLinesOutput(PointCloud.Algo.Extraction.ExtractThresholdLines.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Both the fill-hole Output and its container are destroyed as a Mesh.
    /// </summary>
    internal static unsafe void ReleaseFillHoleOutput(PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* output)
    {
 DestroyMesh((PointCloud.Data.Surface.Mesh*)output);
    }

    internal static unsafe void ReleaseFillHoleContainer(PointCloud.Container.FillHoleContainer* container)
    {
 DestroyMesh((PointCloud.Data.Surface.Mesh*)container);
    }

    /// <summary>
    /// Assigns mesh to mesh through AssignMesh and returns target.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* AssignFillHoleOutput(PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* target, PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* source)
    {
 AssignMesh((PointCloud.Data.Surface.Mesh*)target, (PointCloud.Data.Surface.Mesh*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* IdentityFillHoleOutput(PointCloud.Algo.Reconstruction.FillHoleVolumic.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Treats the allocator as sitting at offset zero of the mesh-hole holder, as GetAllocatorA
    /// does for its holder.
    /// </summary>
    internal static unsafe eastl.allocator* GetMeshHoleAllocatorA(eastl.MeshHoleHolderA* holder)
    {
 return (eastl.allocator*)holder;
    }

    internal static unsafe eastl.allocator* GetMeshHoleAllocatorB(eastl.Record21* holder)
    {
 return (eastl.allocator*)holder;
    }

    /// <summary>
    /// Forwards the range unchanged to CopyMeshHoleRange and returns whatever it returns.
    /// CopyMeshHoleRangeAlt has the same body.
    /// </summary>
    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* CopyMeshHoleRange2(PointCloud.Algo.Reconstruction.MeshHole* first, PointCloud.Algo.Reconstruction.MeshHole* last, PointCloud.Algo.Reconstruction.MeshHole* result)
    {
 return CopyMeshHoleRange(first, last, result);
    }

    /// <summary>
    /// Copies the allocator into the holder and returns it; no element pointer is written.
    /// </summary>
    internal static unsafe eastl.MeshHoleHolderA* InitMeshHoleAllocatorA(eastl.MeshHoleHolderA* holder, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)holder, source); 
 return holder;
    }

    internal static unsafe eastl.Record21* InitMeshHoleAllocatorB(eastl.Record21* holder, eastl.allocator* source)
    {
 CopyAllocator((eastl.allocator*)holder, source); 
 return holder;
    }

    internal static unsafe PointCloud.Algo.Reconstruction.MeshHole* CopyMeshHoleRangeAlt(PointCloud.Algo.Reconstruction.MeshHole* first, PointCloud.Algo.Reconstruction.MeshHole* last, PointCloud.Algo.Reconstruction.MeshHole* result)
    {
 return CopyMeshHoleRange(first, last, result);
    }

    /// <summary>
    /// Destroys the output through its Multiline view; the container release does the same.
    /// </summary>
    internal static unsafe void ReleaseFilterSharpSidesOutput(PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* output)
    {
 DestroyMultiline((PointCloud.Data.Line.Multiline*)output);
    }

    internal static unsafe void ReleaseFilterSharpSidesContainer(PointCloud.Container.FilterSharpSidesContainer* container)
    {
 DestroyMultiline((PointCloud.Data.Line.Multiline*)container);
    }

    /// <summary>
    /// Multiline assignment that returns target.
    /// </summary>
    internal static unsafe PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* AssignFilterSharpSidesOutput(PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* target, PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* source)
    {
 AssignMultiline((PointCloud.Data.Line.Multiline*)target, (PointCloud.Data.Line.Multiline*)source); 
 return target;
    }

    internal static unsafe PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* IdentityFilterSharpSidesOutput(PointCloud.AutomotiveFeature.Algo.DesignLine.FilterSharpSides.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Destroys the rectangle output as an FSquareSlot. The container and assignment helpers cast
    /// to the same type, so all three rely on that leading layout.
    /// </summary>
    internal static unsafe void ReleaseFitRectangleOutput(PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* output)
    {
 DestroySquareSlot((valradex.Data.Feature.FSquareSlot*)output);
    }

    internal static unsafe void ReleaseFitRectangleContainer(PointCloud.Container.FitRectangleContainer* container)
    {
 DestroySquareSlot((valradex.Data.Feature.FSquareSlot*)container);
    }

    /// <summary>
    /// FSquareSlot assignment that returns target for chaining.
    /// </summary>
    internal static unsafe PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* AssignFitRectangleOutput(PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* target, PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* source)
    {
 AssignSquareSlot((valradex.Data.Feature.FSquareSlot*)target, (valradex.Data.Feature.FSquareSlot*)source); 
 return target;
    }

    internal static unsafe PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* IdentityFitRectangleOutput(PointCloud.Algo.Approximation.FitRectangleOnMultiline.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe valradex.Data.Feature.FRegularPolygon* IdentityRegularPolygon(valradex.Data.Feature.FRegularPolygon* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Routes one input reference into out. The mesh test runs first, so a reference that is both a
    /// mesh and a point cloud is added only as a mesh. A null Reference fails both type tests and
    /// adds nothing.
    /// </summary>
    internal static unsafe void DispatchGAmInput(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotA.Input iData, eastl.NodeBlock40* @out)
    {
 // The as operator gives null instead of throwing for any other type, which lets the else branch
 // fall through to the point-cloud test.
 PointCloud.Data.Surface.IMMesh mesh = iData.Reference as PointCloud.Data.Surface.IMMesh;
 if (mesh != null)
 {
        // Unwraps the native object with @get() and casts it to a Mesh pointer. Out receives that
        // pointer; no copy is made here.
        AddMeshInput(@out, (PointCloud.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).@get());
 }
 else
 {
        // Reached for every non-mesh reference, including a null one.
        DispatchGAmPointCloud(iData, @out);
 }
    }

    internal static unsafe PointCloud.AutomotiveFeature.GarrolorSlot.GAm.Output* IdentityGAmOutput(PointCloud.AutomotiveFeature.GarrolorSlot.GAm.Output* _Arg)
    {
 return _Arg;
    }

    /// <summary>
    /// Point-cloud half of the dispatch for GarrolorSlotA inputs. It is called only after the mesh
    /// test has failed. A reference that is not a point cloud is dropped silently, with no error
    /// raised.
    /// </summary>
    internal static unsafe void DispatchGAmPointCloud(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotA.Input iData, eastl.NodeBlock40* @out)
    {
 // Uses the same non-throwing type test as the mesh path.
 PointCloud.Data.Cloud.IMPointCloud cloud = iData.Reference as PointCloud.Data.Cloud.IMPointCloud;
 if (cloud != null)
 {
        // Like the mesh path, this appends the native PointCloud pointer taken from the wrapper
        // rather than a copy.
        AddPointCloudInput(@out, (PointCloud.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).@get());
 }
    }

    internal static double IdentityDoubleG(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Same mesh-first routing as DispatchGAmInput, for GarrolorSlotB inputs. Keep the four Dispatch
    /// pairs in step when one of them changes.
    /// </summary>
    internal static unsafe void DispatchGAnmInput(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotB.Input iData, eastl.NodeBlock40* @out)
    {
 // A reference that is a mesh never reaches the point-cloud branch.
 PointCloud.Data.Surface.IMMesh mesh = iData.Reference as PointCloud.Data.Surface.IMMesh;
 if (mesh != null)
 {
        // Same unwrap and cast as the mesh case in DispatchGAmInput.
        AddMeshInput(@out, (PointCloud.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).@get());
 }
 else
 {
        DispatchGAnmPointCloud(iData, @out);
 }
    }

    internal static unsafe PointCloud.AutomotiveFeature.GarrolorSlot.GAnm.Output* IdentityGAnmOutput(PointCloud.AutomotiveFeature.GarrolorSlot.GAnm.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe void DispatchGAnmPointCloud(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotB.Input iData, eastl.NodeBlock40* @out)
    {
 // Any other reference type fails this test and nothing is appended to out.
 PointCloud.Data.Cloud.IMPointCloud cloud = iData.Reference as PointCloud.Data.Cloud.IMPointCloud;
 if (cloud != null)
 {
        AddPointCloudInput(@out, (PointCloud.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).@get());
 }
    }

    internal static double IdentityDoubleH(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Same mesh-first routing as DispatchGAmInput, for GarrolorSlotC inputs.
    /// </summary>
    internal static unsafe void DispatchGBmInput(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotC.Input iData, eastl.NodeBlock40* @out)
    {
 // The mesh check precedes the point-cloud check here too, so the order of the two tests decides
 // which add call wins.
 PointCloud.Data.Surface.IMMesh mesh = iData.Reference as PointCloud.Data.Surface.IMMesh;
 if (mesh != null)
 {
        AddMeshInput(@out, (PointCloud.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).@get());
 }
 else
 {
        DispatchGBmPointCloud(iData, @out);
 }
    }

    internal static unsafe PointCloud.AutomotiveFeature.GarrolorSlot.GBm.Output* IdentityGBmOutput(PointCloud.AutomotiveFeature.GarrolorSlot.GBm.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe void DispatchGBmPointCloud(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotC.Input iData, eastl.NodeBlock40* @out)
    {
 // A null result here ends the dispatch with out unchanged.
 PointCloud.Data.Cloud.IMPointCloud cloud = iData.Reference as PointCloud.Data.Cloud.IMPointCloud;
 if (cloud != null)
 {
        AddPointCloudInput(@out, (PointCloud.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).@get());
 }
    }

    internal static double IdentityDoubleI(double iVal)
    {
 return iVal;
    }

    /// <summary>
    /// Same mesh-first routing as DispatchGAmInput, for GarrolorSlotD inputs.
    /// </summary>
    internal static unsafe void DispatchGBnmInput(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotD.Input iData, eastl.NodeBlock40* @out)
    {
 // Uses the same mesh-first order as the other three Dispatch methods.
 PointCloud.Data.Surface.IMMesh mesh = iData.Reference as PointCloud.Data.Surface.IMMesh;
 if (mesh != null)
 {
        AddMeshInput(@out, (PointCloud.Data.Surface.Mesh*)((PointCloud.IWrapper)mesh).@get());
 }
 else
 {
        DispatchGBnmPointCloud(iData, @out);
 }
    }

    internal static unsafe PointCloud.AutomotiveFeature.GarrolorSlot.GBnm.Output* IdentityGBnmOutput(PointCloud.AutomotiveFeature.GarrolorSlot.GBnm.Output* _Arg)
    {
 return _Arg;
    }

    internal static unsafe void DispatchGBnmPointCloud(belleLix.AutomotiveFeature.GarrolorSlot.GarrolorSlotD.Input iData, eastl.NodeBlock40* @out)
    {
 // As in the other point-cloud halves, a reference of any other type adds nothing.
 PointCloud.Data.Cloud.IMPointCloud cloud = iData.Reference as PointCloud.Data.Cloud.IMPointCloud;
 if (cloud != null)
 {
        AddPointCloudInput(@out, (PointCloud.Data.Cloud.PointCloud*)((PointCloud.IWrapper)cloud).@get());
 }
    }

    internal static double IdentityDoubleJ(double iVal)
    {
 return iVal;
    }
}
