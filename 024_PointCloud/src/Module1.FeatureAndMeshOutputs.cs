using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
	{
		/// <summary>
		/// Returns the pointer it receives without dereferencing it, so a null or dangling pointer
		/// comes back exactly as it went in.
		/// </summary>
		internal static valradex.Algo.Intersection.IntersectionMultilinePlane.Output* ReturnIntersectionPlaneOutput(valradex.Algo.Intersection.IntersectionMultilinePlane.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Placement delete matched with the hz-tagged PlacementNew below; its body is empty, so
		/// the storage at place remains with whoever supplied it.
		/// </summary>
		internal static void delete(void* pointer, void* place, hz.__clr_placement_new_t tag)
		{
		}

		/// <summary>
		/// Placement construction hook: size is ignored and _Where is returned as the object's
		/// address. The caller's buffer must therefore already be at least size bytes and suitably
		/// aligned, and a null _Where comes back as null.
		/// </summary>
		internal static void* PlacementNew(ulong size, void* _Where, hz.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Identity accessor for a cone feature pointer; no copy is made and nothing is checked.
		/// </summary>
		internal static valradex.Data.Feature.FCone* ReturnFeatureConePointer(valradex.Data.Feature.FCone* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Routes the cone LA input by the runtime type of its Reference. The mesh test comes
		/// first, so an object that implements both IMMesh and IMPointCloud goes to mpv and never
		/// reaches the point-cloud path.
		/// </summary>
		internal static void DispatchConeLaToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Cone.LA.Input iData, eastl.NodeBlock40* @out)
		{
			// as yields null rather than throwing when Reference is null or some other type, and
			// that null is what selects the else branch.
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				// The IMMesh reference is explicitly cast to PointCloud.IWrapper, which throws
				// InvalidCastException if the object does not implement that interface too; the
				// value from get() is then reinterpreted through void* as a native Mesh pointer
				// for mpv.
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				// Second chance for the same input: the cloud variant repeats the type test
				// against IMPointCloud.
				CloudConeLaToOutput(iData, @out);
			}
		}

		/// <summary>
		/// Returns the cone LA output pointer unchanged.
		/// </summary>
		internal static Geometry.AutomotiveFeature.Fastener.Cone.ConeFastenerA.Output* ReturnConeLaOutputPointer(Geometry.AutomotiveFeature.Fastener.Cone.ConeFastenerA.Output* _Arg)
		{
			return _Arg;
		}

		internal static void CloudConeLaToOutput(belleLix.AutomotiveFeature.Fastener.Cone.LA.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				// Same unwrapping as the mesh branch, except that the pointer is typed as a native
				// PointCloud and given to mqi.
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		/// <summary>
		/// Empty placement delete for the gs tag, matched with the gs-tagged PlacementNew.
		/// </summary>
		internal static void delete(void* pointer, void* place, gs.__clr_placement_new_t tag)
		{
		}

		/// <summary>
		/// Returns _Where as the construction address and ignores size, like every other
		/// PlacementNew overload here.
		/// </summary>
		internal static void* PlacementNew(ulong size, void* _Where, gs.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns iVal unchanged, including NaN and infinities; nothing is rounded or clamped.
		/// </summary>
		internal static double PassThroughDoubleGn(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Cylinder LB version of the same routing: mpv for a mesh Reference, otherwise
		/// CloudCylinderLbToOutput.
		/// </summary>
		internal static void DispatchCylinderLbToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Cylinder.LB.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudCylinderLbToOutput(iData, @out);
			}
		}

		/// <summary>
		/// Returns the cylinder LB output pointer as given.
		/// </summary>
		internal static Geometry.AutomotiveFeature.Fastener.Cylinder.CylinderFastenerB.Output* ReturnCylinderLbOutputPointer(Geometry.AutomotiveFeature.Fastener.Cylinder.CylinderFastenerB.Output* _Arg)
		{
			return _Arg;
		}

		internal static void CloudCylinderLbToOutput(belleLix.AutomotiveFeature.Fastener.Cylinder.LB.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		/// <summary>
		/// Empty placement delete for the am tag.
		/// </summary>
		internal static void delete(void* pointer, void* place, am.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, am.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Identity on doubles; the value is returned bit for bit.
		/// </summary>
		internal static double PassThroughDoubleHb(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Sphere LC input: the mesh check comes first, then the point-cloud fallback in
		/// CloudSphereLcToOutput.
		/// </summary>
		internal static void DispatchSphereLcToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Sphere.LC.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudSphereLcToOutput(iData, @out);
			}
		}

		internal static Geometry.AutomotiveFeature.Fastener.Sphere.SphereFastenerC.Output* ReturnSphereLcOutputPointer(Geometry.AutomotiveFeature.Fastener.Sphere.SphereFastenerC.Output* _Arg)
		{
			return _Arg;
		}

		internal static void CloudSphereLcToOutput(belleLix.AutomotiveFeature.Fastener.Sphere.LC.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, jx.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, jx.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoublePh(double iVal)
		{
			return iVal;
		}

		internal static void DispatchThreadLdToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Thread.LD.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudThreadLdToOutput(iData, @out);
			}
		}

		/// <summary>
		/// Returns the thread LD output pointer unchanged.
		/// </summary>
		internal static valradex.AutomotiveFeature.Fastener.Thread.LD.Output* ReturnThreadLdOutputPointer(valradex.AutomotiveFeature.Fastener.Thread.LD.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Point-cloud branch for thread LD; it makes no call when the cast fails.
		/// </summary>
		internal static void CloudThreadLdToOutput(belleLix.AutomotiveFeature.Fastener.Thread.LD.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, jb.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, jb.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns iVal unchanged.
		/// </summary>
		internal static double PassThroughDoubleId(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Thread LE routing: mpv when Reference is an IMMesh, otherwise CloudThreadLeToOutput.
		/// </summary>
		internal static void DispatchThreadLeToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Thread.LE.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudThreadLeToOutput(iData, @out);
			}
		}

		internal static valradex.AutomotiveFeature.Fastener.Thread.LE.Output* ReturnThreadLeOutputPointer(valradex.AutomotiveFeature.Fastener.Thread.LE.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Point-cloud fallback for thread LE; mqi is reached only when Reference implements
		/// IMPointCloud.
		/// </summary>
		internal static void CloudThreadLeToOutput(belleLix.AutomotiveFeature.Fastener.Thread.LE.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, ag.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, ag.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleIr(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Thread LEH routing, identical in shape to LD and LE but typed on the LEH input.
		/// </summary>
		internal static void DispatchThreadLehToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Thread.LEH.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudThreadLehToOutput(iData, @out);
			}
		}

		internal static valradex.AutomotiveFeature.Fastener.Thread.LEH.Output* ReturnThreadLehOutputPointer(valradex.AutomotiveFeature.Fastener.Thread.LEH.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Point-cloud fallback for thread LEH.
		/// </summary>
		internal static void CloudThreadLehToOutput(belleLix.AutomotiveFeature.Fastener.Thread.LEH.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, ao.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, ao.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleJf(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Cone LF routing; like cone LA, it puts the mesh check before the point-cloud fallback.
		/// </summary>
		internal static void DispatchConeLfToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Cone.LF.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudConeLfToOutput(iData, @out);
			}
		}

		internal static Geometry.AutomotiveFeature.Fastener.Cone.ConeFastenerF.Output* ReturnConeLfOutputPointer(Geometry.AutomotiveFeature.Fastener.Cone.ConeFastenerF.Output* _Arg)
		{
			return _Arg;
		}

		internal static void CloudConeLfToOutput(belleLix.AutomotiveFeature.Fastener.Cone.LF.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, fw.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, fw.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleJt(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Cylinder LG routing to mpv or to the cloud fallback.
		/// </summary>
		internal static void DispatchCylinderLgToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.Cylinder.LG.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudCylinderLgToOutput(iData, @out);
			}
		}

		internal static Geometry.AutomotiveFeature.Fastener.Cylinder.CylinderFastenerG.Output* ReturnCylinderLgOutputPointer(Geometry.AutomotiveFeature.Fastener.Cylinder.CylinderFastenerG.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Point-cloud fallback for cylinder LG.
		/// </summary>
		internal static void CloudCylinderLgToOutput(belleLix.AutomotiveFeature.Fastener.Cylinder.LG.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, cw.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, cw.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleKh(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// T-bolt LH routing to mpv or to the cloud fallback.
		/// </summary>
		internal static void DispatchTBoltLhToMeshOrCloud(belleLix.AutomotiveFeature.Fastener.TBolt.LH.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudTBoltLhToOutput(iData, @out);
			}
		}

		internal static Geometry.AutomotiveFeature.Fastener.TBolt.TBoltFastenerH.Output* ReturnTBoltLhOutputPointer(Geometry.AutomotiveFeature.Fastener.TBolt.TBoltFastenerH.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Point-cloud fallback for T-bolt LH.
		/// </summary>
		internal static void CloudTBoltLhToOutput(belleLix.AutomotiveFeature.Fastener.TBolt.LH.Input iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, ik.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, ik.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleKv(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Reinterprets the container slot's address as an ExtractFromMeshOrPointCloudOutput and
		/// passes it to ple. No copy is made, so ple works on the container's own bytes, which must
		/// hold that output type.
		/// </summary>
		internal static void CastToExtractFromMeshOrPointCloudOutput(valradex.Container.bbo* container)
		{
			ple(
				(valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMeshOrPointCloudOutput*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Returns the multiline extraction output pointer unchanged.
		/// </summary>
		internal static valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMultilinesOutput* ReturnExtractFromMultilinesOutputPointer(
			valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMultilinesOutput* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Flush-or-gap extraction input: the same mesh-first dispatch as the fastener features.
		/// </summary>
		internal static void DispatchExtractFromMeshOrPointCloud(
			belleLix.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMeshOrPointCloudInput iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Surface.IMMesh;
			if (valueImpl != null)
			{
				mpv(@out, (valradex.Data.Surface.Mesh*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
			else
			{
				CloudExtractFromMeshOrPointCloud(iData, @out);
			}
		}

		internal static valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMeshOrPointCloudOutput* ReturnExtractFromMeshOrPointCloudOutputPointer(
			valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMeshOrPointCloudOutput* _Arg)
		{
			return _Arg;
		}

		internal static void CloudExtractFromMeshOrPointCloud(
			belleLix.AutomotiveFeature.FlushAndGap.FlushOrGap.ExtractFromMeshOrPointCloudInput iData, eastl.NodeBlock40* @out)
		{
			var valueImpl = iData.Reference as valradex.Data.Cloud.IMPointCloud;
			if (valueImpl != null)
			{
				mqi(@out, (valradex.Data.Cloud.PointCloud*)(void*)((PointCloud.IWrapper)valueImpl).@get());
			}
		}

		internal static void delete(void* pointer, void* place, bu.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, bu.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoubleLj(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Returns the flush-or-gap configuration pointer as given.
		/// </summary>
		internal static valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.Configuration* ReturnFlushOrGapConfigurationPointer(
			valradex.AutomotiveFeature.FlushAndGap.FlushOrGap.Configuration* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Returns the afg type pointer unchanged.
		/// </summary>
		internal static eastl.afg.type* ReturnFlushOrGapTypePointer(eastl.afg.type* value)
		{
			return value;
		}

		/// <summary>
		/// Returns the wk pointer unchanged.
		/// </summary>
		internal static eastl.wk* ReturnWkPointer(eastl.wk* _Arg)
		{
			return _Arg;
		}

		internal static void delete(void* pointer, void* place, im.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, im.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoublePmc(double iVal)
		{
			return iVal;
		}

		internal static void delete(void* pointer, void* place, fk.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, fk.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoublePmo(double iVal)
		{
			return iVal;
		}

		internal static void delete(void* pointer, void* place, eg.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, eg.__clr_placement_new_t tag)
		{
			return _Where;
		}

		internal static double PassThroughDoublePnb(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Views the bbp slot in place as a Multiline and passes it to qqf, the same routine used
		/// by DestroyMedianLineOutput and CastToMultilineDestroyBbs, so all three need a Multiline
		/// at offset zero.
		/// </summary>
		internal static void CastToMultilineDestroy(valradex.Container.bbp* container)
		{
			qqf((valradex.Data.Line.Multiline*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// The bbq slot is viewed as an EastlRecordOne for lgc, the routine that the cylindric,
		/// pipe, plane and radial section helpers also use.
		/// </summary>
		internal static void CastToApzDestroy(valradex.Container.bbq* container)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)container));
		}

		internal static void* PlacementNew(ulong size, void* _Where, fm.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Views the bbr slot as a Mesh and passes it to qqh, which is shared with the contour,
		/// multiline, inspection and offset mesh outputs.
		/// </summary>
		internal static void CastToMeshDestroy(valradex.Container.bbr* container)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// The median-line output is treated as a Multiline in place, so it goes through qqf like
		/// the bbp and bbs slots.
		/// </summary>
		internal static void DestroyMedianLineOutput(valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* output)
		{
			qqf((valradex.Data.Line.Multiline*)(void*)((IntPtr)output));
		}

		internal static void CastToMultilineDestroyBbs(valradex.Container.bbs* container)
		{
			qqf((valradex.Data.Line.Multiline*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Both outputs are viewed as Multilines and passed to vif, target first and source second;
		/// swapping the arguments reverses the direction. target is returned so the call can be
		/// chained like an assignment.
		/// </summary>
		internal static valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* AssignMedianLineOutput(
			valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* target,
			valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* source)
		{
			vif((valradex.Data.Line.Multiline*)(void*)((IntPtr)target), (valradex.Data.Line.Multiline*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* ReturnMedianLineOutputPointer(
			valradex.Algo.Approximation.MedianLineBetweenMultilines.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, aq.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The merge-meshes output is viewed as an EastlTextureMesh for loo; the bbt slot and the
		/// mesh-explode output use the same routine.
		/// </summary>
		internal static void DestroyMergeMeshesOutput(valradex.Algo.Fusion.MergeMeshes.Output* output)
		{
			loo((eastl.EastlTextureMesh*)(void*)((IntPtr)output));
		}

		internal static void CastToAqlDestroy(valradex.Container.bbt* container)
		{
			loo((eastl.EastlTextureMesh*)(void*)((IntPtr)container));
		}

		internal static valradex.Algo.Fusion.MergeMeshes.Output* ReturnMergeMeshesOutputPointer(valradex.Algo.Fusion.MergeMeshes.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Returns iVal unchanged; negative values and zero pass through as they are.
		/// </summary>
		internal static int PassThroughInt(int iVal)
		{
			return iVal;
		}

		internal static void* PlacementNew(ulong size, void* _Where, dw.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns iVal unchanged.
		/// </summary>
		internal static uint PassThroughUInt(uint iVal)
		{
			return iVal;
		}

		internal static valradex.Algo.Fusion.MergeMultilines.Output* ReturnMergeMultilinesOutputPointer(valradex.Algo.Fusion.MergeMultilines.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, q.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns the 3D reconstruction output pointer unchanged.
		/// </summary>
		internal static valradex.Algo.Reconstruction.Mesh3D.Output* ReturnMesh3DOutputPointer(valradex.Algo.Reconstruction.Mesh3D.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, dn.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns the mesh cubature output pointer unchanged.
		/// </summary>
		internal static valradex.Algo.Analysis.MeshCubature.Output* ReturnMeshCubatureOutputPointer(valradex.Algo.Analysis.MeshCubature.Output* _Arg)
		{
			return _Arg;
		}

		internal static double PassThroughDoublePpc(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// The curvature output is viewed as CurvatureData in place and passed to ppl, as the bby
		/// slot is.
		/// </summary>
		internal static void DestroyMeshCurvatureOutput(valradex.Algo.Analysis.MeshCurvature.Output* output)
		{
			ppl((eastl.CurvatureData*)(void*)((IntPtr)output));
		}

		internal static void CastToCurvatureDestroy(valradex.Container.bby* container)
		{
			ppl((eastl.CurvatureData*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Dereferences the iterator once: the first pointer-sized word stored at the iterator's
		/// address is returned, typed as a VertexCurvature pointer. For example, if that word holds
		/// address A, the result is A; the iterator itself must point at readable memory.
		/// </summary>
		internal static valradex.Algo.Analysis.MeshCurvature.VertexCurvature* ReadVertexCurvaturePointer(eastl.bbz* iterator)
		{
			return (valradex.Algo.Analysis.MeshCurvature.VertexCurvature*)(void*)*(IntPtr*)(void*)((IntPtr)iterator);
		}

		internal static valradex.Math.Algebra.GVector3* ReturnGVector3Pointer(valradex.Math.Algebra.GVector3* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Returns the CurvatureData pointer unchanged.
		/// </summary>
		internal static eastl.CurvatureData* ReturnBbxPointer(eastl.CurvatureData* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Compares the leading pointer-sized words of two iterators, not the iterator addresses
		/// themselves, so two distinct iterator objects that refer to the same element compare
		/// equal. The int flag is narrowed to a byte and tested against zero, and MarshalAs U1
		/// makes native callers receive a one-byte bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool PointersHoldSameValue(eastl.bbz* left, eastl.bbz* right)
		{
			int result;
			// Only the first word of each iterator is read; any later fields of bbz play no part
			// in the result.
			if (*(IntPtr*)(void*)((IntPtr)left) != *(IntPtr*)(void*)((IntPtr)right))
			{
				result = 0;
			}
			else
			{
				result = 1;
			}

			return (byte)result != 0;
		}

		internal static valradex.Algo.Analysis.MeshCurvature.VertexCurvature* ReturnVertexCurvaturePointer(
			valradex.Algo.Analysis.MeshCurvature.VertexCurvature* _Arg)
		{
			return _Arg;
		}

		internal static valradex.Algo.Analysis.MeshCurvature.Output* ReturnMeshCurvatureOutputPointer(valradex.Algo.Analysis.MeshCurvature.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Passes target then source to ppz; unlike the other Assign helpers, it returns nothing.
		/// </summary>
		internal static void AssignCurvatureBbx(eastl.CurvatureData* target, eastl.CurvatureData* source)
		{
			ppz(target, source);
		}

		/// <summary>
		/// Exchanges the pointer-sized values stored at first and second through a temporary, so
		/// afterwards *first holds the old *second and the reverse. Only the outer pointers move,
		/// not the VertexCurvature data, and passing the same address twice leaves the value as it
		/// was.
		/// </summary>
		internal static void SwapVertexCurvaturePointers(valradex.Algo.Analysis.MeshCurvature.VertexCurvature*** first,
			valradex.Algo.Analysis.MeshCurvature.VertexCurvature*** second)
		{
			var num = *(IntPtr*)(void*)((IntPtr)first);
			*(IntPtr*)(void*)((IntPtr)first) = *(IntPtr*)(void*)((IntPtr)second);
			*(IntPtr*)(void*)((IntPtr)second) = num;
		}

		/// <summary>
		/// Swaps the 64-bit values at first and second through a temporary. The ulong temporary
		/// goes back through long to IntPtr, which keeps its bits with an 8-byte IntPtr:
		/// ulong.MaxValue becomes long -1 and is written as the same all-ones bytes.
		/// </summary>
		internal static void SwapUInt64Values(ulong* first, ulong* second)
		{
			var num = *(ulong*)((IntPtr*)(void*)((IntPtr)first));
			*(IntPtr*)(void*)((IntPtr)first) = *(IntPtr*)(void*)((IntPtr)second);
			*(IntPtr*)(void*)((IntPtr)second) = (IntPtr)((long)num);
		}

		/// <summary>
		/// Returns the triple pointer unchanged; the pointers it leads to are not touched.
		/// </summary>
		internal static valradex.Algo.Analysis.MeshCurvature.VertexCurvature*** ReturnVertexCurvaturePointerPointer(
			valradex.Algo.Analysis.MeshCurvature.VertexCurvature*** value)
		{
			return value;
		}

		internal static ulong* ReturnUInt64Pointer(ulong* value)
		{
			return value;
		}

		/// <summary>
		/// Returns the bbz iterator pointer unchanged.
		/// </summary>
		internal static eastl.bbz* ReturnBbzPointer(eastl.bbz* value)
		{
			return value;
		}

		internal static void delete(void* pointer, void* place, ed.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, ed.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns the vector's address retyped as double*, so element 0 is the first double stored
		/// in the GVector3. Reading further elements depends on GVector3 storing consecutive
		/// doubles from offset zero.
		/// </summary>
		internal static double* GVector3AsDoublePointer(valradex.Math.Algebra.GVector3* vector)
		{
			return (double*)vector;
		}

		internal static double PassThroughDoublePqq(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// The cylindric section output is viewed as an EastlRecordOne and passed to lgc.
		/// </summary>
		internal static void DestroyCylindricSectionOutput(valradex.Algo.Section.MeshCylindricSection.Output* output)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)output));
		}

		internal static void CastToCylindricSectionDestroy(valradex.Container.bcb* container)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Copies source into target through vgg on their EastlRecordOne views, then returns
		/// target; the pipe, plane and radial section outputs use the same routine.
		/// </summary>
		internal static valradex.Algo.Section.MeshCylindricSection.Output* AssignCylindricSectionOutput(
			valradex.Algo.Section.MeshCylindricSection.Output* target, valradex.Algo.Section.MeshCylindricSection.Output* source)
		{
			vgg((eastl.EastlRecordOne*)(void*)((IntPtr)target), (eastl.EastlRecordOne*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Section.MeshCylindricSection.Output* ReturnCylindricSectionOutputPointer(
			valradex.Algo.Section.MeshCylindricSection.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, jq.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The mesh-explode output is viewed as an EastlTextureMesh and passed to loo, the same
		/// routine used for the merge-meshes output.
		/// </summary>
		internal static void DestroyMeshExplodeOutput(valradex.Algo.Segmentation.MeshExplode.Output* output)
		{
			loo((eastl.EastlTextureMesh*)(void*)((IntPtr)output));
		}

		internal static void CastToExplodeDestroy(valradex.Container.bcc* container)
		{
			loo((eastl.EastlTextureMesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Passes the EastlTextureMesh views of target then source to vgk, then returns target.
		/// </summary>
		internal static valradex.Algo.Segmentation.MeshExplode.Output* AssignMeshExplodeOutput(valradex.Algo.Segmentation.MeshExplode.Output* target,
			valradex.Algo.Segmentation.MeshExplode.Output* source)
		{
			vgk((eastl.EastlTextureMesh*)(void*)((IntPtr)target), (eastl.EastlTextureMesh*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Segmentation.MeshExplode.Output* ReturnMeshExplodeOutputPointer(valradex.Algo.Segmentation.MeshExplode.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, le.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The mesh-from-contours output is viewed as a Mesh in place and passed to qqh.
		/// </summary>
		internal static void DestroyMeshFromContoursOutput(valradex.Algo.Reconstruction.MeshFromContours.Output* output)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)output));
		}

		internal static void CastToContoursDestroy(valradex.Container.bce* container)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// qqx receives the Mesh views of target then source; the multiline, inspection and offset
		/// mesh outputs share this assign routine.
		/// </summary>
		internal static valradex.Algo.Reconstruction.MeshFromContours.Output* AssignMeshFromContoursOutput(
			valradex.Algo.Reconstruction.MeshFromContours.Output* target, valradex.Algo.Reconstruction.MeshFromContours.Output* source)
		{
			qqx((valradex.Data.Surface.Mesh*)(void*)((IntPtr)target), (valradex.Data.Surface.Mesh*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Reconstruction.MeshFromContours.Output* ReturnMeshFromContoursOutputPointer(
			valradex.Algo.Reconstruction.MeshFromContours.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, cx.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Mesh-from-multilines output, viewed as a Mesh and passed to qqh.
		/// </summary>
		internal static void DestroyMeshFromMultilinesOutput(valradex.Algo.Reconstruction.MeshFromMultilines.Output* output)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)output));
		}

		internal static void CastToMultilinesDestroy(valradex.Container.bcf* container)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Mesh view of target then source passed to qqx, with target returned for chaining.
		/// </summary>
		internal static valradex.Algo.Reconstruction.MeshFromMultilines.Output* AssignMeshFromMultilinesOutput(
			valradex.Algo.Reconstruction.MeshFromMultilines.Output* target, valradex.Algo.Reconstruction.MeshFromMultilines.Output* source)
		{
			qqx((valradex.Data.Surface.Mesh*)(void*)((IntPtr)target), (valradex.Data.Surface.Mesh*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Reconstruction.MeshFromMultilines.Output* ReturnMeshFromMultilinesOutputPointer(
			valradex.Algo.Reconstruction.MeshFromMultilines.Output* _Arg)
		{
			return _Arg;
		}

		internal static void delete(void* pointer, void* place, v.__clr_placement_new_t tag)
		{
		}

		internal static void* PlacementNew(ulong size, void* _Where, v.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The mesh-mesh inspection output is also viewed as a Mesh for qqh.
		/// </summary>
		internal static void DestroyMeshInspectionOutput(valradex.Algo.Inspection.MeshMeshInspection.Output* output)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)output));
		}

		internal static void CastToInspectionDestroy(valradex.Container.bcg* container)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Assigns the inspection output through qqx, target first.
		/// </summary>
		internal static valradex.Algo.Inspection.MeshMeshInspection.Output* AssignMeshInspectionOutput(
			valradex.Algo.Inspection.MeshMeshInspection.Output* target, valradex.Algo.Inspection.MeshMeshInspection.Output* source)
		{
			qqx((valradex.Data.Surface.Mesh*)(void*)((IntPtr)target), (valradex.Data.Surface.Mesh*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Inspection.MeshMeshInspection.Output* ReturnMeshInspectionOutputPointer(
			valradex.Algo.Inspection.MeshMeshInspection.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, ba.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns the mesh RMSE output pointer unchanged.
		/// </summary>
		internal static valradex.Algo.Analysis.MeshMeshRMSE.Output* ReturnMeshRmseOutputPointer(valradex.Algo.Analysis.MeshMeshRMSE.Output* _Arg)
		{
			return _Arg;
		}

		internal static double PassThroughDoublePsc(double iVal)
		{
			return iVal;
		}

		/// <summary>
		/// The mesh offset output is viewed as a Mesh and passed to qqh.
		/// </summary>
		internal static void DestroyMeshOffsetOutput(valradex.Algo.Deformation.MeshOffset.Output* output)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)output));
		}

		internal static void CastToMeshOffsetDestroy(valradex.Container.bci* container)
		{
			qqh((valradex.Data.Surface.Mesh*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Assigns one offset output to another through qqx and returns target.
		/// </summary>
		internal static valradex.Algo.Deformation.MeshOffset.Output* AssignMeshOffsetOutput(valradex.Algo.Deformation.MeshOffset.Output* target,
			valradex.Algo.Deformation.MeshOffset.Output* source)
		{
			qqx((valradex.Data.Surface.Mesh*)(void*)((IntPtr)target), (valradex.Data.Surface.Mesh*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Deformation.MeshOffset.Output* ReturnMeshOffsetOutputPointer(valradex.Algo.Deformation.MeshOffset.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, lb.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The pipe section output is viewed as an EastlRecordOne for lgc.
		/// </summary>
		internal static void DestroyPipeSectionOutput(valradex.Algo.Section.MeshPipeSection.Output* output)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)output));
		}

		internal static void CastToPipeSectionDestroy(valradex.Container.bcj* container)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Assigns the pipe section output through vgg, target first, and returns target.
		/// </summary>
		internal static valradex.Algo.Section.MeshPipeSection.Output* AssignPipeSectionOutput(valradex.Algo.Section.MeshPipeSection.Output* target,
			valradex.Algo.Section.MeshPipeSection.Output* source)
		{
			vgg((eastl.EastlRecordOne*)(void*)((IntPtr)target), (eastl.EastlRecordOne*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Section.MeshPipeSection.Output* ReturnPipeSectionOutputPointer(valradex.Algo.Section.MeshPipeSection.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, ln.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// The plane section output is viewed as an EastlRecordOne for lgc.
		/// </summary>
		internal static void DestroyPlaneSectionOutput(valradex.Algo.Section.MeshPlaneSection.Output* output)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)output));
		}

		internal static void CastToPlaneSectionDestroy(valradex.Container.bck* container)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Assigns the plane section output through vgg and returns target.
		/// </summary>
		internal static valradex.Algo.Section.MeshPlaneSection.Output* AssignPlaneSectionOutput(valradex.Algo.Section.MeshPlaneSection.Output* target,
			valradex.Algo.Section.MeshPlaneSection.Output* source)
		{
			vgg((eastl.EastlRecordOne*)(void*)((IntPtr)target), (eastl.EastlRecordOne*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Section.MeshPlaneSection.Output* ReturnPlaneSectionOutputPointer(valradex.Algo.Section.MeshPlaneSection.Output* _Arg)
		{
			return _Arg;
		}

		internal static void* PlacementNew(ulong size, void* _Where, dt.__clr_placement_new_t tag)
		{
			return _Where;
		}

		/// <summary>
		/// Returns iVal unchanged; values above int.MaxValue are not affected because no conversion
		/// happens.
		/// </summary>
		internal static uint PassThroughUIntPsz(uint iVal)
		{
			return iVal;
		}

		/// <summary>
		/// Returns the quick-reduce output pointer unchanged.
		/// </summary>
		internal static valradex.Algo.Deformation.MeshQuickReduce.Output* ReturnQuickReduceOutputPointer(
			valradex.Algo.Deformation.MeshQuickReduce.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// The radial section output is viewed as an EastlRecordOne for lgc.
		/// </summary>
		internal static void DestroyRadialSectionOutput(valradex.Algo.Section.MeshRadialSection.Output* output)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)output));
		}

		internal static void CastToRadialSectionDestroy(valradex.Container.bcm* container)
		{
			lgc((eastl.EastlRecordOne*)(void*)((IntPtr)container));
		}

		/// <summary>
		/// Assigns the radial section output through vgg, target first, and returns target.
		/// </summary>
		internal static valradex.Algo.Section.MeshRadialSection.Output* AssignRadialSectionOutput(valradex.Algo.Section.MeshRadialSection.Output* target,
			valradex.Algo.Section.MeshRadialSection.Output* source)
		{
			vgg((eastl.EastlRecordOne*)(void*)((IntPtr)target), (eastl.EastlRecordOne*)(void*)((IntPtr)source));
			return target;
		}

		internal static valradex.Algo.Section.MeshRadialSection.Output* ReturnRadialSectionOutputPointer(
			valradex.Algo.Section.MeshRadialSection.Output* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Empty placement delete for the lq tag; like the other tag overloads, it frees nothing.
		/// </summary>
		internal static void delete(void* pointer, void* place, lq.__clr_placement_new_t tag)
		{
		}

		/// <summary>
		/// Hands back _Where for construction in place, with size unused.
		/// </summary>
		internal static void* PlacementNew(ulong size, void* _Where, lq.__clr_placement_new_t tag)
		{
			return _Where;
		}
	}
