using valradex.Data.Line;
using valradex.Math;
using valradex.Point;
using valradex.Algo.MultilineToolbox;
using NativeUInt = System.UInt32;
using NativeDouble = System.Double;
using NativeAlgoGeomMultiline = valradex.Data.Line.IMMultiline;
using System.Collections.Generic;

namespace valradex.Algo.MultilineToolbox
{
    /// <summary>
    /// Sets the order in which loops are removed when self-intersections are repaired.
    /// </summary>
    public enum MRepairAutoIntersectionPolicy
    {
        /// <summary>
        /// Loops are removed in the order of their vertices along the line.
        /// </summary>
        PolicySuppressInVertexOrder,
        /// <summary>
        /// The shortest loops are removed first.
        /// </summary>
        PolicySuppressSmallLoopsFirst,
        /// <summary>
        /// The longest loops are removed first. This is the default for RepairAutoIntersections.
        /// </summary>
        PolicySuppressLongLoopsFirst
    };
}

namespace valradex.Algo
{
    /// <summary>
    /// Analysis and repair of polylines (multilines). Methods that take both iMli and oMli write
    /// their result into oMli.
    /// </summary>
    public interface IMMultilineToolboxStatic
    {
        /// <summary>
        /// iTol is the distance under which two segments are treated as intersecting.
        /// </summary>
        bool IsAutoIntersecting(IMMultiline iMli, NativeDouble iTol);

        /// <summary>
        /// Returns the intersections as curvilinear coordinates along the line, written into the
        /// ref array.
        /// </summary>
        bool ComputeAutoIntersections(IMMultiline iMli, ref NativeDouble[] oCurvilinearAutoIntersCoords, NativeDouble iTol);
        /// <summary>
        /// Search a polyline's self-intersections.
        /// </summary>
        /// <param name="iMli">Polyline</param>
        /// <param name="oPointsAutoInters">Computed self intersections</param>
        /// <param name="iTol">Tolerance</param>
        /// <returns>true is there are some</returns>
        bool ComputeAutoIntersections(IMMultiline iMli, ref MGPointT<NativeDouble>[] oPointsAutoInters, NativeDouble iTol);

        /// <summary>
        /// Fix the polyline's self-intersections.
        /// </summary>
        /// <remarks>If the polyline contains an intersection the pending sequence will be removed.
        /// The intersecting point will be modified for ensuring topological consistency.
        /// If the resultant 3d polyline is the one of the input polyline, the output is not set to true (false). 
        /// </remarks>
        /// <param name="iMli">Input polyline to be fixed</param>
        /// <param name="oMli">Resultant polyline</param>
        /// <param name="iThreshold">Angular threshold used for false intersections found in complex geometry</param>
        /// <param name="iTol">Tolerance</param>
        /// <param name="iPolicy">Suppression policy.</param>
        /// <returns>the number of repaired intersection (2 contours are repaired from a same depth)</returns>
        uint RepairAutoIntersections(IMMultiline iMli, IMMultiline oMli, NativeDouble iThreshold, NativeDouble iTol, MRepairAutoIntersectionPolicy iPolicy = MRepairAutoIntersectionPolicy.PolicySuppressLongLoopsFirst);

        /// <summary>
        /// Compress a multiline 3d from undesirable small lines and small loops 3d.
        /// </summary>
        /// <param name="iMli"></param>
        /// <param name="oMli"></param>
        /// <param name="iTol"></param>
        /// <returns>The number of suppressed points</returns>
        uint SuppressSmallLines(IMMultiline iMli, IMMultiline oMli, NativeDouble iTol);

        /// <summary>
        /// Compute the mean distance between 2 vertices along the polyline
        /// </summary>
        /// <param name="iMli">A polyline 3d</param>
        /// <returns>the mean distance</returns>
        NativeDouble ComputeMeanDistance(IMMultiline iMli);

        /// <summary>
        /// Center of inertia of the polyline vertices.
        /// </summary>
        MGPointT<NativeDouble> ComputeInertiaCenter(IMMultiline iMli);

