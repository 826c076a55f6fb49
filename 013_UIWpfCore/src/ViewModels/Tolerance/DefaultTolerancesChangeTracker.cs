/*
 * Registers the properties of the default tolerances named in RegisterForToleranceChanges with a
 * ChangeTracker. The static RegisterForChanges builds a short-lived instance and walks the
 * defaults once; every registration goes to the supplied ChangeTracker, and the instance is not
 * returned. Each helper passes one object and a list of property names. The two settings helpers
 * also descend into their user-defined tolerance and their general tolerance settings.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;
using UI.BusinessLogic;
using UI.Interfaces.Data;

namespace UI.WpfCore.ViewModels.Tolerance
{
    public class DefaultTolerancesChangeTracker
    {
        private readonly ChangeTracker _changeTracker;
        private readonly IDefaultTolerances _defaultTolerances;

        public static void RegisterForChanges(ChangeTracker changeTracker, IDefaultTolerances defaultTolerances)
        {
            var tracker = new DefaultTolerancesChangeTracker(changeTracker, defaultTolerances);
            tracker.RegisterForToleranceChanges();
        }

        /// <summary>
        /// The constructor is protected, so code outside the class hierarchy registers through the
        /// static method.
        /// </summary>
        protected DefaultTolerancesChangeTracker(ChangeTracker changeTracker, IDefaultTolerances defaultTolerances)
        {
            _changeTracker = changeTracker;
            _defaultTolerances = defaultTolerances;
        }

        private void RegisterForToleranceChanges()
        {
            TrackToleranceDeviation(_defaultTolerances.FeatureFit);
            TrackToleranceDeviation(_defaultTolerances.Alignment);
            TrackToleranceDeviation(_defaultTolerances.DriftCheck);
            TrackToleranceDeviation(_defaultTolerances.AutoMeasure);

            // Form and position is typed as ISetHighTolerance, and only its Upper is watched.
            TrackTolerance(_defaultTolerances.FormAndPosition);

            TrackToleranceDeviationSettings(_defaultTolerances.LinearDimensions);
            TrackToleranceDeviationSettings(_defaultTolerances.AngularDimensions);
            TrackToleranceDeviationSettings(_defaultTolerances.ExternalRadiusAndChamferHeights);

            TrackFormAndPositionToleranceSettings(_defaultTolerances.Perpendicularity);
            TrackFormAndPositionToleranceSettings(_defaultTolerances.Runout);
            TrackFormAndPositionToleranceSettings(_defaultTolerances.StraightnessAndFlatness);
            TrackFormAndPositionToleranceSettings(_defaultTolerances.Symmetry);

        }

        private void TrackToleranceDeviation(ISetToleranceDeviation deviation)
        {
            // Watches both limits and the two flags that switch them on, four names in all.
            _changeTracker.RegisterForChanges(deviation, new List<string> { nameof(ISetToleranceDeviation.Upper), nameof(ISetToleranceDeviation.Lower), nameof(ISetToleranceDeviation.UseUpper), nameof(ISetToleranceDeviation.UseLower) });
        }

        private void TrackTolerance(ISetHighTolerance tolerance)
        {
            _changeTracker.RegisterForChanges(tolerance, new List<string> { nameof(ISetHighTolerance.Upper) });
        }

        private void TrackToleranceDeviationSettings(ToleranceDeviationSettings tolerance)
        {
            // nameof on the closed generic yields just "ToleranceDefinedBy". The settings object,
            // its user-defined deviation and its general settings are registered separately, so
            // each such setting makes three RegisterForChanges calls.
            _changeTracker.RegisterForChanges(tolerance, new List<string> { nameof(ToleranceSettingsBase<IToleranceDeviation, ISetToleranceDeviation>.ToleranceDefinedBy) });
            TrackToleranceDeviation(tolerance.UserDefinedTolerance);
            TrackGeneralToleranceSettings(tolerance);
        }

        private void TrackFormAndPositionToleranceSettings(FormAndPositionToleranceSettings tolerance)
        {
            _changeTracker.RegisterForChanges(tolerance, new List<string> { nameof(FormAndPositionToleranceSettings.ToleranceDefinedBy) });
            // Unlike the deviation settings, only Upper is registered on this user-defined
            // tolerance.
            _changeTracker.RegisterForChanges(tolerance.UserDefinedTolerance, new List<string> { nameof(ISetHighTolerance.Upper) });
            TrackGeneralToleranceSettings(tolerance);
        }

        private void TrackGeneralToleranceSettings(GARSALIA.Core.Tolerance.IToleranceSettings tolerance)
        {
            // Watches the class and table choices on the general settings of whichever settings
            // object either helper passes in.
            var generalSettings =tolerance.GeneralToleranceSettings;
            _changeTracker.RegisterForChanges(generalSettings, new List<string>()
            {
                nameof(GARSALIA.Core.Tolerance.IGeneralToleranceSettings.ToleranceClass),
                nameof(GARSALIA.Core.Tolerance.IGeneralToleranceSettings.ToleranceTable)
            });
        }
    }
}
