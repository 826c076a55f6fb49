/*
 * Shows angular fit statistics (RMS, average, maximum and count) as lazily created display values.
 * Their data sources call the supplied delegate each time they are read, so they follow the latest
 * fit results without being pushed new data. The caller's tolerance predicate marks the maximum as
 * out of range and backs two boolean flags. ProcessorRefresh raises change notices for those flags
 * after the base refresh, since they carry no Refreshable attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Fitting;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class AngularFitResultsBindable : RefreshableVmBase
    {
        public AngularFitResultsBindable(IFacade facade, Func<List<FitResults>> summary, Func<double, bool> isOutsideTolerance)
        {
            _facade = facade;
            _fitResults = summary;
            _isOutsideTolerance = isOutsideTolerance;
        }
        /// <summary>
        /// Calls the delegate on every access, so no list is cached here. When the delegate returns
        /// null, each getter below returns null.
        /// </summary>
        private List<FitResults> LastFitResults => _fitResults.Invoke();

        private readonly IFacade _facade;
        private Func<List<FitResults>> _fitResults;
        private readonly Func<double, bool> _isOutsideTolerance;

        public double? GetRmsFitResults() => LastFitResults?.Define(f => f?.Rms);

        [Refreshable]
        public AngleValue AngularRms => _rms ??= new AngleValue(() => _facade, () => "RMS", DisplayPropertyTooltip.None, true)
        {
            DataSource = GetRmsFitResults
        };
        private AngleValue _rms;

        [Refreshable]
        public AngleValue AngularAvg => _avg ??= new AngleValue(() => _facade, () => "Avg", DisplayPropertyTooltip.None, true)
        {
            DataSource = () => LastFitResults?.Define(f => f?.Avg)
        };
        private AngleValue _avg;

        public double? GetMaxFitResults() => LastFitResults?.Define(f => f?.Max);

        [Refreshable]
        public AngleValue AngularMax => _max ??= new AngleValue(() => _facade, () => Strings.Max, DisplayPropertyTooltip.None, true)
        {
            DataSource = GetMaxFitResults,
            DataValueIsOutOfRangeCheck = () =>
            {
                var max = GetMaxFitResults();
                // Returns null rather than false when there is no maximum, so the range check
                // gives no result instead of reporting the value as in range.
                if (max == null)
                    return null;
                return _isOutsideTolerance((double) max);
            }
        };
        private AngleValue _max;

        [Refreshable]
        public IntValue AngularCount => _count ??= new IntValue(() => _facade, () => PropertyStrings.Count, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => LastFitResults?.Define(f => f?.Count)
        };
        private IntValue _count;

        public bool MaxAngularOutsideTolerance
        {
            get
            {
                var max = GetMaxFitResults();
                // A missing maximum counts as within tolerance, and the predicate is not called.
                // For example, a null max gives false.
                return max != null && _isOutsideTolerance((double) max);
            }
        }

        public bool RmsAngularOutsideTolerance
        {
            get
            {
                var rms = GetRmsFitResults();
                return rms != null && _isOutsideTolerance((double) rms);
            }
        }

        public override void ProcessorRefresh()
        {
            // The base refresh runs first, then the two flags, which have no Refreshable
            // attribute, raise their own notices.
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(MaxAngularOutsideTolerance));
            RaisePropertyChanged(nameof(RmsAngularOutsideTolerance));
        }
    }
}
