/*
 * Declares the table of callbacks that native code uses to ask the managed side, feature by
 * feature, whether data exists and to fetch points, planes, closest-point results and a message
 * string. The Has delegates report availability as a byte. The Get, Find and Length delegates that
 * follow each one return a value or fill their output arguments.
 */
using System.Runtime.InteropServices;

namespace Garrolor.GDT
{
    /// <summary>
    /// Table of callbacks the native engine calls to pull data from an IDataProvider. Passed by
    /// reference; each delegate field is marshalled as a function pointer. Flags are bytes (1 =
    /// true).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct GarrolorGDT_GetFromAbstractClasses
    {
        /// <summary>
        /// Cdecl is set on each of the six delegate types, so the native caller must invoke these
        /// function pointers with that calling convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate byte HasData(ulong featureID);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void GetPoints(ulong featureID, ref long out_numberOfPoints, ref IntPtr out_points);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void GetPlane(ulong featureID, IntPtr out_plane);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FindClosest(ulong featureID, long in_numberOfPoints, IntPtr in_targetPoints, IntPtr out_pointsAndNormals);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate ulong GetLength(ulong featureID);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void GetMessage(ulong featureID, IntPtr out_messageBuffer, ulong bufferLength);

        /// <summary>
        /// Sequential layout keeps these fields in declared order. Reordering, adding or removing
        /// one shifts the offsets native code reads. The delegate instances must also stay
        /// referenced for as long as native code may call them.
        /// </summary>
        public HasData hasSurfaceData;
        public GetPoints getSurfaceData;
        public HasData hasPreresolvedCentroids;
        public GetPoints getPreresolvedCentroids;
        public HasData hasSamplePlane;
        public GetPlane getNominalSamplePlane;
        public GetPlane getMeasuredSamplePlane;
        public HasData hasNominalSurfaceData;
        public GetPoints getNominalSurfaceData;
        public FindClosest findClosestNominalSurfacePointsAndVectors;
        public HasData hasResolvedShape;
        public GetLength getResolvedShapeMessageLength;
        public GetMessage getResolvedShapeMessage;
        public HasData hasKnownCircularCrossSections;
        public GetPoints getKnownCircularCrossSections;
        public HasData hasKnown2DLineCrossSections;
        public GetPoints getKnown2DLineCrossSections;
    }
}
