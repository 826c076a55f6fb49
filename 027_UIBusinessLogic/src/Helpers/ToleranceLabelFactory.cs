/*
 * Turns a tolerance into its label text. The plain factory shows only the upper value, while the
 * settings factory shows the class name for an invalid active tolerance and otherwise hands the
 * active tolerance back to ToleranceLabelBuilder for a fresh factory choice.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Helpers
{
    public class ToleranceLabelFactory : IToleranceLabelFactory
    {
        private readonly IHighTolerance _tolerance;
        private readonly IConvertDoubleToDisplayString _doubleDisplayFactory;

        public ToleranceLabelFactory(IHighTolerance tolerance, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            this._tolerance = tolerance;
            this._doubleDisplayFactory = doubleDisplayFactory;
        }

        public string CreateToleranceLabel()
        {
            switch(this._tolerance)
            {
                // Deviations need both bounds and are labelled by ToleranceDeviationLabelFactory,
                // so reaching here with one throws.
                case IToleranceDeviation:
                    throw new InvalidOperationException();
                default:
                    return this._doubleDisplayFactory.ConvertValueToDisplay(this._tolerance.Upper);
            }
        }
    }

    public class ToleranceSettingsLabelFactory : IToleranceLabelFactory
    {
        private readonly IToleranceSettings _tolerance;
        private readonly IConvertDoubleToDisplayString _doubleDisplayFactory;

        public ToleranceSettingsLabelFactory(IToleranceSettings tolerance, IConvertDoubleToDisplayString doubleDisplayFactory)
        {
            this._tolerance = tolerance;
            this._doubleDisplayFactory = doubleDisplayFactory;
        }

        public string CreateToleranceLabel()
        {
            var tolerance = this._tolerance.ActiveTolerance;
            // When the table helper rejects the active tolerance, the general settings' tolerance
            // class is shown in place of numbers.
            if (GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.
                    ToleranceFromNominalValue.ToleranceFromTableHelper.
                    ToleranceFromTableHelper.IsInvalidTolerance(tolerance))
            {
                return this._tolerance.GeneralToleranceSettings.ToleranceClass;
            }

            // If the active tolerance is itself IToleranceSettings, this routes to another
            // ToleranceSettingsLabelFactory.
            return ToleranceLabelBuilder.GetLabelFactory(tolerance, this._doubleDisplayFactory).CreateToleranceLabel();
        }
    }
}
