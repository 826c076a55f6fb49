internal unsafe partial class Module1
{
    internal static void ExtractGeometryGDm(global::belleLix.AutomotiveFeature.GarrolorSlot.GDm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // The `as` cast gives null both when Reference is null and when it is some other type.
        // Both cases take the point-cloud branch rather than throwing here.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        // The unmanaged pointer comes from the IWrapper view of the same object. Because that is
        // an explicit cast, an IMMesh that does not also implement PointCloud.IWrapper throws
        // InvalidCastException before mpv is reached.
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudGDm(iData, @out);
    }

    /// <summary>
    /// Returns the pointer it was given, without dereferencing or copying the Output it points to.
    /// A null pointer comes back as null.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.GarrolorSlot.GDm.Output* PassThroughGDmOutput(global::valradex.AutomotiveFeature.GarrolorSlot.GDm.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudGDm(global::belleLix.AutomotiveFeature.GarrolorSlot.GDm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Only an IMPointCloud continues. It must also implement PointCloud.IWrapper, or the cast
        // inside the if throws InvalidCastException.
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// The body is empty, so all three arguments are ignored and nothing at A_0 or A_1 is released
    /// or changed.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, iv.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// No memory is allocated or cleared: _Where comes back unchanged and the size and tag are
    /// ignored. The caller must already own storage of at least the needed size at that address.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, iv.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal bit for bit, so NaN, infinities and negative zero pass through unchanged.
    /// </summary>
    internal static double IdentityDoubleGDm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Same mesh-first dispatch as ExtractGeometryGDm, but for the GDnm input type. A mesh goes to
    /// mpv, and anything else goes to ExtractPointCloudGDnm.
    /// </summary>
    internal static void ExtractGeometryGDnm(global::belleLix.AutomotiveFeature.GarrolorSlot.GDnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // A null or non-mesh Reference gives null here and is routed to the point-cloud path.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudGDnm(iData, @out);
    }

    /// <summary>
    /// Identity on the GDnm Output pointer: no copy is made and null is returned as null.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.GarrolorSlot.GDnm.Output* PassThroughGDnmOutput(global::valradex.AutomotiveFeature.GarrolorSlot.GDnm.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudGDnm(global::belleLix.AutomotiveFeature.GarrolorSlot.GDnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Accepts the same three-argument shape as the other delete overloads, but for the ak tag, and
    /// does nothing with any of them.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, ak.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Overload chosen by the ak tag type. It returns _Where as given and neither allocates nor
    /// initialises memory.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ak.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns its argument unchanged, including NaN and infinities.
    /// </summary>
    internal static double IdentityDoubleGDnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Reinterprets the baf pointer as an EastlTextureMesh pointer and passes it to loo. The cast
    /// keeps the same address, so loo works on the memory that a points to.
    /// </summary>
    internal static void DestroyBaf(global::valradex.Container.baf* a)
    {
        // A null a reaches loo as a null pointer, because the cast performs no check.
        global::Module1.loo((global::eastl.EastlTextureMesh*)a);
    }

    /// <summary>
    /// Returns _Where unchanged for the fh tag. The caller provides the storage.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, fh.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Same forwarding as DestroyBaf but starting from a bag pointer. Both routes end in loo on the
    /// same address.
    /// </summary>
    internal static void DestroyBag(global::valradex.Container.bag* a)
    {
        global::Module1.loo((global::eastl.EastlTextureMesh*)a);
    }

    /// <summary>
    /// Returns _Where unchanged for the es tag. Size and tag are not read.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, es.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Hands back the GetDefaultClippingWidth Output pointer untouched.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.Algo.DesignLine.GetDefaultClippingWidth.Output* PassThroughClippingWidthOutput(global::valradex.AutomotiveFeature.Algo.DesignLine.GetDefaultClippingWidth.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns iVal unchanged. It performs no clamping or rounding of the width value.
    /// </summary>
    internal static double IdentityDoubleClipping(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Treats the GetSubMesh Output as a Mesh at the same address and hands it to qqh.
    /// </summary>
    internal static void DestroySubMeshOutput(global::valradex.Algo.MeshToolbox.GetSubMesh.Output* a)
    {
        global::Module1.qqh((global::valradex.Data.Surface.Mesh*)a);
    }

    /// <summary>
    /// The container variant takes the same qqh path as DestroySubMeshOutput, so both release
    /// routes behave the same for one address.
    /// </summary>
    internal static void DestroySubMeshContainer(global::valradex.Container.bai* a)
    {
        global::Module1.qqh((global::valradex.Data.Surface.Mesh*)a);
    }

    /// <summary>
    /// Passes both pointers to qqx as Mesh pointers, a first and A_0 second. It then returns a, so
    /// a call can be chained on the first argument.
    /// </summary>
    internal static global::valradex.Algo.MeshToolbox.GetSubMesh.Output* AssignSubMeshOutput(global::valradex.Algo.MeshToolbox.GetSubMesh.Output* a, global::valradex.Algo.MeshToolbox.GetSubMesh.Output* A_0)
    {
        // Swapping the two arguments would reverse the roles they play in qqx, because the order
        // is fixed here.
        global::Module1.qqx((global::valradex.Data.Surface.Mesh*)a, (global::valradex.Data.Surface.Mesh*)A_0);
        // The result is the same pointer as the first argument, never A_0.
        return a;
    }

    /// <summary>
    /// Returns the GetSubMesh Output pointer as received.
    /// </summary>
    internal static global::valradex.Algo.MeshToolbox.GetSubMesh.Output* PassThroughSubMeshOutput(global::valradex.Algo.MeshToolbox.GetSubMesh.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where unchanged for the hg tag. No allocation takes place.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, hg.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// HAm version of the mesh-or-point-cloud dispatch. An IMMesh Reference goes to mpv, and every
    /// other Reference, null included, goes to ExtractPointCloudHAm.
    /// </summary>
    internal static void ExtractGeometryHAm(global::belleLix.AutomotiveFeature.Circle.Plunged.HAm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Null here means Reference is null or not an IMMesh.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHAm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedAMeasurable Output pointer without touching its contents.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedAMeasurable.Output* PassThroughHAmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedAMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudHAm(global::belleLix.AutomotiveFeature.Circle.Plunged.HAm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Empty: nothing is freed for the bv tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, bv.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Gives back _Where for the bv tag, with no allocation.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, bv.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Identity on a double. Its output always equals its input.
    /// </summary>
    internal static double IdentityDoubleHAm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// HAnm version of the dispatch: mesh first, then ExtractPointCloudHAnm as the fallback.
    /// </summary>
    internal static void ExtractGeometryHAnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HAnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // A Reference that is both null-free and a mesh is the only case that reaches mpv.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHAnm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedANonMeasurable Output pointer unchanged.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedANonMeasurable.Output* PassThroughHAnmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedANonMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudHAnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HAnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Ignores its arguments for the fs tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, fs.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the fs tag. The ulong size is not checked against anything.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, fs.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleHAnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// HBm version of the dispatch. Meshes are tried before point clouds.
    /// </summary>
    internal static void ExtractGeometryHBm(global::belleLix.AutomotiveFeature.Circle.Plunged.HBm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Any Reference that is not an IMMesh, null included, continues to ExtractPointCloudHBm.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHBm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedBMeasurable Output pointer as given.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedBMeasurable.Output* PassThroughHBmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedBMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudHBm(global::belleLix.AutomotiveFeature.Circle.Plunged.HBm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the g tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, g.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the g tag, and allocates nothing.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, g.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleHBm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// HBnm version of the dispatch, with the same order as the others: mesh, then point cloud.
    /// </summary>
    internal static void ExtractGeometryHBnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HBnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Null from the `as` cast sends control to ExtractPointCloudHBnm.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHBnm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedBNonMeasurable Output pointer unchanged.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedBNonMeasurable.Output* PassThroughHBnmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedBNonMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudHBnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HBnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Performs no action for the z tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, z.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the z tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, z.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleHBnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// HDm version of the dispatch: a mesh goes to mpv, otherwise ExtractPointCloudHDm runs.
    /// </summary>
    internal static void ExtractGeometryHDm(global::belleLix.AutomotiveFeature.Circle.Plunged.HDm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // A failed `as` cast gives null and never throws.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHDm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedDMeasurable Output pointer unchanged.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedDMeasurable.Output* PassThroughHDmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedDMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls mqi only when Reference is an IMPointCloud.
    /// </summary>
    internal static void ExtractPointCloudHDm(global::belleLix.AutomotiveFeature.Circle.Plunged.HDm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Nothing happens for the ee tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, ee.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the ee tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ee.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleHDm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// HDnm version of the dispatch, with the same mesh-first order.
    /// </summary>
    internal static void ExtractGeometryHDnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HDnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Only an IMMesh Reference goes to mpv.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudHDnm(iData, @out);
    }

    /// <summary>
    /// Returns the PlungedDNonMeasurable Output pointer unchanged.
    /// </summary>
    internal static global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedDNonMeasurable.Output* PassThroughHDnmOutput(global::Geometry.AutomotiveFeature.Circle.Plunged.PlungedDNonMeasurable.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudHDnm(global::belleLix.AutomotiveFeature.Circle.Plunged.HDnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the jo tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, jo.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the jo tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, jo.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleHDnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Sends the HealMesh Output, viewed as a Mesh at the same address, to qqh. This is the same
    /// route GetSubMesh outputs take.
    /// </summary>
    internal static void DestroyHealMeshOutput(global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* a)
    {
        global::Module1.qqh((global::valradex.Data.Surface.Mesh*)a);
    }

    /// <summary>
    /// Container form of DestroyHealMeshOutput, which also ends in qqh.
    /// </summary>
    internal static void DestroyHealMeshContainer(global::valradex.Container.bap* a)
    {
        global::Module1.qqh((global::valradex.Data.Surface.Mesh*)a);
    }

    /// <summary>
    /// Forwards a and then A_0 to qqx as Mesh pointers and returns a, following the same pattern as
    /// AssignSubMeshOutput.
    /// </summary>
    internal static global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* AssignHealMeshOutput(global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* a, global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* A_0)
    {
        // The argument order is fixed: a first, A_0 second.
        global::Module1.qqx((global::valradex.Data.Surface.Mesh*)a, (global::valradex.Data.Surface.Mesh*)A_0);
        return a;
    }

    /// <summary>
    /// Returns the HealMesh Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* PassThroughHealMeshOutput(global::valradex.Algo.MeshHealing.Experimental.HealMesh.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where for the li tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, li.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static void ExtractGeometryIGm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IGm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Null here covers both a null Reference and a non-mesh one.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIGm(iData, @out);
    }

    /// <summary>
    /// Returns the IGm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IGm.Output* PassThroughIGmOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IGm.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls mqi only for an IMPointCloud. Otherwise it does nothing.
    /// </summary>
    internal static void ExtractPointCloudIGm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IGm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Empty for the hj tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, hj.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the hj tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, hj.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIGm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// IGnm version of the dispatch: mesh first, then ExtractPointCloudIGnm.
    /// </summary>
    internal static void ExtractGeometryIGnm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IGnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // A non-mesh Reference falls through without an exception at this step.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIGnm(iData, @out);
    }

    /// <summary>
    /// Returns the IGnm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IGnm.Output* PassThroughIGnmOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IGnm.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudIGnm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IGnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the ds tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, ds.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the ds tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, ds.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIGnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// IHm version of the dispatch.
    /// </summary>
    internal static void ExtractGeometryIHm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IHm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // An IMMesh is sent to mpv, and anything else goes to the point-cloud path.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIHm(iData, @out);
    }

    /// <summary>
    /// Returns the IHm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IHm.Output* PassThroughIHmOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IHm.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudIHm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IHm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the er tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, er.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the er tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, er.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIHm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// IHnm version of the dispatch.
    /// </summary>
    internal static void ExtractGeometryIHnm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IHnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Null from the cast routes to ExtractPointCloudIHnm.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIHnm(iData, @out);
    }

    /// <summary>
    /// Returns the IHnm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IHnm.Output* PassThroughIHnmOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IHnm.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls mqi only for an IMPointCloud Reference.
    /// </summary>
    internal static void ExtractPointCloudIHnm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IHnm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the gg tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, gg.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the gg tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, gg.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIHnm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// IIm version of the dispatch.
    /// </summary>
    internal static void ExtractGeometryIIm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IIm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // Only an IMMesh reaches mpv.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIIm(iData, @out);
    }

    /// <summary>
    /// Returns the IIm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IIm.Output* PassThroughIImOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IIm.Output* _Arg)
    {
        return _Arg;
    }

    internal static void ExtractPointCloudIIm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IIm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the jm tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, jm.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the jm tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, jm.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIIm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// IInm version of the dispatch, the last of the mesh-or-point-cloud pairs in this class.
    /// </summary>
    internal static void ExtractGeometryIInm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IInm.Input iData, global::eastl.NodeBlock40* @out)
    {
        // A non-mesh Reference continues to ExtractPointCloudIInm.
        var data = iData.Reference as global::valradex.Data.Surface.IMMesh;
        if (data != null)
            mpv(@out, (global::valradex.Data.Surface.Mesh*)((global::PointCloud.IWrapper)data).get());
        else
            ExtractPointCloudIInm(iData, @out);
    }

    /// <summary>
    /// Returns the IInm Output pointer unchanged.
    /// </summary>
    internal static global::valradex.AutomotiveFeature.RoundSlot.Plunged.IInm.Output* PassThroughIInmOutput(global::valradex.AutomotiveFeature.RoundSlot.Plunged.IInm.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls mqi only for an IMPointCloud Reference.
    /// </summary>
    internal static void ExtractPointCloudIInm(global::belleLix.AutomotiveFeature.RoundSlot.Plunged.IInm.Input iData, global::eastl.NodeBlock40* @out)
    {
        var data = iData.Reference as global::valradex.Data.Cloud.IMPointCloud;
        if (data != null)
            mqi(@out, (global::valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)data).get());
    }

    /// <summary>
    /// Does nothing for the cv tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, cv.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the cv tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, cv.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns iVal unchanged.
    /// </summary>
    internal static double IdentityDoubleIInm(double iVal)
    {
        return iVal;
    }

    /// <summary>
    /// Views the IntersectionBetweenMeshes Output as an EastlRecordOne at the same address and
    /// passes it to lgc.
    /// </summary>
    internal static void DestroyBetweenMeshesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* a)
    {
        global::Module1.lgc((global::eastl.EastlRecordOne*)a);
    }

    /// <summary>
    /// The container form takes the same lgc path as DestroyBetweenMeshesOutput.
    /// </summary>
    internal static void DestroyBetweenMeshesContainer(global::valradex.Container.baw* a)
    {
        global::Module1.lgc((global::eastl.EastlRecordOne*)a);
    }

    /// <summary>
    /// Forwards a and then A_0 to vgg as EastlRecordOne pointers and returns a, so the first
    /// argument comes back for chaining.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* AssignBetweenMeshesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* a, global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* A_0)
    {
        // The order of the two arguments matters here and is not swapped.
        global::Module1.vgg((global::eastl.EastlRecordOne*)a, (global::eastl.EastlRecordOne*)A_0);
        return a;
    }

    /// <summary>
    /// Returns the IntersectionBetweenMeshes Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* PassThroughBetweenMeshesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMeshes.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where for the fp tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, fp.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Passes the IntersectionBetweenMultilines Output to mag as a ContainerPolicyAsa pointer with
    /// the same address.
    /// </summary>
    internal static void DestroyBetweenMultilinesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// The container variant uses the same mag call.
    /// </summary>
    internal static void DestroyBetweenMultilinesContainer(global::valradex.Container.bax* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// Unlike the destroy path, which uses ContainerPolicyAsa, assignment views both pointers as
    /// ContainerHandleAsa when calling vhu. It returns a.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* AssignBetweenMultilinesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* a, global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* A_0)
    {
        // a goes first and A_0 second, and the call returns the first pointer.
        global::Module1.vhu((global::eastl.ContainerHandleAsa*)a, (global::eastl.ContainerHandleAsa*)A_0);
        return a;
    }

    /// <summary>
    /// Returns the IntersectionBetweenMultilines Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* PassThroughBetweenMultilinesOutput(global::valradex.Algo.Intersection.IntersectionBetweenMultilines.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where for the jj tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, jj.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns whatever pde yields for the avb pointer. Callers must test HasValue first, because
    /// reading Value of an empty Nullable throws InvalidOperationException.
    /// </summary>
    internal static global::System.Nullable<global::valradex.Point.MGPointT<double>> ReadOptionalPoint(global::eastl.avb* iVal)
    {
        return global::Module1.pde(iVal);
    }

    /// <summary>
    /// Runs ogl on the buffer viewed as aye at the same address, then returns the original
    /// EastlBlockB pointer so initialisation can be chained.
    /// </summary>
    internal static global::eastl.EastlBlockB* InitializeAycBuffer(global::eastl.EastlBlockB* a)
    {
        global::Module1.ogl((global::eastl.aye*)a);
        return a;
    }

    /// <summary>
    /// Returns the avb pointer unchanged.
    /// </summary>
    internal static global::eastl.avb* PassThroughAvb(global::eastl.avb* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the IntersectionBetweenPlanes Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionBetweenPlanes.Output* PassThroughBetweenPlanesOutput(global::valradex.Algo.Intersection.IntersectionBetweenPlanes.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// A plain pointer reinterpretation with the same address, so nothing is copied or checked.
    /// </summary>
    internal static global::eastl.allocator* AsAllocatorAyf(global::eastl.ayf* a)
    {
        return (global::eastl.allocator*)a;
    }

    /// <summary>
    /// Same reinterpretation as AsAllocatorAyf, applied to Record32.
    /// </summary>
    internal static global::eastl.allocator* AsAllocatorAyg(global::eastl.Record32* a)
    {
        return (global::eastl.allocator*)a;
    }

    /// <summary>
    /// Forwards the three FPlane pointers to pdx in the same order and returns pdx's result.
    /// CopyFPlanesTo makes an identical call.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* CopyFPlanesInto(global::valradex.Data.Feature.FPlane* first, global::valradex.Data.Feature.FPlane* last, global::valradex.Data.Feature.FPlane* result)
    {
        return global::Module1.pdx(first, last, result);
    }

    /// <summary>
    /// Calls qpz with a, viewed as an allocator, and y, then returns a. The order qpz(target, y) is
    /// fixed here.
    /// </summary>
    internal static global::eastl.ayf* InitializeAyfAllocator(global::eastl.ayf* a, global::eastl.allocator* y)
    {
        global::Module1.qpz((global::eastl.allocator*)a, y);
        return a;
    }

    /// <summary>
    /// Same qpz call as InitializeAyfAllocator, for a Record32 that starts at the same address.
    /// </summary>
    internal static global::eastl.Record32* InitializeAygAllocator(global::eastl.Record32* a, global::eastl.allocator* y)
    {
        global::Module1.qpz((global::eastl.allocator*)a, y);
        return a;
    }

    /// <summary>
    /// Next capacity from the current one; the aye argument is not read. A capacity of 0 gives 1,
    /// and anything else is doubled, so 1, 2, 4, 8 follow each other. With the default unchecked
    /// arithmetic, a capacity of 2^63 or more wraps around, so 2^63 gives 0.
    /// </summary>
    internal static ulong ComputeGrowCapacity(global::eastl.aye* a, ulong currentCapacity)
    {
        ulong num;
        // A ulong cannot be negative, so this test only matches exactly zero.
        if (currentCapacity <= 0)
            num = 1;
        else
            num = currentCapacity * 2;
        return num;
    }

    /// <summary>
    /// Identical to CopyFPlanesInto: the same pdx call with the same arguments.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* CopyFPlanesTo(global::valradex.Data.Feature.FPlane* first, global::valradex.Data.Feature.FPlane* last, global::valradex.Data.Feature.FPlane* result)
    {
        return global::Module1.pdx(first, last, result);
    }

    /// <summary>
    /// Uses pdy instead of pdx, passing first, last and dest through unchanged.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* MoveFPlanesTo(global::valradex.Data.Feature.FPlane* first, global::valradex.Data.Feature.FPlane* last, global::valradex.Data.Feature.FPlane* dest)
    {
        return global::Module1.pdy(first, last, dest);
    }

    /// <summary>
    /// Returns the FPlane pointer unchanged.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* PassThroughFPlane(global::valradex.Data.Feature.FPlane* x)
    {
        return x;
    }

    /// <summary>
    /// Returns the FPlane pointer unchanged, like PassThroughFPlane.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* PassThroughFPlaneValue(global::valradex.Data.Feature.FPlane* value)
    {
        return value;
    }

    /// <summary>
    /// Stores i's address as a 64-bit integer in the first 8 bytes of a, leaving the rest of a
    /// alone, and returns a.
    /// </summary>
    internal static global::eastl.Record53* SetBayPointer(global::eastl.Record53* a, global::valradex.Data.Feature.FPlane* i)
    {
        *(long*)a = (long) i;
        // Returning a lets a call initialise the record and use it in one expression.
        return a;
    }

    /// <summary>
    /// The two Record53 values are passed by value, so ped gets copies of the stored addresses.
    /// Changes ped makes to them do not reach the caller's records.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* CopyFPlanesByValue(global::eastl.Record53 first, global::eastl.Record53 last, global::valradex.Data.Feature.FPlane* result)
    {
        return global::Module1.ped(first, last, result);
    }

    /// <summary>
    /// The same 8-byte store as SetBayPointer. It overwrites whatever address was there before.
    /// </summary>
    internal static global::eastl.Record53* ResetBayPointer(global::eastl.Record53* a, global::valradex.Data.Feature.FPlane* mi)
    {
        *(long*)a = (long) mi;
        return a;
    }

    /// <summary>
    /// Moves the stored address forward by 160 bytes per call. For example, 0x1000 becomes 0x10A0
    /// after one call and 0x1140 after two.
    /// </summary>
    internal static global::eastl.Record53* AdvanceBayPointer(global::eastl.Record53* a)
    {
        *(long*)a = (*(long*)a + 160);
        return a;
    }

    /// <summary>
    /// Reads the first 8 bytes of a back as an FPlane pointer, without checking the address.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* GetBayPointer(global::eastl.Record53* a)
    {
        return (global::valradex.Data.Feature.FPlane*) *(long*)a;
    }

    /// <summary>
    /// Compares only the stored addresses, not the FPlane contents. A loop that steps with
    /// AdvanceBayPointer until this returns false ends only if the two addresses differ by a whole
    /// multiple of 160 bytes.
    /// </summary>
    internal static bool BayNotEquals(global::eastl.Record53* a, global::eastl.Record53* b)
    {
        return *(long*)a != *(long*)b;
    }

    /// <summary>
    /// True exactly when both records hold the same address. It is the negation of BayNotEquals.
    /// </summary>
    internal static bool BayEquals(global::eastl.Record53* a, global::eastl.Record53* b)
    {
        return *(long*)a == *(long*)b;
    }

    /// <summary>
    /// Same read as GetBayPointer.
    /// </summary>
    internal static global::valradex.Data.Feature.FPlane* ReadBayPointer(global::eastl.Record53* a)
    {
        return (global::valradex.Data.Feature.FPlane*) *(long*)a;
    }

    /// <summary>
    /// Does nothing for the eb tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, eb.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the eb tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, eb.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Sends the IntersectionMeshLine Output to mag as a ContainerPolicyAsa at the same address.
    /// </summary>
    internal static void DestroyMeshLineOutput(global::valradex.Algo.Intersection.IntersectionMeshLine.Output* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// The container variant shares the mag path.
    /// </summary>
    internal static void DestroyMeshLineContainer(global::valradex.Container.bba* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// Forwards a and then A_0 to vhu as ContainerHandleAsa pointers and returns a.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionMeshLine.Output* AssignMeshLineOutput(global::valradex.Algo.Intersection.IntersectionMeshLine.Output* a, global::valradex.Algo.Intersection.IntersectionMeshLine.Output* A_0)
    {
        global::Module1.vhu((global::eastl.ContainerHandleAsa*)a, (global::eastl.ContainerHandleAsa*)A_0);
        return a;
    }

    /// <summary>
    /// Returns the IntersectionMeshLine Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionMeshLine.Output* PassThroughMeshLineOutput(global::valradex.Algo.Intersection.IntersectionMeshLine.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Where for the lm tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, lm.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Same shape as ReadOptionalPoint but reads through pez. The result may be empty, so check
    /// HasValue before using Value.
    /// </summary>
    internal static global::System.Nullable<global::valradex.Point.MGPointT<double>> ReadOptionalPointMeshLine(global::eastl.avb* iVal)
    {
        return global::Module1.pez(iVal);
    }

    /// <summary>
    /// Passes the IntersectionMultilineLine Output to mag at the same address.
    /// </summary>
    internal static void DestroyMultilineLineOutput(global::valradex.Algo.Intersection.IntersectionMultilineLine.Output* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// The container variant uses the same mag call.
    /// </summary>
    internal static void DestroyMultilineLineContainer(global::valradex.Container.bbb* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// Returns the IntersectionMultilineLine Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionMultilineLine.Output* PassThroughMultilineLineOutput(global::valradex.Algo.Intersection.IntersectionMultilineLine.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Does nothing for the jn tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, jn.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the jn tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, jn.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Reads an optional point through pfj. An empty Nullable means pfj produced no point.
    /// </summary>
    internal static global::System.Nullable<global::valradex.Point.MGPointT<double>> ReadOptionalPointMultilineMesh(global::eastl.avb* iVal)
    {
        return global::Module1.pfj(iVal);
    }

    /// <summary>
    /// Passes the IntersectionMultilineMesh Output to mag at the same address.
    /// </summary>
    internal static void DestroyMultilineMeshOutput(global::valradex.Algo.Intersection.IntersectionMultilineMesh.Output* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// The container variant uses the same mag call.
    /// </summary>
    internal static void DestroyMultilineMeshContainer(global::valradex.Container.bbc* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// Returns the IntersectionMultilineMesh Output pointer unchanged.
    /// </summary>
    internal static global::valradex.Algo.Intersection.IntersectionMultilineMesh.Output* PassThroughMultilineMeshOutput(global::valradex.Algo.Intersection.IntersectionMultilineMesh.Output* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Does nothing for the bz tag.
    /// </summary>
    internal static void delete(void* A_0, void* A_1, bz.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Returns _Where for the bz tag.
    /// </summary>
    internal static void* PlacementNew(ulong __unnamed000, void* _Where, bz.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Reads an optional point through pft. Check HasValue before reading Value.
    /// </summary>
    internal static global::System.Nullable<global::valradex.Point.MGPointT<double>> ReadOptionalPointMultilinePlane(global::eastl.avb* iVal)
    {
        return global::Module1.pft(iVal);
    }

    /// <summary>
    /// Passes the IntersectionMultilinePlane Output to mag as a ContainerPolicyAsa at the same
    /// address.
    /// </summary>
    internal static void DestroyMultilinePlaneOutput(global::valradex.Algo.Intersection.IntersectionMultilinePlane.Output* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }

    /// <summary>
    /// The container variant ends in the same mag call, the last of the destroy paths that share
    /// it.
    /// </summary>
    internal static void DestroyMultilinePlaneContainer(global::valradex.Container.bbd* a)
    {
        global::Module1.mag((global::eastl.ContainerPolicyAsa*)a);
    }
}
