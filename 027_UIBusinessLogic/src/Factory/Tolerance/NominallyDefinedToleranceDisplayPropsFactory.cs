/*
 * Wraps one tolerance-carrying object, through its settings adapter, and exposes its general
 * tolerance settings as UI pieces. These are a selectable tolerance-class property, a change
 * listener, a change tracker, the active tolerance table and whether the tolerance is nominally
 * defined. Instances come only from CanCreate, which succeeds when the adapter builder accepts the
 * factory's tolerance provider. The settings are read through the adapter on every access rather
 * than cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.Tolerance.TrackChanges;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class NominallyDefinedToleranceDisplayPropsFactory : INominallyDefinedToleranceDisplayPropsSingleFactory
    {
        public IToyWithToleranceSettingsAdapter ToyWithTolerance { get; }

        private NominallyDefinedToleranceDisplayPropsFactory(IToyWithToleranceSettingsAdapter toyWithTolerance)
        {
            ToyWithTolerance = toyWithTolerance;
            // GeneralToleranceSettings is evaluated here, so ToyWithTolerance must be assigned
            // first; the nominal-definition check is passed as a delegate and evaluated later.
            ToleranceClassDisplaySettings =
                new ToleranceClassSelectableValueSettings(GeneralToleranceSettings, IsNominallyDefined);
        }

        public static bool CanCreate(IToleranceDisplaySingleFactory factory,
            out INominallyDefinedToleranceDisplayPropsSingleFactory nominallyDefinedDisplayFactory)
        {
            // The out value stays null whenever false is returned.
            nominallyDefinedDisplayFactory = null;
            if (ToyWithToleranceSettingsAdapterBuilder.CanCreateAdapter(factory.ToleranceProvider,
                    out var toyWithToleranceAdapter))
            {
                nominallyDefinedDisplayFactory = new NominallyDefinedToleranceDisplayPropsFactory(toyWithToleranceAdapter);
                return true;
            }

            return false;
        }

        private IGeneralToleranceSettings GeneralToleranceSettings =>
            ToyWithTolerance.GetTolerance().GeneralToleranceSettings;

        public ISelectableValueSettings<string> ToleranceClassDisplaySettings { get; }

        public IDisposable CreateListenerForToleranceChanges(Action onEventFired)
        {
            return new ToleranceChangedListener(onEventFired, GeneralToleranceSettings);
        }

        public ISelectableValue<string> CreateToleranceClassDisplayProperty(IFacade facade)
        {
            // Selecting a class builds a SetToleranceClassCommand that targets only this one
            // adapter.
            return DisplayProperties.SelectableValueBuilder.Create(ToleranceClassDisplaySettings,
                s => GetSetToleranceClassCommand(facade, s, ToyWithTolerance.YieldList()));
        }

        public IToleranceTable ToleranceTable => GeneralToleranceSettings.ToleranceTable;

        public bool? ToleranceIsNominallyDefined => ToyWithTolerance.GetTolerance().IsNominallyDefined();

        /// <summary>
        /// The tracker receives a lambda rather than the current settings, so each evaluation reads
        /// them afresh through the adapter.
        /// </summary>
        public IObjectChangedTracker GetToleranceChangedTracker() =>
            new GeneralToleranceSettingsChangedTracker(() => GeneralToleranceSettings);

        private bool IsNominallyDefined()
        {
            // A null answer counts as not nominally defined.
            return ToleranceIsNominallyDefined.GetValueOrDefault();
        }

        /// <summary>
        /// Shared with the multi factory, which passes all of its adapters.
        /// </summary>
        public static SetToleranceClassCommand GetSetToleranceClassCommand(IFacade facade, string newToleranceClass,
            List<IToyWithToleranceSettingsAdapter> toleranceForToys)
        {
            return new(facade, newToleranceClass, toleranceForToys);
        }
    }
}
