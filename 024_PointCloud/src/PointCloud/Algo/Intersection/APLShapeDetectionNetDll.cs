/*
 * Declares managed mirrors of native algorithm data for point-cloud, mesh and multiline
 * operations: each operation's outer struct nests Input and Output value types whose StructLayout
 * Size fixes their byte length while declaring just one eight-byte field, so their contents can
 * only be reached through pointers. Output types expose static Assign and Release methods that
 * cast their pointer to a shared eastl or PointCloud.Data type and hand it to a Module1 routine.
 * Assign does nothing when target is null; Release forwards its pointer without a test. Several
 * operations share one routine pair, so their layouts have to agree. The belleLix namespaces
 * declare public classes with no members, many named after an operation with an M prefix.
 */
namespace PointCloud.Algo.Intersection
{
    /// <summary>
    /// The outer struct has no fields and only scopes Input and Output, so all sizes belong to the
    /// nested types; NativeCppClass marks it, like every struct in this document, as a native type.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionBetweenMeshes
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// Size = 24 makes Output 24 bytes while the one declared long covers only the first 8, so
        /// 16 bytes exist in memory with no managed name; this layout has to match
        /// eastl.EastlRecordOne, which Assign and Release read through a pointer cast.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(IntersectionBetweenMeshes.Output* target, IntersectionBetweenMeshes.Output* source)
            {
                // Only target is tested: with a null target nothing is called, otherwise both
                // pointers go on to Module1.vgg.
                if (target != null)
                {
                    // The pointers are reinterpreted, not converted, so Module1.vgg works on the
                    // same 24 bytes; the same call backs Assign in MeshCylindricSection,
                    // MeshPipeSection, MeshPlaneSection and MeshRadialSection.
                    Module1.vgg((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source);
                }
            }

            /// <summary>
            /// Counterpart of Assign, routed to the matching Module1.lgc; there is no null test, so
            /// the pointer reaches lgc as given.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionBetweenMeshes.Output* value)
            {
                // Same reinterpreting cast as in Assign; all five Output types that use vgg in
                // Assign pair it with lgc here, so a layout change on one of them touches all
                // five.
                Module1.lgc((eastl.EastlRecordOne*)value);
            }
        }
    }
}
namespace belleLix.Algo.Intersection
{
    /// <summary>
    /// Public class with no members; it offers only what System.Object gives and is created through
    /// its implicit parameterless constructor. Nothing here ties it to the internal
    /// IntersectionBetweenMultilines struct beyond the name.
    /// </summary>
    public class MIntersectionBetweenMultilines
    {
    }
}
namespace PointCloud.Algo.Intersection
{

    /// <summary>
    /// Scope for the multiline intersection; its sizes match IntersectionBetweenMeshes (Input 32,
    /// Output 24), but its Output goes through different Module1 calls.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionBetweenMultilines
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24 bytes, room for three longs with only the first declared; Assign and Release below
        /// view this same memory as two different eastl types.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(IntersectionBetweenMultilines.Output* target, IntersectionBetweenMultilines.Output* source)
            {
                // A null target skips the call; any other target is passed with source to
                // Module1.vhu.
                if (target != null)
                {
                    // Assign casts to eastl.ContainerHandleAsa while Release casts the same memory
                    // to eastl.ContainerPolicyAsa; IntersectionMeshLine.Output uses exactly this
                    // pair.
                    Module1.vhu((eastl.ContainerHandleAsa*)target, (eastl.ContainerHandleAsa*)source);
                }
            }

            /// <summary>
            /// No null test; whatever pointer arrives is handed to Module1.mag.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionBetweenMultilines.Output* value)
            {
                // Module1.mag also serves the 80-byte Outputs of IntersectionMultilineLine,
                // IntersectionMultilineMesh and IntersectionMultilinePlane, so it receives
                // pointers to blocks of 24 and of 80 bytes.
                Module1.mag((eastl.ContainerPolicyAsa*)value);
            }
        }
    }
}
namespace belleLix.Algo.Intersection
{
    /// <summary>
    /// Public class with no members, so it adds nothing to System.Object.
    /// </summary>
    public class MIntersectionBetweenPlanes
    {
    }
    /// <summary>
    /// Empty public class; it is separate from the internal IntersectionMeshLine struct below,
    /// which holds the sized layouts.
    /// </summary>
    public class MIntersectionMeshLine
    {
    }
}
namespace PointCloud.Algo.Intersection
{

