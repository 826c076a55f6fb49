/*
 * Represents one instrument in a network alignment as a set of solver variables: a correction
 * transform, DeltaTrans, applied on top of a fixed copy of the instrument's original pose. The
 * variables are the translation and rotation of DeltaTrans, plus scale when VaryScale is set.
 * InstrumentToWorld combines the correction with the original pose, and the instrument's
 * measurements use it to place their points in world space.
 */
namespace GARSALIA.Fitting
{
    using System.Collections.Generic;
    using GARSALIA.Core;
    public class NetworkAlignmentInstrument : IVariables
    {
        public string Name;
        /// <summary>
        /// Starts as a default transform, so before any solve InstrumentToWorld is the original
        /// pose multiplied by that default.
        /// </summary>
        public NScalingTransform DeltaTrans = new NScalingTransform();
        public bool VaryScale;
        public double PerturbLength = 0.0001;
        public double PerturbAngle = 0.0001;
        public double PerturbScale = 0.0001;
        private readonly NetworkAlignmentSolver Network;
        public List<NetworkAlignmentMeasurement> Measurements = new List<NetworkAlignmentMeasurement>();
        public NetworkAlignmentUncertaintyProfile UncertaintyProfile;
        public object SourceInstrumentObject;
        public NScalingTransform OriginalInstrumentToWorld = new NScalingTransform();
        public NetworkAlignmentInstrument(NetworkAlignmentSolver net, string name, NScalingTransform instToWorld, NetworkAlignmentUncertaintyProfile uncertainty, object sourceInst)
        {
            Name = name;
            // Copied, so later changes to the caller's transform do not move this instrument's
            // base pose.
            OriginalInstrumentToWorld = instToWorld.MakeCopy();
            SourceInstrumentObject = sourceInst;
            Network = net;
            UncertaintyProfile = uncertainty;
        }

        public NScalingTransform InstrumentToWorld
        {
            get
            {
                // The correction is applied on the left of the original pose, and the product is
                // then normalized.
                NScalingTransform val = DeltaTrans * OriginalInstrumentToWorld;
                val.Normalize();
                return val;
            }
        }

        public void AddMeasurement(string name, NVector3 measInInst, object sourceMeas)
        {
            Measurements.Add(new NetworkAlignmentMeasurement(this, measInInst, name, sourceMeas));
        }

        /// <summary>
        /// A shared value taken from the owning solver; measurements use it as the target for their
        /// per-axis weighting.
        /// </summary>
        public double AverageMeasurementComponentUncertainty
        {
            get
            {
                return Network.AverageMeasurementComponentUncertainty;
            }
        }
        public int GetXVariableCount()
        {
            if (!VaryScale)
            {
                return 6;
            }

            return 7;
        }

        public double[] GetXVariablePerturbationValues()
        {
            List<double> perturbs = new List<double>()
            {
                PerturbLength,
                PerturbLength,
                PerturbLength,
                PerturbAngle,
                PerturbAngle,
                PerturbAngle,
            };
            if (VaryScale)
            {
                perturbs.Add(PerturbScale);
            }

            return perturbs.ToArray();
        }

        /// <summary>
        /// Reads from a copy with its scale removed first, giving the layout that SetFromXVariables
        /// consumes: x, y, z, rX, rY, rZ, then scale only when VaryScale is set.
        /// </summary>
        public double[] GetXVariables()
        {
            NScalingTransform transTemp = DeltaTrans.MakeCopy();
            double scaleTemp = transTemp.RemoveScale();
            NVector3 tempPos = transTemp.GetTranslation();
            NAngleVector tempEular = transTemp.GetRotation();
            List<double> d = new List<double>()
            {
                tempPos.x,
                tempPos.y,
                tempPos.z,
                tempEular.rX,
                tempEular.rY,
                tempEular.rZ,
            };
            if (VaryScale)
            {
                d.Add(scaleTemp);
            }
            return d.ToArray();
        }

        /// <summary>
        /// Builds a new transform instead of editing DeltaTrans. With VaryScale off, x[6] is never
        /// read and no scale is inserted.
        /// </summary>
        public void SetFromXVariables(double[] x)
        {
            NScalingTransform newTrans = new NScalingTransform();
            NVector3 newPos = new NVector3(x[0], x[1], x[2]);
            newTrans.SetTranslation(ref newPos);
            newTrans.SetRotation(new NAngleVector(x[3], x[4], x[5]));
            if (this.VaryScale)
            {
                newTrans.InsertScale(x[6]);
            }
            this.DeltaTrans = newTrans;
        }
    }
}
