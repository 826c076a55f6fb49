/*
 * Implements IMeasurementPlacement without behavior and is what an InstrumentConnector uses until
 * another placement is assigned. Every notification method is empty. Both placement queries return
 * true with a null parent. MeasurementTarget is null and the offsets are the default of
 * TargetOffsets.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Backplane
{
    public class MeasurementPlacementTestDouble : IMeasurementPlacement
    {
        public bool GetMeasuredPointPlacement(ObservationXyz observation, out Toy parent, out string name)
        {
            parent = null;
            // Every point gets this same name, so names here never tell points apart.
            name = "Default Name";
            return true;
        }

        public void OnPointsTriggered(List<PointToy> triggeredPts)
        {
        }

        public void OnObservationReplaced(TargetToy tgt, Observation oldOb, Observation newOb)
        {
        }

        public TargetOffsets GetMeasuredPointTargetOffsets()
        {
            return default(TargetOffsets);
        }
        public IMeasurementTarget MeasurementTarget => null;

        public void OnBeginProbeScan()
        {
        }

        public void OnEndProbeScan()
        {
        }

        public void OnMeasuredPointPlaced(TargetToy m, bool wasReplaced)
        {
        }

        public void OnProbedCloudPointPlaced(int pointsAdded)
        {
        }

        /// <summary>
        /// This overload and OnImportedGeometryFromFile are not interface members, so callers reach
        /// them only through the concrete type.
        /// </summary>
        public void OnScanPassPlaced(Cloud probedCloud)
        {
        }

        public void OnScanPassPlaced(ScanPassToy passToy)
        {
        }

        public void OnImportedGeometryFromFile(List<Cubby> addedCubbies)
        {
        }

        public bool GetScanPassPlacement(out Toy parent)
        {
            parent = null;
            return true;
        }

        public void SetNewFeatureAsMeasurementTarget(GeometryBehavior behavior, bool createCloudForMeasurementTarget)
        {
        }

        public void SetNewCloudAsMeasurementTarget()
        {
        }

        public void ClearMeasurementTarget()
        {
        }
    }
}
