/*
 * Builds the display property, set command, change tracker and change listener for a single
 * tolerance that has only an upper limit. The upper value property reads the provider's current
 * tolerance on each access. It turns every edit into a SetToleranceCommand carrying a new
 * HighTolerance.
 */
using GARSALIA.Core;
using System;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.Tolerance.TrackChanges;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class ToleranceDisplayFactory : IToleranceDisplaySingleFactory
    {
        private readonly IFacade _facade;

        public ToleranceDisplayFactory(IFacade facade, ISetToleranceProvider toleranceProvider, IDoubleDisplayTolFactory doubleDisplayFactory)
        {
            _facade = facade;
            ToleranceProvider = toleranceProvider;
            DoubleDisplayFactory = doubleDisplayFactory;
        }
        #region Properties

        public IDoubleDisplayTolFactory DoubleDisplayFactory { get; }

        /// <summary>
        /// Fetched from the provider on each access rather than cached.
        /// </summary>
        private ISetHighTolerance Tolerance => ToleranceProvider.GetTolerance();

        public ISetToleranceProvider ToleranceProvider { get; }

        #endregion Properties

        public string GetToleranceStringInDisplayUnits() => ToleranceLabelBuilder.GetToleranceString(Tolerance, DoubleDisplayFactory);

        public IObjectChangedTracker GetToleranceChangedTracker() => new ToleranceChangedTracker(() => Tolerance);

        public IDoubleDisplayValue CreateUpperDisplayProperty()
            => CreateDisplayProperty(() => PropertyStrings.Set_High_Tolerance, false).SetDataSource(() => Tolerance.Upper).SetMinValue(0).SetCommandWhenChanged(val => GetSetToleranceCommand(new HighTolerance(val)));

        #region Factory Methods

        private IDoubleDisplayValue CreateDisplayProperty(Func<string> label, bool isReadOnly) => DoubleDisplayFactory.CreateDisplayProperty(label, isReadOnly);

        private ICommandBase GetSetToleranceCommand(IHighTolerance newTol) => new SetToleranceCommand(_facade, ToleranceProvider, newTol);

        /// <summary>
        /// Public entry point that takes the same construction path as the display property's
        /// command.
        /// </summary>
        public ICommandBase CreateSetToleranceCommand(IHighTolerance newTolerance) => GetSetToleranceCommand(newTolerance);

        #endregion Factory Methods

        /// <summary>
        /// Reads the tolerance once, so the listener watches the instance that is current at this
        /// call.
        /// </summary>
        public IDisposable CreateListenerForToleranceChanges(Action onEventFired) => new ToleranceChangedListener(onEventFired, Tolerance);
    }
}