    /// <summary>
    /// Scope for the mesh-line intersection; its Input is 24 bytes, 8 fewer than the 32-byte Inputs
    /// of the multiline intersections, while its Output matches
    /// IntersectionBetweenMultilines.Output in size and routines.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionMeshLine
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24 bytes with one named long; it shares the Module1.vhu and Module1.mag pair with
        /// IntersectionBetweenMultilines.Output, so both need the same byte layout.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(IntersectionMeshLine.Output* target, IntersectionMeshLine.Output* source)
            {
                // A null target short-circuits; otherwise both pointers go to vhu.
                if (target != null)
                {
                    // Same cast to eastl.ContainerHandleAsa as in
                    // IntersectionBetweenMultilines.Output.Assign.
                    Module1.vhu((eastl.ContainerHandleAsa*)target, (eastl.ContainerHandleAsa*)source);
                }
            }

            /// <summary>
            /// Release has no null guard and forwards its argument directly.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionMeshLine.Output* value)
            {
                // The pointer reaches Module1.mag typed as eastl.ContainerPolicyAsa, not the
                // ContainerHandleAsa used in Assign.
                Module1.mag((eastl.ContainerPolicyAsa*)value);
            }
        }
    }
}
namespace belleLix.Algo.Intersection
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MIntersectionMultilineLine
    {
    }
}
namespace PointCloud.Algo.Intersection
{

    /// <summary>
    /// Scope for the multiline-line case; its Output declares Release but no Assign, so no Module1
    /// assignment routine is reached from this type.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionMultilineLine
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// Size = 80 leaves room for ten longs with one declared; UnsafeValueType is applied as
        /// well, and Release is the only method.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionMultilineLine.Output* value)
            {
                // Casts the 80-byte Output to eastl.ContainerPolicyAsa for Module1.mag, the same
                // call the 24-byte intersection Outputs use.
                Module1.mag((eastl.ContainerPolicyAsa*)value);
            }
        }
    }
}
namespace belleLix.Algo.Intersection
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MIntersectionMultilineMesh
    {
    }
}
namespace PointCloud.Algo.Intersection
{

    /// <summary>
    /// Scope for the multiline-mesh case: 24-byte Input and 80-byte Output, shaped like
    /// IntersectionMultilineLine except that its Input is 8 bytes smaller (24 against 32).
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionMultilineMesh
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 80-byte Output with UnsafeValueType and only a Release method.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionMultilineMesh.Output* value)
            {
                // Same Module1.mag call and cast as IntersectionMultilineLine.Output.Release.
                Module1.mag((eastl.ContainerPolicyAsa*)value);
            }
        }
    }
}
namespace belleLix.Algo.Intersection
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MIntersectionMultilinePlane
    {
    }
}
namespace PointCloud.Algo.Intersection
{

