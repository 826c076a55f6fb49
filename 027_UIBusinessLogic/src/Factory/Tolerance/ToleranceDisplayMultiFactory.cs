/*
 * Groups several single high-only tolerance factories so their upper limits are shown as one
 * combined value and set together. The first factory supplies the shared double-display factory.
 * Tracking merges each factory's change check, and a set command is built over every provider at
 * once.
 */
using GARSALIA.Core;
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
    public class ToleranceDisplayMultiFactory : IToleranceDisplayMultiFactory
    {
        private readonly IFacade _facade;

        public ToleranceDisplayMultiFactory(IFacade facade, List<IToleranceDisplaySingleFactory> factories)
        {
            _facade = facade;
            Factories = factories;
            // Indexing the first element requires a non-empty list; an empty one throws
            // ArgumentOutOfRangeException.
            DoubleDisplayFactory = Factories[0].DoubleDisplayFactory;
        }

        #region Properties

        /// <summary>
        /// Recomputed from Factories on each access, so commands and listeners see the providers in
        /// factory order.
        /// </summary>
        private List<ISetToleranceProvider> ToleranceProviders => Factories.Select(t => t.ToleranceProvider).ToList();

        #endregion Properties

        public string GetToleranceStringInDisplayUnits()
            => ToleranceLabelBuilder.GetMultiToleranceString(this);

        public IObjectChangedTracker GetToleranceChangedTracker()
            => new MultiObjectChangedTracker(new List<ICheckIfToleranceChanges>(Factories));

        #region Create Property

        public IDoubleDisplayValue CreateUpperDisplayProperty()
            => CreateMultiDisplayProp(Factories.Select(c => c.CreateUpperDisplayProperty()));

        public IDoubleDisplayTolFactory DoubleDisplayFactory { get; }

        private IDoubleDisplayValue CreateMultiDisplayProp(IEnumerable<IDoubleDisplayValue> displayProperties)
            => DoubleDisplayFactory.CreateMultiDisplayValue(displayProperties);

        public IDisposable CreateListenerForToleranceChanges(Action onEventFired)
            => new ToleranceChangedListener(onEventFired, ToleranceProviders.GetTolerances().OfType<INotifyPropertyChanged>().ToArray());

        public ICommandBase CreateSetToleranceCommand(IHighTolerance newTolerance)
            => new SetToleranceCommand(_facade, ToleranceProviders, newTolerance, true);

        #endregion Create Property

        public List<IToleranceDisplaySingleFactory> Factories { get; }
    }
}
