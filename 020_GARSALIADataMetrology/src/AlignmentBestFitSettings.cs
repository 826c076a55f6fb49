/*
 * Holds best-fit alignment settings on top of the base alignment settings: a match tolerance, an
 * input-order flag and an RMS error limit. Serialize writes the base part and then these three
 * fields. The reading constructor reads them back in that same order, and copying goes through
 * Set.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("AlignmentBestFitSettings", 2)]
    public class AlignmentBestFitSettings : AlignmentSettingsBase
    {
        public double AutoCorrespondMatchTolerance = 0.25;
        public bool MatchByInputOrder;	// no auto-correspond, just take the points as input
        public double MaxAllowableRmsError = 0.5;


        #region Serialize

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // The write order must match the read order in the protected constructor.
            s.Write(AutoCorrespondMatchTolerance);
            s.Write(MatchByInputOrder);
            s.Write(MaxAllowableRmsError);
        }

        protected AlignmentBestFitSettings(BlurSerializer s)
            : base(s)
        {
            int schema = s.GetSavedSchema<AlignmentBestFitSettings>(this);
            AutoCorrespondMatchTolerance = s.ReadDouble();
            // Data saved under schema 0 holds only the tolerance, so MatchByInputOrder stays false
            // and MaxAllowableRmsError keeps 0.5.
            if (schema > 0)
            {
                MatchByInputOrder = s.ReadBool();
            }
            if (schema > 1)
            {
                MaxAllowableRmsError = s.ReadDouble();
            }
        } 
        #endregion // Serialize

        public AlignmentBestFitSettings() { }

        public AlignmentBestFitSettings(AlignmentBestFitSettings source)
        {
            Set(source);
        }

        public void Set(AlignmentBestFitSettings source)
        {
            base.Set(source);
            AutoCorrespondMatchTolerance = source.AutoCorrespondMatchTolerance;
            MatchByInputOrder = source.MatchByInputOrder;
            MaxAllowableRmsError = source.MaxAllowableRmsError;
        }
    }
}