    /// <summary>
    /// Scope for the multiline-plane case; Input 32 bytes and Output 80, matching
    /// IntersectionMultilineLine byte for byte.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct IntersectionMultilinePlane
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// The attribute order differs from the sibling Outputs, but the order of attributes does
        /// not change the 80-byte layout.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(IntersectionMultilinePlane.Output* value)
            {
                // Forwarded to Module1.mag as an eastl.ContainerPolicyAsa pointer with no null
                // test.
                Module1.mag((eastl.ContainerPolicyAsa*)value);
            }
        }
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Cone
{
    /// <summary>
    /// Public class with no members, in the cone fastener namespace.
    /// </summary>
    public class ConeFastenerModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Cylinder
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class CylinderFastenerModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Sphere
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class SphereFastenerModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Thread
{
    /// <summary>
    /// The thread namespace declares three public classes, none with members.
    /// </summary>
    public class ThreadModel
    {
    }
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class ThreadProfileModel
    {
    }
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class ThreadVariantModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Cone
{
    /// <summary>
    /// Public class with no members; distinct from ConeFastenerModel despite sharing the namespace
    /// name.
    /// </summary>
    public class ConeFastenerDetailModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.Cylinder
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class CylinderFastenerDetailModel
    {
    }
}
namespace belleLix.AutomotiveFeature.Fastener.TBolt
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class TBoltFastenerModel
    {
    }
}
namespace belleLix.AutomotiveFeature.FlushAndGap.Gap
{
    /// <summary>
    /// GapSourceA declares only two nested public classes, each empty; B, C and D repeat the same
    /// pattern, so there are four distinct ExtractFromMultilines types, told apart only by their
    /// enclosing class.
    /// </summary>
    public class GapSourceA
    {
        /// <summary>
        /// Referred to as GapSourceA.ExtractFromMultilines; it is a different type from the
        /// same-named class in GapSourceB.
        /// </summary>
        public class ExtractFromMultilines { }
        /// <summary>
        /// Empty nested sibling of ExtractFromMultilines.
        /// </summary>
        public class ExtractFromMeshOrPointCloud { }
    }
    /// <summary>
    /// Same two nested empty classes as GapSourceA.
    /// </summary>
    public class GapSourceB
    {
        /// <summary>
        /// GapSourceB.ExtractFromMultilines; no members.
        /// </summary>
        public class ExtractFromMultilines { }
        /// <summary>
        /// GapSourceB.ExtractFromMeshOrPointCloud; no members.
        /// </summary>
        public class ExtractFromMeshOrPointCloud { }
    }
    /// <summary>
    /// Same pattern as GapSourceA and GapSourceB.
    /// </summary>
    public class GapSourceC
    {
        /// <summary>
        /// GapSourceC.ExtractFromMultilines; no members.
        /// </summary>
        public class ExtractFromMultilines { }
        /// <summary>
        /// GapSourceC.ExtractFromMeshOrPointCloud; no members.
        /// </summary>
        public class ExtractFromMeshOrPointCloud { }
    }
    /// <summary>
    /// Last of the four gap source classes, with the same nested pair.
    /// </summary>
    public class GapSourceD
    {
        /// <summary>
        /// GapSourceD.ExtractFromMultilines; no members.
        /// </summary>
        public class ExtractFromMultilines { }
        /// <summary>
        /// GapSourceD.ExtractFromMeshOrPointCloud; no members.
        /// </summary>
        public class ExtractFromMeshOrPointCloud { }
    }
}
namespace belleLix.IO.Line
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MultilineIoModel
    {
    }
    /// <summary>
    /// Public class with no members; it holds no collection despite the Set suffix.
    /// </summary>
    public class MultilineIoModelSet
    {
    }
}
namespace belleLix.IO.Surface
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class SurfaceIoModel
    {
    }
}
namespace belleLix.Algo.Approximation
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMedianLineBetweenMultilines
    {
    }
}
namespace PointCloud.Algo.Approximation
{

    /// <summary>
    /// Scope for the median line; its 16-byte Input is the smallest here after MeshExplode's 8-byte
    /// Input.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MedianLineBetweenMultilines
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output handled as PointCloud.Data.Line.Multiline instead of an eastl type.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MedianLineBetweenMultilines.Output* target, MedianLineBetweenMultilines.Output* source)
            {
                // A null target means no call; otherwise both pointers go to Module1.vif.
                if (target != null)
                {
                    // Only this Output reaches Module1.vif; both pointers are viewed as Multiline.
                    Module1.vif((PointCloud.Data.Line.Multiline*)target, (PointCloud.Data.Line.Multiline*)source);
                }
            }

            /// <summary>
            /// No null guard before the call.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MedianLineBetweenMultilines.Output* value)
            {
                // Module1.qqf is reached only from here, with the Output viewed as a Multiline.
                Module1.qqf((PointCloud.Data.Line.Multiline*)value);
            }
        }
    }
}
namespace belleLix.Algo.Fusion
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMergeMeshes
    {
    }
}
namespace PointCloud.Algo.Fusion
{
    using System;

    /// <summary>
    /// Scope for merging meshes: a 40-byte Input (five longs) and a 32-byte Output.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MergeMeshes
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 32-byte Output with Release only and no Assign.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MergeMeshes.Output* value)
            {
                // Module1.loo takes the Output as eastl.EastlTextureMesh; MeshExplode.Output,
                // which is 24 bytes, reaches the same call, so loo receives blocks of 32 and 24
                // bytes.
                Module1.loo((eastl.EastlTextureMesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Fusion
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMergeMultilines
    {
    }
}
namespace belleLix.Algo.Reconstruction
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMesh3D
    {
    }
}
namespace belleLix.Algo.Analysis
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshCloudDensity
    {
    }
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshCloudRMSE
    {
    }
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshCubature
    {
    }
    /// <summary>
    /// Public class with no members; the sized curvature layouts live in the internal MeshCurvature
    /// struct.
    /// </summary>
    public class MMeshCurvature
    {
    }
}
namespace PointCloud.Algo.Analysis
{

