/*
 * Holds one point measured by an instrument and turns a computed world position into weighted
 * per-axis errors in that measurement's own frame. The world position follows the instrument's
 * current InstrumentToWorld, so it changes as the instrument's variables are updated. The per-axis
 * weights compare the network's average component uncertainty with this measurement's own
 * uncertainty; they are computed on first use and then cached.
 */
namespace GARSALIA.Fitting
{
    using GARSALIA.Core;
    public partial class NetworkAlignmentMeasurement
    {
        public readonly NetworkAlignmentInstrument SourceInstrument;
        public readonly NVector3 MeasuredPointInInstrument;
        public readonly string Name;
        public readonly object SourceMeasurementObject;
        public NetworkAlignmentPoint Point;
        private NTransform MeasurementFrameInInstrument; // defines the x,y,z directions of the measurement CMM in instrument space
        public NVector3 MeasurementUncertaintyInMeasurementFrame;
        /// <summary>
        /// Invalid marks the weights as not yet computed.
        /// </summary>
        private NVector3 measurementComponentWeighting = NVector3.Invalid;
        public NetworkAlignmentMeasurement(NetworkAlignmentInstrument inst, NVector3 measInInst, string name, object sourceMeas)
        {
            SourceInstrument = inst;
            MeasuredPointInInstrument = measInInst;
            Name = name;
            SourceMeasurementObject = sourceMeas;
            PrepareMeasurementForWeighting();
        }

        public NVector3 GetMeasuredPointInWorld()
        {
            return SourceInstrument.InstrumentToWorld * MeasuredPointInInstrument;
        }

        public NVector3 GetWeightedErrorsInMeasurementFrame(NVector3 computedPointInWorld)
        {
            // The computed world point is mapped through the ! of the combined instrument-to-world
            // and measurement-frame transform, and each axis is then scaled by its weight.
            var ret = !(SourceInstrument.InstrumentToWorld * MeasurementFrameInInstrument) * computedPointInWorld;
            var w = MeasurementComponentWeighting;
            return new NVector3(ret.x * w.x, ret.y * w.y, ret.z * w.z);
        }

        /// <summary>
        /// Once computed, the weights are kept, so setting MeasurementUncertaintyInMeasurementFrame
        /// or changing the network average afterwards does not change them.
        /// </summary>
        private NVector3 MeasurementComponentWeighting
        {
            get
            {
                if (!measurementComponentWeighting.IsValid())
                {
                    measurementComponentWeighting = ComputeMeasurementWeighting();
                }
                return measurementComponentWeighting;
            }
        }

        /// <summary>
        /// Each axis weight is the target uncertainty divided by that axis's own uncertainty, and
        /// an axis with zero uncertainty keeps 1. A target of 0.02 with uncertainty (0.01, 0.04, 0)
        /// gives weights (2, 0.5, 1), so the more precise axis counts more.
        /// </summary>
        private NVector3 ComputeMeasurementWeighting()
        {
            NVector3 ret = new NVector3(1, 1, 1);
            double targetUncertaintyPerMeasComponent = SourceInstrument.AverageMeasurementComponentUncertainty;
            if (targetUncertaintyPerMeasComponent == 0.0)
            {
                return ret; // there is no specified uncertainty
            }

            if (!MeasurementUncertaintyInMeasurementFrame.IsValid())
            {
                return ret; // don't adjust the scaling of this measurement
            }

            if (MeasurementUncertaintyInMeasurementFrame.x != 0)
            {
                ret = ret.SetComponent(NVector3.Component.X, targetUncertaintyPerMeasComponent / MeasurementUncertaintyInMeasurementFrame.x);
            }
            if (MeasurementUncertaintyInMeasurementFrame.y != 0)
            {
                ret = ret.SetComponent(NVector3.Component.Y, targetUncertaintyPerMeasComponent / MeasurementUncertaintyInMeasurementFrame.y);
            }
            if (MeasurementUncertaintyInMeasurementFrame.z != 0)
            {
                ret = ret.SetComponent(NVector3.Component.Z, targetUncertaintyPerMeasComponent / MeasurementUncertaintyInMeasurementFrame.z);
            }
            return ret;
        }
    }
}
