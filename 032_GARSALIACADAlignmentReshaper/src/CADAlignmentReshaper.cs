/*
 * Adapts mesh and point-cloud alignment requests to a ReshaperAlignment engine and packs its
 * outputs into CADAlignmentResults. The cloud-to-mesh and mesh-to-mesh entry points convert their
 * inputs to engine geometry, run the shared private DoMeshAlignment, then dispose that geometry.
 * The cloud-to-cloud and multi-scan calls pass their point lists straight to the engine. The
 * single-pair paths read RMS, average, max and count from slots 1, 3, 5 and 7 of an eight-entry
 * residual array. Exceptions thrown by the alignment calls are logged and returned as a result
 * with Success false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GARSALIA.Core;
using valradex.Data;
using valradex.Data.Cloud;
using GARSALIA.Logging;
using GARSALIA.Reshaper.Common;

namespace GARSALIA.CADAlignment.Reshaper
{
    using System.Composition;

    /// <summary>
    /// Exported as a shared composition part, so every importer of ICADAlignment in a container
    /// receives the same stateless instance.
    /// </summary>
    [Export(typeof(ICADAlignment))]
    [Shared]
    class CADAlignmentReshaper : ICADAlignment
    {
        static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CADAlignmentReshaper");

        public CADAlignmentResults DoCloudToMeshAlignment(CancellationToken cancelToken, 
            NMesh referenceMesh, List<NVector3> points, List<NVector3f> directions, 
            double offSurfaceFilterForPreciseAlign, double surfaceOffset, int repeatCount,
            bool preciseResults, bool DoInterialAlignFirst = true)
        {
            // Conversion uses CancellationToken.None, so only the alignment step below observes
            // the caller's token.
            valradex.Data.Surface.IMGPolyhedron referenceDrep = Operations.ConvertNMeshToPoly(referenceMesh, CancellationToken.None);
            IMGCloud measuredCloud = Operations.ConvertCloudToReshaper(points, directions, 1d).Convert();

            // With a null folder, DoMeshAlignment writes no parameter log and passes no debug
            // folder to the engine.
            var actualFolderPath = null as string;

            CADAlignmentResults result = DoMeshAlignment(cancelToken, measuredCloud, referenceDrep, offSurfaceFilterForPreciseAlign, surfaceOffset, repeatCount, DoInterialAlignFirst, debugFolderPath: actualFolderPath);

            var residuals = new double[8];
            // The non-short-circuit & means CloudToCADEvaluation runs even when preciseResults is
            // false. Its residuals replace the alignment statistics only when both operands are
            // true, and this happens whatever result.Success holds.
            if (preciseResults & ReshaperAlignment.CloudToCADEvaluation(measuredCloud, referenceDrep, residuals, offSurfaceFilterForPreciseAlign))
            {
                result.Rms = residuals[1];
                result.Avg = residuals[3];
                result.Max = residuals[5];
                result.Count = (int)residuals[7];
            }

            // Both converted objects are owned here and released once alignment and evaluation
            // have finished with them.
            referenceDrep?.Dispose();
            measuredCloud.Dispose();

            return result;
        }

        public CADAlignmentResults DoMeshToMeshAlignment(CancellationToken cancelToken, 
            NMesh measuredMesh, NMesh referenceMesh, double offSurfaceFilterForPreciseAlign, 
            double surfaceOffset, int repeatCount, bool DoInterialAlignFirst = true)
        {
            valradex.Data.Surface.IMGPolyhedron measuredDrep = Operations.ConvertNMeshToPoly(measuredMesh, CancellationToken.None);
            valradex.Data.Surface.IMGPolyhedron referenceDrep = Operations.ConvertNMeshToPoly(referenceMesh, CancellationToken.None);

            var actualFolderPath = null as string;

            CADAlignmentResults result = DoMeshAlignment(cancelToken, measuredDrep, referenceDrep, offSurfaceFilterForPreciseAlign, surfaceOffset, repeatCount, DoInterialAlignFirst, debugFolderPath: actualFolderPath);

            measuredDrep?.Dispose();
            referenceDrep?.Dispose();

            return result;
        }

        /// <summary>
        /// Taking IMGComp lets one routine serve both polyhedron and cloud measured inputs. It
        /// returns Success false for a null input, an engine failure or a caught exception.
        /// </summary>
        CADAlignmentResults DoMeshAlignment(CancellationToken cancelToken, IMGComp measuredInput, 
            IMGComp referenceInput, double offSurfaceFilterForPreciseAlign, 
            double surfaceOffset, int repeatCount, bool DoInterialAlignFirst = true, string debugFolderPath = null)
        {
            var result = new CADAlignmentResults{ Success = false };
            if (measuredInput == null || referenceInput == null)
                return result;

            var Alignment = new ReshaperAlignment();

            try
            {
                var residuals = new double[8];
                NScalingTransform trans = new NScalingTransform();

                if (debugFolderPath != null)
                {
                    // Records the run parameters in log.txt inside the debug folder, replacing any
                    // earlier file. The same folder is also handed to the engine.
                    File.WriteAllLines(Path.Combine(debugFolderPath,"log.txt"), new List<string>
                    {
                        $"offSurfaceFilterForPreciseAlign={offSurfaceFilterForPreciseAlign}",
                        $"surfaceOffset={surfaceOffset}",
                        $"repeatCount={repeatCount}",
                        $"DoInterialAlignFirst={DoInterialAlignFirst}"
                    });
                }

                // The engine fills trans with the computed transform and writes the eight residual
                // slots. When it returns false, the result keeps Success false and carries no
                // transform.
                if (!Alignment.MeshAlignment(measuredInput, referenceInput, trans, 
                    offSurfaceFilterForPreciseAlign, surfaceOffset, repeatCount, residuals, DoInterialAlignFirst, cancelToken, debugFolderPath))
                    return result;

                result.Success = true;
                result.Result = trans;

                // Dumps all eight slots at debug level, including the even slots that are not
                // copied into the result.
                for (int i = 0; i < 8; ++i)
                    logger.Debug($"(RSH)             Residuals {i} = {residuals[i]}");

                result.Rms = residuals[1];
                result.Avg = residuals[3];
                result.Max = residuals[5];
                // Slot 7 holds the count as a double and is truncated to an int.
                result.Count = (int)residuals[7];
                return result;
            }
            catch (Exception e)
            {
                // Whatever transform was computed is discarded, and the caller sees only Success
                // false.
                logger.Error($"CAUGHT: CADAlignmentResults DoCloudToCADAlignment: {e}");
                result.Success = false;
                return result;
            }
        }

        public CADAlignmentResults DoCloudToCloudAlignment(CancellationToken cancelToken, List<NVector3> refPoints, List<NVector3> movePoints, double offSurfaceFilterForPreciseAlign, double probeRadius)
        {
            CADAlignmentResults result = new CADAlignmentResults();
            if (refPoints == null || movePoints == null)
                return result;

            var Alignment = new ReshaperAlignment();

            try
            {
                var residuals = new double[8];
                NScalingTransform trans = new NScalingTransform();

                if (!Alignment.DoCloudToCloudAlignment(refPoints, movePoints, trans,
                    offSurfaceFilterForPreciseAlign, probeRadius, residuals, cancelToken))
                    return result;

                result.Success = true;
                result.Result = trans;

                for (int i = 0; i < 8; ++i)
                    logger.Debug($"(RSH)             Residuals {i} = {residuals[i]}");

                result.Rms = residuals[1];
                result.Avg = residuals[3];
                result.Max = residuals[5];
                // Count here is the total of both input lists rather than a residual slot, so 1000
                // reference and 800 moving points give 1800.
                result.Count = refPoints.Count + movePoints.Count;
                return result;
            }
            catch (Exception e)
            {
                logger.Error($"CAUGHT: CADAlignmentResults DoCloudToCloudAlignment: {e}");
                result.Success = false;
                return result;
            }
        }

        public CADAlignmentResults DoMultiScanAlignment(CancellationToken cancelToken, List<NVector3>[] scans, double offSurfaceFilterForPreciseAlign)
        {
            var result = new CADAlignmentResults{ Success = false };
            // The engine uses four residual entries per scan, arranged in blocks of scans.Length:
            // RMS first, then average, then max. With 3 scans the array has 12 entries, and scan
            // 2's average sits at index 5 and its max at index 8.
            int nResiduals = scans.Length * 4;
            var Alignment = new ReshaperAlignment();

            try
            {
                var residuals = new double[nResiduals];

                bool success = Alignment.DoMultiScanAlignment(scans, out List<NScalingTransform> transforms, offSurfaceFilterForPreciseAlign, residuals, cancelToken);
                // The transforms are assigned before success is checked, so the caller gets
                // whatever the engine produced even on failure.
                result.MultiTrans = transforms;
                if (!success)
                    return result;

                for (int i = 1; i < scans.Length; ++i) // residual for first instrument will be 0
                {
                    // Each statistic becomes the largest absolute value across scans 1 onward, so
                    // it reports the worst scan. Count sums the points of those same scans and
                    // excludes the first.
                    result.Rms = Math.Max(result.Rms, Math.Abs(residuals[i]));
                    result.Avg = Math.Max(result.Avg, Math.Abs(residuals[i + scans.Length]));
                    result.Max = Math.Max(result.Max, Math.Abs(residuals[i + scans.Length * 2]));
                    result.Count += scans[i].Count;
                }

                result.Success = true;
                return result;
            }
            catch (Exception e)
            {
                logger.Error($"CAUGHT: CADAlignmentResults DoMultiScanAlignment: {e}");
                result.Success = false;
                return result;
            }
        }
    }
}
