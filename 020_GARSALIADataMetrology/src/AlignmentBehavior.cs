using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Holds the result of all alignment operations
    /// </summary>
    [Blur("AlignmentBehavior", 0)]
    public abstract partial class AlignmentBehavior : IBlurSerializable
    {
        //======================================
        //==   General Alignment Properties   ==
        //======================================

        public AlignmentSettingsBase Settings { get; set; }

        /// <summary>Descriptive Name to show to user</summary>
        public abstract string DescriptiveName { get; }

        //============================
        //==   Protected Variables  ==
        //============================

        protected List<VectorGroupItem> errorVectors = new List<VectorGroupItem>();

        public AlignmentBehavior()
        {
        }

        /// <summary>
        /// Write order is the read order in the protected constructor: Settings first, then
        /// errorVectors; changing one side without the other breaks saved files.
        /// </summary>
        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(Settings);
            s.WriteObjects(errorVectors);
        }

        protected AlignmentBehavior(BlurSerializer s)
        {
            // Restores state from a stream written by Serialize; the cast fails if the first
            // stored object is not AlignmentSettingsBase.
            Settings = (AlignmentSettingsBase)s.ReadObject();
            errorVectors = s.ReadObjectList<VectorGroupItem>();
        }

        //===========================
        //==   Public Functions    ==
        //===========================

        /// <summary>
        /// Performs the alignment operation
        /// </summary>
        /// <param name="computeInfo"></param>
        /// <returns>Returns a tuple of the scaling transform, the instrument-indexed dictionary of transforms, and an error message (if unsuccessful; null if success)</returns>
        public virtual (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment(ComputeInformation computeInfo, Alignment a)
        {
            // Default alignment produces no transforms and no error message.
            return (null, null, null);
        }

        /// <summary>
        /// Put your results in the vector groups and statistics in toy.stats 
        /// Do not call Complete, the framework does that
        /// </summary>
        public virtual void PrepareResults()
        {
        }

        public virtual List<List<int>> GetOutlierIndices(MetrologyBuilding bld, Alignment align, List<Cloud> inputClouds, double outlierThreshold)
        {
            // Null means this alignment reports no outliers; callers must handle null rather than
            // an empty list.
            return null;
        }

        /// <summary>
        /// The base alignment behavior creates the nominal and actual input buckets, a vector group
        /// and statistics container.
        /// Since not every alignment will use these, override this and do not call base
        /// </summary>
        public virtual void MakeInputContainers(Alignment align)
        {
            // The containers are fetched or added, so repeated calls do not duplicate them. The
            // commands fill the nominal and actual buckets right after the alignment is added.
            align.GetNominalInputBucket(true);
            align.GetActualInputBucket(true);
            align.GetPrescribedChildsToyOrAdd(PrescribedChild.Statistics);
            align.GetPrescribedChildsToyOrAdd(PrescribedChild.VectorGroup);
        }

        public virtual void OnVectorGroupOptionEnabled(Alignment align)
        {
        }

        protected void MakeVectorGroupIfNeeded(Alignment align)
        {
            // Reset first so a disabled output leaves the flag false rather than a value from an
            // earlier run.
            align.madeAVectorGroup = false;
            // Settings must be non-null here; output is skipped when the vector group option is
            // off.
            if (!Settings.GetMakeOutput(PrescribedChild.VectorGroup)) return;

            var v = align.GetVectorGroupOrAdd();
            // The group gets the errorVectors list filled by the alignment, so PrepareResults
            // overrides should fill it before calling this.
            v.SetVectors(errorVectors);
            align.madeAVectorGroup = true;
        }
        
    }
}
