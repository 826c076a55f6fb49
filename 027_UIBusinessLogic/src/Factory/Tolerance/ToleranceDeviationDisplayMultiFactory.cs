/*
 * Combines several single deviation factories so that one set of display properties and commands
 * edits all their tolerances together. Value properties merge each factory's own property, and
 * boolean toggles are wrapped in MultiBoolValue. Set commands are issued once over the full list
 * of providers. The first factory supplies the shared double-display factory and the base of the
 * symmetric property.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.Tolerance.TrackChanges;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class ToleranceDeviationDisplayMultiFactory : IToleranceDeviationDisplayMultiFactory
    {
        private readonly IFacade _facade;

        public ToleranceDeviationDisplayMultiFactory(IFacade facade, List<IToleranceDeviationDisplaySingleFactory> factories)
        {
            _facade = facade;
            Factories = factories;
            // An empty list throws ArgumentOutOfRangeException here, so at least one factory is
            // required.
            DoubleDisplayFactory = Factories[0].DoubleDisplayFactory;
        }

        /// <summary>
        /// Rebuilt on every access, in the same order as Factories.
        /// </summary>
        private List<ISetToleranceDeviationProvider> ToleranceProviders => Factories.Select(t => t.ToleranceProvider).ToList();

        /// <summary>
        /// True only when every factory allows a lower limit, so a single high-only tolerance makes
        /// it false for the whole group.
        /// </summary>
        public bool AllowLowTolerance => Factories.All(t => t.AllowLowTolerance);

        public IDoubleDisplayTolFactory DoubleDisplayFactory { get; }

        #region Create Property

        public ICommandBase CreateSetToleranceCommand(IHighTolerance newTolerance) => new SetToleranceCommand(_facade, ToleranceProviders.Cast<ISetToleranceProvider>().ToList(), newTolerance, true);

        /// <summary>
        /// Tolerances are collected at call time, and only those implementing
        /// INotifyPropertyChanged are watched.
        /// </summary>
        public IDisposable CreateListenerForToleranceChanges(Action onEventFired) => new ToleranceChangedListener(onEventFired, ToleranceProviders.GetTolerances().OfType<INotifyPropertyChanged>().ToArray());

        public IDoubleDisplayValue CreateLowerDisplayProperty() => CreateMultiDisplayProp(Factories.Select(c => c.CreateLowerDisplayProperty()));

        public IDoubleDisplayValue CreateUpperDisplayProperty() => CreateMultiDisplayProp(Factories.Select(c => c.CreateUpperDisplayProperty()));

        /// <summary>
        /// The cast holds for BoolValue results such as ToleranceDeviationDisplayFactory returns;
        /// any other IBoolValue would throw InvalidCastException.
        /// </summary>
        public IBoolValue CreateUseLowerDisplayProperty() => new MultiBoolValue(_facade, Factories.Select(s => (BoolValue)s.CreateUseLowerDisplayProperty()), Factories, () => _facade.CriteriaPanelViewModel);

        public IBoolValue CreateUseUpperDisplayProperty() => new MultiBoolValue(_facade, Factories.Select(s => (BoolValue)s.CreateUseUpperDisplayProperty()), Factories, () => _facade.CriteriaPanelViewModel);

        [CanBeNull]
        public IDoubleDisplayValue CreateSymmetricValueDisplayProperty()
            => Factories[0].CreateSymmetricValueDisplayProperty().SetVisibilityCheck(() => AllowLowTolerance).
            SetCommandWhenChanged(newVal =>
            {
                var newTol = SetToleranceDeviation.CreateSymmetric(newVal);
                return CreateSetToleranceCommand(newTol);
            });

        #endregion Create Property

        public string GetToleranceStringInDisplayUnits() => ToleranceLabelBuilder.GetMultiToleranceDeviationString(this);

        private IDoubleDisplayValue CreateMultiDisplayProp(IEnumerable<IDoubleDisplayValue> displayProperties) => DoubleDisplayFactory.CreateMultiDisplayValue(displayProperties);

        public IObjectChangedTracker GetToleranceChangedTracker() => new MultiObjectChangedTracker(new List<ICheckIfToleranceChanges>(Factories));

        public List<IToleranceDeviationDisplaySingleFactory> Factories { get; }
        /// <summary>
        /// Returns a new list copy on each access, so adding to it leaves Factories unchanged.
        /// </summary>
        List<IToleranceDisplaySingleFactory> IToleranceDisplayMultiFactory.Factories => new List<IToleranceDisplaySingleFactory>(Factories);
    }
}
