/*
 * Holds the cross-section parameters and the deviation tolerance, with defaults, copying and
 * binary read and write. The tolerance stays null until SetupTolerances fills it from the
 * feature-fit default, or until Set or deserialization supplies one. The owning analysis reads
 * these values and fills in the voxel size.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    [Blur(1)]
    public class CrossSectionAnalysisSettings : IBlurSerializable, ISetupTolerances, IToleranceProvider<ISetToleranceDeviation>
    {
        /// <summary>
        /// Can be null until SetupTolerances, Set or deserialization supplies it, so GetTolerance
        /// can return null before then.
        /// </summary>
        private SetToleranceDeviation Tolerance;

        public double SectionThickness;
        public double AutoRejectionSigma;
        public double SectionVoxelSize;
        public int MaxPointCountPerSection;
        public bool IgnoreEdgeProjections;

        public CrossSectionAnalysisSettings()
        {
            SectionThickness = 0.015;
            AutoRejectionSigma = 3;
            // -1 means "not set"; the owning analysis replaces any negative value with the
            // building's default voxel size when it is attached.
            SectionVoxelSize = -1;
            MaxPointCountPerSection = 5_000;
            IgnoreEdgeProjections = false;
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(Tolerance);

            s.Write(SectionThickness);
            s.Write(AutoRejectionSigma);
            s.Write(SectionVoxelSize);
            s.Write(MaxPointCountPerSection);
            s.Write(IgnoreEdgeProjections);
        }

        /// <summary>
        /// Fields are read in the order Serialize writes them. Saves with a schema below 1 lack the
        /// edge-projection flag, so it is set to false.
        /// </summary>
        protected CrossSectionAnalysisSettings(BlurSerializer s)
        {
            int schema = s.GetSavedSchema(typeof(CrossSectionAnalysisSettings));
            Tolerance = (SetToleranceDeviation)s.ReadObject();

            SectionThickness = s.ReadDouble();
            AutoRejectionSigma = s.ReadDouble();
            SectionVoxelSize = s.ReadDouble();
            MaxPointCountPerSection = s.ReadInt();
            if (schema >= 1)
                IgnoreEdgeProjections = s.ReadBool();
            else
                IgnoreEdgeProjections = false;
        }

        public CrossSectionAnalysisSettings(CrossSectionAnalysisSettings source)
        {
            Set(source);
        }

        /// <summary>
        /// When this instance already has a tolerance, the source's tolerance is copied into it.
        /// Otherwise a new copy is made, but only if the source has one.
        /// </summary>
        private void Set(CrossSectionAnalysisSettings source)
        {
            SectionThickness = source.SectionThickness;
            AutoRejectionSigma = source.AutoRejectionSigma;
            if (Tolerance != null)
                Tolerance.Set(source.Tolerance);
            else if (source.Tolerance != null)
                Tolerance = new SetToleranceDeviation(source.Tolerance);
            MaxPointCountPerSection = source.MaxPointCountPerSection;
            SectionVoxelSize = source.SectionVoxelSize;
            IgnoreEdgeProjections = source.IgnoreEdgeProjections;
        }

        #region Color and Tolerance
        public void SetupTolerances(IDefaultTolerances defaultTolerances)
        {
            // Only fills an unset tolerance, so a value that was already copied or loaded is kept.
            if (Tolerance != null) return;
            Tolerance = new SetToleranceDeviation(defaultTolerances.FeatureFit);
        }

        public ISetToleranceDeviation GetTolerance()
        {
            return Tolerance;
        }
        #endregion Color and Tolerance
    }
}