    /// <summary>
    /// Scope holding three layouts, VertexCurvature at 64 bytes (eight longs), Input at 32 and
    /// Output at 88; only Output has methods.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshCurvature
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
        public struct VertexCurvature
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 32-byte Input with one named long, leaving 24 unnamed bytes.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 88 bytes, the same size as eastl.CurvatureData; Release forwards to the same
        /// Module1.ppl, so the two sizes have to stay equal.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshCurvature.Output* value)
            {
                // The cast to eastl.CurvatureData lets both Release methods converge on one
                // Module1.ppl call.
                Module1.ppl((eastl.CurvatureData*)value);
            }
        }
    }
}

namespace eastl
{
    using System;
    using PointCloud.Algo.Analysis;

    /// <summary>
    /// eastl.CurvatureData: 88 bytes with one named long, matching MeshCurvature.Output so that the
    /// cast there reads the same block.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct CurvatureData
    {
        // Instance Fields
        private long ValueCls;

        // Static Methods
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Release(CurvatureData* value)
        {
            // The pointer is already a CurvatureData pointer, so no cast is needed; it is not
            // tested for null.
            Module1.ppl(value);
        }
    }
}
namespace belleLix.Algo.Section
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshCylindricSection
    {
    }
}
namespace PointCloud.Algo.Section
{

    /// <summary>
    /// Scope for the cylindrical section; its 104-byte Input (13 longs) shares the largest Input
    /// size here with MeshRadialSection.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshCylindricSection
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104)]
        [System.CLSCompliant(false)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on the Module1.vgg and Module1.lgc pair.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshCylindricSection.Output* target, MeshCylindricSection.Output* source)
            {
                // A null target skips the call.
                if (target != null)
                {
                    // Reinterpreted as eastl.EastlRecordOne, as in
                    // IntersectionBetweenMeshes.Output.Assign.
                    Module1.vgg((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source);
                }
            }

            /// <summary>
            /// Release has no null test.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshCylindricSection.Output* value)
            {
                // Routed to Module1.lgc with the same cast as Assign.
                Module1.lgc((eastl.EastlRecordOne*)value);
            }
        }
    }
}
namespace belleLix.Algo.Segmentation
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshExplode
    {
    }
}
namespace PointCloud.Algo.Segmentation
{
    using System;
    using eastl;

