/*
 * Chooses a label factory for a tolerance and, for multi-selections, decides whether one label can
 * stand for all selected items or the multiple-values watermark must be shown.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance.Label;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Helpers
{
    public static class ToleranceLabelBuilder
    {
        /// <summary>
        /// Label for a missing tolerance, made from the two infinity markers below.
        /// </summary>
        static internal readonly string NoTolerance = "-∞ / +∞";
        public const string MinusInfinity = "-∞";
        public const string PlusInfinity = "+∞";

        public static IToleranceLabelFactory GetLabelFactory(IHighTolerance tolerance,
                                                             IConvertDoubleToDisplayString d)
        {
            // Case order matters: an object that is both IToleranceSettings and
            // IToleranceDeviation gets the settings factory, and deviations never reach
            // ToleranceLabelFactory, whose label method throws for them.
            switch(tolerance)
            {
                case IToleranceSettings t: return new ToleranceSettingsLabelFactory(t, d);
                case IToleranceDeviation deviation: return new ToleranceDeviationLabelFactory(deviation, d);
                default: return new ToleranceLabelFactory(tolerance, d);
            }
        }

        public static string GetToleranceString(IHighTolerance tolerance, IConvertDoubleToDisplayString displayFactory)
        {
            // A null tolerance yields "-∞ / +∞" without creating a factory.
            if(tolerance == null)
            {
                return NoTolerance;
            }
            return GetLabelFactory(tolerance, displayFactory).CreateToleranceLabel();
        }

        public static string GetMultiToleranceDeviationString(IToleranceDeviationDisplayMultiFactory multiFactory)
        {
            // Each display property is created and refreshed so that its RepresentsDifferentValues
            // reflects the current selection, and all four must agree before one label is built.
            var upper = RefreshableExtensions.CreateRefreshableAndRefresh<IDoubleDisplayValue>(multiFactory.CreateUpperDisplayProperty());
            var lower = RefreshableExtensions.CreateRefreshableAndRefresh<IDoubleDisplayValue>(multiFactory.CreateLowerDisplayProperty());
            var useUpper = RefreshableExtensions.CreateRefreshableAndRefresh<IBoolValue>(multiFactory.CreateUseUpperDisplayProperty());
            var useLower = RefreshableExtensions.CreateRefreshableAndRefresh<IBoolValue>(multiFactory.CreateUseLowerDisplayProperty());

            if(upper.RepresentsDifferentValues ||
               lower.RepresentsDifferentValues ||
               useUpper.RepresentsDifferentValues ||
               useLower.RepresentsDifferentValues)
            {
                return DisplayProperty.MultipleWatermark;
            }

            // With all values equal, the first factory's tolerance stands for the whole selection,
            // so Factories must hold at least one entry.
            return GetToleranceString(multiFactory.Factories[0].ToleranceProvider.GetTolerance(), multiFactory.DoubleDisplayFactory);
        }

        public static string GetMultiToleranceString(IToleranceDisplayMultiFactory multiFactory)
        {
            switch(multiFactory)
            {
                case IToleranceDeviationDisplayMultiFactory deviation:
                    return GetMultiToleranceDeviationString(deviation);
            }

            // Multi factories that are not deviation factories compare only the upper value before
            // falling back to the first factory's tolerance.
            if(RefreshableExtensions.CreateRefreshableAndRefresh<IDoubleDisplayValue>(multiFactory.CreateUpperDisplayProperty()).RepresentsDifferentValues)
            {
                return DisplayProperty.MultipleWatermark;
            }

            return GetToleranceString(multiFactory.Factories[0].ToleranceProvider.GetTolerance(), multiFactory.DoubleDisplayFactory);
        }
    }
}
