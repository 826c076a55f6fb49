/*
 * Presents the statistics of a fit as display values for binding. The fit results and error set
 * come from caller-supplied delegates that are called on every read, so nothing is cached here.
 * Each display value reads FitResults through its DataSource when asked. Max and Min are flagged
 * by one tolerance predicate, and the form deviation by a separate one. ProcessorRefresh runs the
 * base refresh and then raises change notifications for three plain properties.
 */
using System;
using System.Diagnostics;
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
    [DebuggerDisplay("Fit Summary:\nRMS: {Rms}\nAvg: {Avg}\nMax: {Max}\nCount: {Count}\n")]
    public class ErrorStatisticsViewModel : RefreshableVmBase, IFitSummaryBindable
    {
        public IFitDetailsBindable FitDetails { get; set; }

        public bool IsExpanded { get; set; } = true;

        private readonly IFacade _facade;
        /// <summary>
        /// Invoked anew on each FitResults read. It may return null, and every DataSource below
        /// handles that through ?. access.
        /// </summary>
        private readonly Func<ErrorStatistics> _getFitResults;
        private readonly Func<ErrorSet> _getErrorSet;
        public ErrorStatistics FitResults => _getFitResults();
        public ErrorSet LastErrorSet => _getErrorSet();

        private readonly LengthValue _rms;
        private readonly LengthValue _maxMinDeviation;
        private readonly LengthValue _maxAbs;
        private readonly LengthValue _max;
        private readonly LengthValue _min;
        private readonly IntValue _outliers;
        private readonly IntValue _count;

        private readonly Func<bool> _enabledCheck;
        private readonly Func<bool> _visibleCheck;

        /// <summary>
        /// All seven display values share enabledCheck. Only Outliers also uses visibleCheck.
        /// </summary>
        public ErrorStatisticsViewModel(IFacade facade, Func<ErrorStatistics> getFitResults, Func<ErrorSet> getErrorSet, Func<double, bool> isOutsideTolerance, Func<double, bool> isFormOutsideTolerance, Func<bool> enabledCheck, Func<bool> visibleCheck)
        {
            _facade = facade;
            _getFitResults = getFitResults;
            _getErrorSet = getErrorSet;
            _enabledCheck = enabledCheck;
            _visibleCheck = visibleCheck;

            _maxAbs = CreateLengthValue(() => PropertyStrings.MaxAbs, () => FitResults?.MaxAbs);
            _rms = CreateLengthValue(() => PropertyStrings.RMS, () => FitResults?.Rms);
            _max = CreateLengthValueWithToleranceCheck(() => Strings.Max, () => FitResults?.Max, isOutsideTolerance);
            _min = CreateLengthValueWithToleranceCheck(() => Strings.Min, () => FitResults?.Min, isOutsideTolerance);
            // With no fit result, Outliers falls back to 0, while Count's cast to int? lets a
            // missing result stay null.
            _outliers = new IntValue(() => _facade, () => "Outliers") { DataSource = () => FitResults?.Outliers ?? 0, VisibilityCheck = _visibleCheck, EnabledCheck = _enabledCheck };
            _count = new IntValue(() => _facade, () => PropertyStrings.Count, isReadOnly: true) { DataSource = () => (int?)FitResults?.Count, EnabledCheck = _enabledCheck };
            // Form uses isFormOutsideTolerance rather than the linear predicate that Max and Min
            // use.
            _maxMinDeviation = CreateLengthValueWithToleranceCheck(() => Strings.MaxMinDeviation, () => FitResults?.MaxMinDeviation, isFormOutsideTolerance);
        }

        /// <summary>
        /// Calls the fit-results delegate on each read, so it reflects the current source rather
        /// than a stored state.
        /// </summary>
        public bool LastFitResultsNull => FitResults == null;

        private LengthValue CreateLengthValue(Func<string> labelName, Func<double?> getValue)
        {
            return new LengthValue(() => _facade, labelName, readOnly: true)
            {
                DataSource = getValue,
                EnabledCheck = _enabledCheck,
            };
        }

        /// <summary>
        /// The out-of-range check yields null, not false, when there is no value. For example, with
        /// a predicate such as |v| &gt; 0.01, a Max of 0.02 gives true, 0.005 gives false, and a
        /// missing result gives null.
        /// </summary>
        private LengthValue CreateLengthValueWithToleranceCheck(Func<string> labelName, Func<double?> getValue, Func<double, bool> isOutsideTolerance)
        {
            return new LengthValue(() => _facade, labelName, readOnly: true)
            {
                DataSource = getValue,
                EnabledCheck = _enabledCheck,
                DataValueIsOutOfRangeCheck = () =>
                {
                    // Calls getValue again, which fetches FitResults afresh, rather than reusing
                    // the value shown.
                    var val = getValue();
                    return val.HasValue ? isOutsideTolerance(val.Value) : null;
                }
            };
        }

        [Refreshable]
        public IDoubleDisplayValue MaxAbs => _maxAbs;

        [Refreshable]
        public IDoubleDisplayValue Rms => _rms;
        
        [Refreshable]
        public IDoubleDisplayValue Form => _maxMinDeviation;

        [Refreshable]
        public IDoubleDisplayValue Max => _max;

        [Refreshable]
        public IDoubleDisplayValue Min => _min;

        [Refreshable]
        public IEditableDisplayProperty Outliers => _outliers;

        [Refreshable]
        public IEditableDisplayProperty Count => _count;

        /// <summary>
        /// A constant false. It is still notified on each ProcessorRefresh.
        /// </summary>
        [Refreshable]
        public bool RmsLinearOutsideTolerance => false;

        [Refreshable]
        public bool MaxLinearOutsideTolerance => false;

        public override void ProcessorRefresh()
        {
            // The base refresh runs first, then the three non-display properties are notified by
            // name.
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(LastFitResultsNull));
            RaisePropertyChanged(nameof(MaxLinearOutsideTolerance));
            RaisePropertyChanged(nameof(RmsLinearOutsideTolerance));
        }
    }
}
