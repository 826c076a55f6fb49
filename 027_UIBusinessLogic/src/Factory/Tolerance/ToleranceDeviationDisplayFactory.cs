/*
 * Builds the display properties, commands, change tracker and change listener for one tolerance
 * deviation with separate lower and upper limits. Every value and command lambda reads the
 * tolerance fresh from the provider. Each edit becomes a SetToleranceCommand carrying a new
 * tolerance derived from the current one. Whether a lower limit is offered depends on whether the
 * current tolerance is the high-only variant.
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
    public class ToleranceDeviationDisplayFactory : IToleranceDeviationDisplaySingleFactory
    {
        internal readonly IFacade _facade;

        public IDoubleDisplayTolFactory DoubleDisplayFactory { get; }
        public ISetToleranceDeviationProvider ToleranceProvider { get; }

        public ToleranceDeviationDisplayFactory(IFacade facade, ISetToleranceDeviationProvider toleranceProvider, IDoubleDisplayTolFactory doubleDisplayFactory)
        {
            _facade = facade;
            ToleranceProvider = toleranceProvider;
            DoubleDisplayFactory = doubleDisplayFactory;
        }

        /// <summary>
        /// Re-read from the provider on every access, so the lambdas below act on the current
        /// tolerance, not the one present when the property was created.
        /// </summary>
        private ISetToleranceDeviation Tolerance => ToleranceProvider.GetTolerance();

        public bool AllowLowTolerance => Tolerance is not SetToleranceDeviationHighOnly;

        public ICommandBase CreateSetToleranceCommand(IHighTolerance newTol) => new SetToleranceCommand(_facade, ToleranceProvider, newTol);
        #region CreateProperty
        /// <summary>
        /// Read once when a display property is built and passed as a plain value, so the minimum
        /// does not follow later changes to AllowLowTolerance. For example, a high-only tolerance
        /// gives a minimum of 0, and any other gives double.MinValue.
        /// </summary>
        private double ToleranceMinValue => AllowLowTolerance ? double.MinValue : 0;

        public IDoubleDisplayValue CreateLowerDisplayProperty()
            => CreateDisplayProperty(() => PropertyStrings.Set_Low_Tolerance, false).SetDataSource(() => Tolerance.Lower)
                .SetEnabledCheck(() => Tolerance.UseLower).SetMinValue(ToleranceMinValue).SetCommandWhenChanged(val => CreateSetToleranceCommand(Tolerance.NewSetLow(val)));

        public IDoubleDisplayValue CreateUpperDisplayProperty()
            => CreateDisplayProperty(() => PropertyStrings.Set_High_Tolerance, false).SetDataSource(() => Tolerance.Upper).SetEnabledCheck(() => Tolerance.UseUpper).SetMinValue(ToleranceMinValue)
                .SetCommandWhenChanged(val => CreateSetToleranceCommand(Tolerance.NewSetHigh(val)));

        public IBoolValue CreateUseLowerDisplayProperty()
            => new BoolValue(() => Strings.Low, DisplayPropertyTooltip.None) { DataSource = () => Tolerance.UseLower, CommandWhenChanged = val => CreateSetToleranceCommand(Tolerance.NewSetUseLow(val)), VisibilityCheck = () => AllowLowTolerance };

        /// <summary>
        /// When a lower limit is not allowed, the label delegate yields null instead of the High
        /// text. Unlike the lower checkbox, this one has no visibility check.
        /// </summary>
        public IBoolValue CreateUseUpperDisplayProperty()
            => new BoolValue(() => AllowLowTolerance ? Strings.High : null, DisplayPropertyTooltip.None) { DataSource = () => Tolerance.UseUpper, CommandWhenChanged = val => CreateSetToleranceCommand(Tolerance.NewSetUseHigh(val)) };

        /// <summary>
        /// The data source yields null, so the field carries no current value. Entering a number
        /// replaces the whole tolerance with a SymmetricDeviation of that value.
        /// </summary>
        public IDoubleDisplayValue CreateSymmetricValueDisplayProperty()
            => CreateSymmetricDisplay(() => XamlStrings.Set_Symmetric, false).SetDataSource(() => null).SetCommandWhenChanged(GetSetSymmetricCommand).SetVisibilityCheck(() => AllowLowTolerance);

        #endregion CreateProperty

        public IObjectChangedTracker GetToleranceChangedTracker() => new ToleranceChangedTracker(() => Tolerance);

        private ICommandBase GetSetSymmetricCommand(double newVal)
        {
            var newTol = new SymmetricDeviation(newVal);
            return CreateSetToleranceCommand(newTol);
        }

        public string GetToleranceStringInDisplayUnits() => ToleranceLabelBuilder.GetToleranceString(Tolerance, DoubleDisplayFactory);

        private IDoubleDisplayValue CreateSymmetricDisplay(Func<string> label, bool isReadOnly) => DoubleDisplayFactory.CreateSymmetricDisplayProperty(label, isReadOnly);

        private IDoubleDisplayValue CreateDisplayProperty(Func<string> label, bool isReadOnly) => DoubleDisplayFactory.CreateDisplayProperty(label, isReadOnly);

        /// <summary>
        /// The tolerance is read at call time, so the listener stays bound to that instance even if
        /// the provider later returns another. The tracker above keeps the lambda instead.
        /// </summary>
        public IDisposable CreateListenerForToleranceChanges(Action onEventFired) => new ToleranceChangedListener(onEventFired, Tolerance);

        ISetToleranceProvider IToleranceDisplaySingleFactory.ToleranceProvider => ToleranceProvider;
    }
}