    /// <summary>
    /// Scope for exploding a mesh; Input Size = 8 equals the single long, so unlike the other
    /// Inputs it has no unnamed bytes.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshExplode
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output with Assign through Module1.vgk and Release through Module1.loo.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshExplode.Output* target, MeshExplode.Output* source)
            {
                // A null target means nothing is called.
                if (target != null)
                {
                    // Module1.vgk is reached only from here, with both pointers viewed as
                    // EastlTextureMesh.
                    Module1.vgk((EastlTextureMesh*)target, (EastlTextureMesh*)source);
                }
            }

            /// <summary>
            /// No null guard before the call.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshExplode.Output* value)
            {
                // Shares Module1.loo with the 32-byte MergeMeshes.Output.
                Module1.loo((EastlTextureMesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Analysis
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshFloorFlatness
    {
    }
}
namespace belleLix.Algo.Reconstruction
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshFromContours
    {
    }
}
namespace PointCloud.Algo.Reconstruction
{
    using PointCloud.Data.Surface;

    /// <summary>
    /// Scope for building a mesh from contours; Input and Output are both 24 bytes.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshFromContours
    {
        // Types

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output viewed as PointCloud.Data.Surface.Mesh, the same pair qqx and qqh used by
        /// MeshFromMultilines, MeshMeshInspection and MeshOffset.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshFromContours.Output* target, MeshFromContours.Output* source)
            {
                // Only target is tested; null skips the call.
                if (target != null)
                {
                    // Both pointers are reinterpreted as Mesh for Module1.qqx.
                    Module1.qqx((Mesh*)target, (Mesh*)source);
                }
            }

            /// <summary>
            /// No null test before the call.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshFromContours.Output* value)
            {
                // Routed to Module1.qqh through the Mesh cast.
                Module1.qqh((Mesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Reconstruction
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshFromMultilines
    {
    }
}
namespace PointCloud.Algo.Reconstruction
{

    /// <summary>
    /// Scope with a 72-byte Input carrying UnsafeValueType and a 24-byte Mesh-backed Output.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshFromMultilines
    {
        // Types

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// Same Mesh layout and Module1 routines as MeshFromContours.Output.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshFromMultilines.Output* target, MeshFromMultilines.Output* source)
            {
                // A null target is a no-op.
                if (target != null)
                {
                    // Full namespace name on the cast, but the same Mesh type and the same qqx
                    // call as the other Mesh-backed Outputs.
                    Module1.qqx((PointCloud.Data.Surface.Mesh*)target, (PointCloud.Data.Surface.Mesh*)source);
                }
            }

            /// <summary>
            /// No null guard.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshFromMultilines.Output* value)
            {
                // Routed to Module1.qqh.
                Module1.qqh((PointCloud.Data.Surface.Mesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Inspection
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshMeshInspection
    {
    }
}
namespace PointCloud.Algo.Inspection
{
    using System;
    using PointCloud.Data.Surface;

    /// <summary>
    /// Scope whose 72-byte Input is paired with a Mesh-backed Output.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshMeshInspection
    {
        // Types

        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on the qqx and qqh pair.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshMeshInspection.Output* target, MeshMeshInspection.Output* source)
            {
                // Skips the call when target is null.
                if (target != null)
                {
                    // Viewed as Mesh for Module1.qqx.
                    Module1.qqx((Mesh*)target, (Mesh*)source);
                }
            }

            /// <summary>
            /// Release forwards without a test.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshMeshInspection.Output* value)
            {
                // Routed to Module1.qqh.
                Module1.qqh((Mesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Analysis
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshMeshRMSE
    {
    }
}
namespace belleLix.Algo.Deformation
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshOffset
    {
    }
}
namespace PointCloud.Algo.Deformation
{
    using System;
    using PointCloud.Data;
    using PointCloud.Data.Surface;

    /// <summary>
    /// Scope for the offset; 32-byte Input and Mesh-backed Output.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshOffset
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on the Mesh routines.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshOffset.Output* target, MeshOffset.Output* source)
            {
                // Null target means no call.
                if (target != null)
                {
                    // Both pointers are cast to Mesh for Module1.qqx.
                    Module1.qqx((Mesh*)target, (Mesh*)source);
                }
            }

            /// <summary>
            /// No null guard.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshOffset.Output* value)
            {
                // Routed to Module1.qqh.
                Module1.qqh((Mesh*)value);
            }
        }
    }
}
namespace belleLix.Algo.Section
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshPipeSection
    {
    }
}
namespace PointCloud.Algo.Section
{
    using eastl;

    /// <summary>
    /// Scope for the pipe section; 48-byte Input (six longs).
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshPipeSection
    {
        // Types

        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on the Module1.vgg and Module1.lgc pair.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshPipeSection.Output* target, MeshPipeSection.Output* source)
            {
                // Skips the call when target is null.
                if (target != null)
                {
                    // Unqualified EastlRecordOne resolves through the using eastl directive above.
                    Module1.vgg((EastlRecordOne*)target, (EastlRecordOne*)source);
                }
            }

            /// <summary>
            /// No null test.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshPipeSection.Output* value)
            {
                // Routed to Module1.lgc.
                Module1.lgc((EastlRecordOne*)value);
            }
        }
    }
}
namespace belleLix.Algo.Section
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshPlaneSection
    {
    }
}
namespace PointCloud.Algo.Section
{

    /// <summary>
    /// Scope for the plane section; 72-byte Input (nine longs).
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshPlaneSection
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on vgg and lgc.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshPlaneSection.Output* target, MeshPlaneSection.Output* source)
            {
                // Null target is a no-op.
                if (target != null)
                {
                    // Reinterpreted as eastl.EastlRecordOne.
                    Module1.vgg((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source);
                }
            }

            /// <summary>
            /// No null guard.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshPlaneSection.Output* value)
            {
                // Routed to Module1.lgc.
                Module1.lgc((eastl.EastlRecordOne*)value);
            }
        }
    }
}
namespace belleLix.Algo.Deformation
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshQuickReduce
    {
    }
}
namespace belleLix.Algo.Section
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshRadialSection
    {
    }
}
namespace PointCloud.Algo.Section
{
    using PointCloud.Data;

