/*
 * Records how one contributor fared in a weighted summary calculation: whether it was valid, its
 * linear and angular fit results, the weight applied, and its cubby/toy pair. Serialize writes
 * these in a fixed order that the protected constructor reads back in the same order. Data saved
 * before schema 1 stored the weight in an older type, which is converted on read.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// This simple class allows us to keep track of which contributors were used in which iterations of the WeightedSummaryResults calc
    /// </summary>
    [Blur("ResidualContributorSummary", 1)]
    public class ResidualContributorSummary : IBlurSerializable
    {
        public ResidualContributorSummary(CubbyToyPair residContrib)
        {
            this.ResidualCubbyToyPair = residContrib;
        }

        /// <summary>
        /// The write order here must match the read order in the serializing constructor, or later
        /// fields are read into the wrong slots.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(IsValid);
            s.Write(SummaryResultsLinear);
            s.Write(SummaryResultsAngular);
            s.Write(WeightUsed);
            s.Write(ResidualCubbyToyPair);
        }

        protected ResidualContributorSummary(BlurSerializer s)
        {
            IsValid = s.ReadBool();
            SummaryResultsLinear = (GARSALIA.Fitting.FitResults)s.ReadObject();
            SummaryResultsAngular = (GARSALIA.Fitting.FitResults)s.ReadObject();
            // Schema 0 data holds the old weight type, so it is converted here and WeightUsed
            // always ends up as the new type.
            if (s.GetSavedSchema<ResidualContributorSummary>(this) < 1)
            {
                var oldWeight = (WeightToyLinearAngular_Old)s.ReadObject();
                WeightUsed = oldWeight.ConvertToNewWeightValue();
            }
            else
            {
                WeightUsed = (WeightLinearAngularValue)s.ReadObject();
            }
            ResidualCubbyToyPair = (CubbyToyPair)s.ReadObject();
        }

        /// <summary>
        /// When the pair has no toy, Strings.Name is returned instead.
        /// </summary>
        public string Name { get { return ResidualCubbyToyPair.toy?.Name ?? Strings.Name; } }

        /// <summary>
        /// Set to true if the summary worked, otherwaise it was not a valid contributor for some reason
        /// </summary>
        public bool IsValid;
        public GARSALIA.Fitting.FitResults SummaryResultsLinear;
        public GARSALIA.Fitting.FitResults SummaryResultsAngular;
        public WeightLinearAngularValue WeightUsed { get; set; }

        public CubbyToyPair ResidualCubbyToyPair { get; private set; }


        public override string ToString()
        {
            return String.Format("{0}, Valid {1}, Linear: {2}, Angular: {3}, Weight: {4}",
                Name, IsValid, SummaryResultsLinear, SummaryResultsAngular, WeightUsed);
        }
    }


}
