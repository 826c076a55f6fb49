/*
 * Builds the tolerance, measured deviation and nominal labels for a GDT dimension check directly
 * from its CriteriaGDT, converting values with the supplied display converter.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Tolerance.Label;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class GdtDimensionCheckToleranceLabelFactory : IGdtLabelFactory
    {
        private readonly CriteriaGDT _criteriaGDT;
        private readonly IConvertDoubleToDisplayString _doubleDisplayFactory;

        public GdtDimensionCheckToleranceLabelFactory(CriteriaGDT criteriaGDT, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            _criteriaGDT = criteriaGDT;
            _doubleDisplayFactory = doubleDisplayFactory;
        }

        /// <summary>
        /// Values are read from the criterion on each call, not cached.
        /// </summary>
        public string CreateToleranceLabel() 
            => ToleranceLabelBuilder.GetToleranceString(_criteriaGDT.GetTolerance(), _doubleDisplayFactory);

        /// <summary>
        /// A missing measured deviation is passed on as null, so how it renders is left to the
        /// converter.
        /// </summary>
        public string CreateMeasuredDeviationLabel() 
            => _doubleDisplayFactory.ConvertValueToDisplay(_criteriaGDT.Results.HasMeasuredDeviation(out var measuredDeviation) ? measuredDeviation : null); 

        public string CreateNominalLabel() => _doubleDisplayFactory.ConvertValueToDisplay(_criteriaGDT.Nominal);
    }
}