    /// <summary>
    /// Scope for the radial section; its 104-byte Input with UnsafeValueType matches
    /// MeshCylindricSection.Input.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshRadialSection
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 104)]
        [System.CLSCompliant(false)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24-byte Output on vgg and lgc.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshRadialSection.Output* target, MeshRadialSection.Output* source)
            {
                // Skips the call when target is null.
                if (target != null)
                {
                    // Reinterpreted as eastl.EastlRecordOne for Module1.vgg.
                    Module1.vgg((eastl.EastlRecordOne*)target, (eastl.EastlRecordOne*)source);
                }
            }

            /// <summary>
            /// No null test.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshRadialSection.Output* value)
            {
                // Routed to Module1.lgc.
                Module1.lgc((eastl.EastlRecordOne*)value);
            }
        }
    }
}
namespace belleLix.Algo.Section
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshSectionAlongMultiline
    {
    }
}
namespace PointCloud.Algo.Section
{
    using System;
    using eastl;

    /// <summary>
    /// Scope with a 56-byte Input (seven longs) and a 96-byte Output, the largest Output here.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshSectionAlongMultiline
    {
        // Types

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }

        /// <summary>
        /// 96 bytes; Assign and Release pass this Output pointer to Module1 uncast, so Module1.ptu
        /// and Module1.pts accept this type directly.
        /// </summary>
        [System.CLSCompliant(false)]
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 96)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshSectionAlongMultiline.Output* target, MeshSectionAlongMultiline.Output* source)
            {
                // Only target is tested; null skips the call.
                if (target != null)
                {
                    // No cast: the Output pointers go to Module1.ptu as they are.
                    Module1.ptu(target, source);
                }
            }

            /// <summary>
            /// No null guard.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Release(MeshSectionAlongMultiline.Output* value)
            {
                // Passed uncast to Module1.pts.
                Module1.pts(value);
            }
        }
    }
}
namespace eastl
{
    using System;
    using PointCloud.Algo.Section;

    /// <summary>
    /// eastl.SectionAlongMultilineData is 24 bytes with its own pair, ptw and ptx, separate from
    /// the ptu and pts used by the 96-byte Output.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct SectionAlongMultilineData
    {
        // Instance Fields
        private long ValueCls;

        // Static Methods
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Assign(SectionAlongMultilineData* target, SectionAlongMultilineData* source)
        {
            // A null target skips the call.
            if (target != null)
            {
                // Both pointers go uncast to Module1.ptw.
                Module1.ptw(target, source);
            }
        }

        /// <summary>
        /// No null test.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Release(SectionAlongMultilineData* value)
        {
            // Passed uncast to Module1.ptx.
            Module1.ptx(value);
        }
    }
}
namespace belleLix.Algo.Segmentation
{
    /// <summary>
    /// Public class with no members.
    /// </summary>
    public class MMeshSegmentation
    {
    }
}
namespace PointCloud.Algo.Segmentation
{

    /// <summary>
    /// Scope with Region at 40 bytes, Input at 64 with UnsafeValueType, and Output at 24; Output
    /// has Assign but no Release.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct MeshSegmentation
    {
        // Types

        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
        public struct Region
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 64-byte Input, room for eight longs.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
        public struct Input
        {

            // Instance Fields
            private long ValueCls;
        }


        /// <summary>
        /// 24 bytes, the same size as eastl.SegmentationData, which Assign casts to.
        /// </summary>
        [System.Runtime.CompilerServices.NativeCppClass]
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        public struct Output
        {

            // Instance Fields
            private long ValueCls;

            // Static Methods
            [System.Runtime.CompilerServices.SpecialName]
            public unsafe static void Assign(MeshSegmentation.Output* target, MeshSegmentation.Output* source)
            {
                // Null target means no call.
                if (target != null)
                {
                    // Both pointers are cast to eastl.SegmentationData for Module1.pwp, the call
                    // that SegmentationData.Assign also makes.
                    Module1.pwp((eastl.SegmentationData*)target, (eastl.SegmentationData*)source);
                }
            }
        }
    }
}
namespace eastl
{
    using System;
    using PointCloud.Algo.Segmentation;

    /// <summary>
    /// eastl.SegmentationData: 24 bytes with Assign only; its size matches MeshSegmentation.Output.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct SegmentationData
    {
        // Instance Fields
        private long ValueCls;

        // Static Methods
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void Assign(SegmentationData* target, SegmentationData* source)
        {
            // A null target skips the call.
            if (target != null)
            {
                // Already typed, so the pointers go uncast to Module1.pwp.
                Module1.pwp(target, source);
            }
        }
    }
}
