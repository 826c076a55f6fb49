using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    /// <summary>
    /// The display shows all four statistics, so a debugger view reads the results getter once per
    /// statistic.
    /// </summary>
    [DebuggerDisplay("Fit Summary:\nRMS: {Rms}\nAvg: {Avg}\nMax: {MaxAbs}\nCount: {Count}\n")]
    public class FitSummaryBindable : RefreshableVmBase, IFitSummaryBindable
    {
        #region Members

        /// <summary>
        ///     The _facade
        /// </summary>
        private readonly IFacade _facade;

        /// <summary>
        ///     The _toy
        /// </summary>
        private readonly Toy _toy;

        /// <summary>
        ///     The get fit results
        /// </summary>
        private readonly Func<List<FitResults>> _getFitResults;

        /// <summary>
        ///     The _is outside tolerance
        /// </summary>
        private readonly Func<double, bool> _isOutsideTolerance;

        /// <summary>
        ///     The _rms
        /// </summary>
        private LengthValue _rms;

        /// <summary>
        ///     The _avg
        /// </summary>
        private LengthValue _avg;

        /// <summary>
        ///     The _max
        /// </summary>
        private LengthValue _max;

        /// <summary>
        ///     The _count
        /// </summary>
        private IntValue _count;

        /// <summary>
        ///     Gets or sets the fit details.
        /// </summary>
        /// <value>
        ///     The fit details.
        /// </value>
        public IFitDetailsBindable FitDetails { get; set; }

        /// <summary>
        ///     Gets the fit results.
        /// </summary>
        /// <value>
        ///     The fit results.
        /// </value>
        public List<FitResults> FitResults => _getFitResults();

        /// <summary>
        ///     Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled => !_toy.Locked;

        /// <summary>
        ///     Gets the last fit results.
        /// </summary>
        /// <value>
        ///     The last fit results.
        /// </value>
        public List<FitResults> LastFitResults => _getFitResults();

        /// <summary>
        ///     Gets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded { get; set; } = true;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FitSummaryBindable" /> class.
        /// </summary>
        /// <param name="facade">The facade.</param>
        /// <param name="toy">The toy.</param>
        /// <param name="getFitResults">The get fit results.</param>
        /// <param name="isOutsideTolerance">The is outside tolerance.</param>
        public FitSummaryBindable(IFacade facade, Toy toy, Func<List<FitResults>> getFitResults,
            Func<double, bool> isOutsideTolerance)
        {
            // The delegates are stored and called on every read. The statistics therefore always
            // reflect the current results and are never a snapshot.
            _facade = facade;
            _toy = toy;
            _getFitResults = getFitResults;
            _isOutsideTolerance = isOutsideTolerance;
        }

        /// <summary>
        /// This wraps a single-result getter into a one-element list. Everything below can then
        /// treat one fit and many fits the same way through Define.
        /// </summary>
        public FitSummaryBindable(IFacade facade, Toy toy, Func<FitResults> getFitResults,
            Func<double, bool> isOutsideTolerance)
            : this(facade, toy, () => [getFitResults()], isOutsideTolerance)
        {
        }

        /// <summary>
        /// This is true when every result is null. It is also true for an empty list, because All
        /// returns true when there is nothing to check.
        /// </summary>
        public bool LastFitResultsNull => FitResults.All(fr => fr is null);

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the rms.
        /// </summary>
        /// <value>
        ///     The rms.
        /// </value>
        [Refreshable]
        public IDoubleDisplayValue Rms =>
            _rms ?? (_rms = new LengthValue(() => _facade, () => "RMS", DisplayPropertyTooltip.None)
            {
                DataSource = () => GetRms,
                EnabledCheck = () => IsEnabled
            });

        /// <summary>
        /// Define folds the per-result values into one value. Each result may be null, so the
        /// selector uses ?. and the outcome is nullable.
        /// </summary>
        private double? GetRms => FitResults?.Define(result => result?.Rms);

        /// <summary>
        ///     Gets the average.
        /// </summary>
        /// <value>
        ///     The avg.
        /// </value>
        [Refreshable]
        public IDoubleDisplayValue Avg =>
            _avg ?? (_avg = new LengthValue(() => _facade, () => "Avg", DisplayPropertyTooltip.None)
            {
                DataSource = () => FitResults?.Define(result => result?.Avg),
                EnabledCheck = () => IsEnabled
            });

        /// <summary>
        ///     Gets the maximum.
        /// </summary>
        /// <value>
        ///     The maximum.
        /// </value>
        private double? GetMax => FitResults?.Define(result => result?.Max);

        /// <summary>
        /// Only the maximum carries an out-of-range check. RMS is flagged separately through
        /// RmsLinearOutsideTolerance.
        /// </summary>
        [Refreshable]
        public IDoubleDisplayValue MaxAbs =>
            _max ?? (_max = new LengthValue(() => _facade, () => Localization.Strings.Max, DisplayPropertyTooltip.None)
            {
                DataSource = () => GetMax,
                EnabledCheck = () => IsEnabled,
                DataValueIsOutOfRangeCheck = () =>
                {
                    // GetMax re-runs the results getter on each read. It is read once here so the
                    // null check and the tolerance test use the same value.
                    double? max = GetMax;

                    // DataValueIsOutOfRangeCheck returns null, not false, when there are no
                    // results or no max value, so "no data" stays separate from "within
                    // tolerance".
                    return FitResults == null || max == null ? null : _isOutsideTolerance(max.Value);
                }
            });

        [Refreshable]
        public IEditableDisplayProperty Count =>
            _count ?? (_count = new IntValue(() => _facade, () => PropertyStrings.Count, DisplayPropertyTooltip.None)
            {
                DataSource = () => FitResults?.Define(result => result?.Count),
                EnabledCheck = () => IsEnabled
            });

        /// <summary>
        /// The flag is false when there is no RMS value. A missing fit is never reported as out of
        /// tolerance.
        /// </summary>
        [Refreshable]
        public bool RmsLinearOutsideTolerance => GetRms is { } rms && _isOutsideTolerance(rms);

        [Refreshable]
        public bool MaxLinearOutsideTolerance => GetMax is { } max && _isOutsideTolerance(max);

        #endregion

        /// <summary>
        /// The tolerance flags and LastFitResultsNull are plain computed properties with no backing
        /// display value. They are raised here after the base refresh so the view re-reads them on
        /// each processor refresh.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(IsEnabled));
            RaisePropertyChanged(nameof(LastFitResultsNull));
            RaisePropertyChanged(nameof(MaxLinearOutsideTolerance));
            RaisePropertyChanged(nameof(RmsLinearOutsideTolerance));
        }
    }
}