        /// <summary>
        /// Compute the curvilinear distance between two vertices of the multiline
        /// </summary>
        /// <param name="id1">A sommet d'indice 1</param>
        /// <param name="id2">L'indice d'un sommet situé avant id1 le long de la multiligne</param>
        /// <param name="iDistAtVertex1">La distance curviligne au sommet d'indice id1</param>
        /// <returns>La distance curviligne du sommet id1 au sommet id2</returns>
        NativeDouble ComputeCurvilinearDistance(IMMultiline iMli, uint id1, uint id2, NativeDouble iDistAtVertex1 = 0);

        /// <summary>
        /// Return the nearest vertex's indice of a multiline.
        /// </summary>
        /// <param name="iMli">A multiline</param>
        /// <param name="iPt">A point</param>
        /// <returns>Return the nearest vertex's indice from the given point.</returns>
        uint GetNearestVertexIdOnMultiLine(IMMultiline iMli, MGPointT<NativeDouble> iPt);

        /// <summary>
        /// Returns true if the two line strings have the same orientation
        /// </summary>
        /// <param name="iMli1"></param>
        /// <param name="iMli2" ></param>
        /// <returns></returns>
        bool HaveSameOrientation(IMMultiline iMli1, IMMultiline iMli2);

        /// <summary>
        /// Return all characteristic points of a multiline
        /// </summary>
        /// <param name="iMli"></param>
        /// <param name="oCharacteristicPoints" >The indices of all characteristic points</param>
        /// <returns>True if some points were found</returns>
        bool ComputeCharacteristicPoints(IMMultiline iMli, ref uint[] oCharacteristicPoints);

        /// <summary>
        /// Compute the clutoid point of a multiline
        /// </summary>
        /// <param name="iMli"></param>
        /// <param name="iSagMin"></param>
        /// <param name="oCharacteristicPoints"></param>
        /// <returns>True if some points were found</returns>
        bool ComputeCharacteristicPoints(IMMultiline iMli, NativeDouble iSagMin, ref uint[] oCharacteristicPoints);

        /// <summary>
        /// Return a sub curve of the current curve. The sub curve is a curve composed of all vertices of the current (not included the first and last points).
        /// </summary>
        /// <param name="iMli"></param>
        /// <param name="iPtStart"></param>
        /// <param name="iPtEnd"></param>
        /// <param name="iRevert"></param>
        /// <returns></returns>
        IMMultiline GetSubCurve(IMMultiline iMli, MGPointT<NativeDouble> iPtStart, MGPointT<NativeDouble> iPtEnd, bool iRevert = false);

        /// <summary>
        /// Resample the multiline with a approximative uniform distance.
        /// </summary>
        /// <param name="iMli">input multiline</param>
        /// <param name="iMeanDistance">Max distance between two vertices</param>
        /// <returns>The new multiline</returns>
        IMMultiline ResampleCurve(IMMultiline iMli, NativeDouble iMeanDistance);

        /// <summary>
        /// Compute the multiline's circularity
        /// </summary>
        /// <param name="iMultiline"></param>
        /// <returns>Circularity value</returns>
        NativeDouble ComputeCircularity(IMMultiline iMultiline);

        /// <summary>
        /// Test is a multline is coplanar with another one
        /// </summary>
        /// <param name="iMultiline1"></param>
        /// <param name="iMultiline2"></param>
        /// <returns></returns>
        bool AreCoplanar(IMMultiline iMultiline1, IMMultiline iMultiline2);

        /// <summary>
        /// Extract linear centroid from multiline
        /// </summary>
        /// <param name="iMultiline">Input multiline</param>
        /// <param name="oCentroidPoint">Extracted centroid point</param>
        /// <returns>True if the extraction is done, else false</returns>
        bool ExtractLinearCentroid(IMMultiline iMultiline, ref MGPointT<NativeDouble> oCentroidPoint);

        /// <summary>
        /// Remove all identical segments from a multiline
        /// </summary>
        /// <param name="iMultiline">Input multiline</param>
        /// <returns>Resulted multiline</returns>
        IList<IMMultiline> RemoveIdenticalSegments(IMMultiline iMultiline);
    }
}
