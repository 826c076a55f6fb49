/*
 * Provides shared read-only lists of prescribed-child tags and maps each tag to its context,
 * either Actual or Nominal.
 */
using System.Collections.Generic;

namespace GARSALIA.Data.Framework {

    public static class PrescribedChildHelper {
        /// <summary>
        /// Shared instances, so callers needing an empty tag list or a single tag do not allocate a
        /// new one.
        /// </summary>
        public static readonly IReadOnlyList<PrescribedChild> None = new List<PrescribedChild>();
        public static readonly IReadOnlyList<PrescribedChild> Contributors = new List<PrescribedChild> {
            PrescribedChild.Contributors
        };
        public static readonly IReadOnlyList<PrescribedChild> Inputs = new List<PrescribedChild> {
            PrescribedChild.Inputs
        };
        public static readonly IReadOnlyList<PrescribedChild> Actual = new List<PrescribedChild> {
            PrescribedChild.Actual
        };

        /// <summary>
        /// Only the five tags in the second group map to Nominal. Every other value, whether listed
        /// in the first group or not named in any case, falls through to Actual at the end. The
        /// first group therefore states its result explicitly but would get the same answer without
        /// it.
        /// </summary>
        public static PrescribedChildContext GetPrescribedChildContext(this PrescribedChild pc) {
            switch (pc) {
                case PrescribedChild.Unprescribed:
                case PrescribedChild.Inputs:
                case PrescribedChild.Actual:
                case PrescribedChild.Mesh:
                case PrescribedChild.FixFocalPlaneXForm:
                case PrescribedChild.XRay:
                case PrescribedChild.Environment:
                case PrescribedChild.ContainedBy:
                case PrescribedChild.VertexCloud:
                case PrescribedChild.CloudSlice:
                case PrescribedChild.FilteredCloud:
                case PrescribedChild.Moving:
                case PrescribedChild.ActivePlayList:
                case PrescribedChild.RingBandCloud:
                case PrescribedChild.BestFitPointsCloud:
                case PrescribedChild.FeatureExtractionMesh:
                case PrescribedChild.Context:
                case PrescribedChild.PreviewMesh:
                    return PrescribedChildContext.Actual;
                case PrescribedChild.Nominal:
                case PrescribedChild.FrameOfReference:
                case PrescribedChild.ComputedNominal:
                case PrescribedChild.FilterGeometry:
                case PrescribedChild.Fixed:
                    return PrescribedChildContext.Nominal;
            }
            return PrescribedChildContext.Actual;
        }
    }
}
