/*
 * Exposes a set of error statistics (minimum, maximum, maximum absolute, average, RMS and count)
 * as display values that a view can bind to. Each display value is created on first read and pulls
 * its number on demand from the supplied statistics delegate, so what it shows is whatever that
 * delegate returns when read. Minimum, maximum and maximum absolute also mark themselves out of
 * range through a supplied tolerance predicate.
 */
using System;

using GARSALIA.Core;

using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class StatisticsBindable : RefreshableVmBase, IStatisticsBindable
    {
        /// <summary>
        /// Each backing field is filled on the first read of its property and then reused, so every
        /// later read returns the same display object.
        /// </summary>
        private LengthValue _minMagnitude;
        private LengthValue _maxMagnitude;
        private LengthValue _maxAbsMagnitude;
        private LengthValue _avg;
        private LengthValue _rmsMagnitude;
        private IntValue _count;

        private readonly IFacade _facade;
        /// <summary>
        /// Called on every read of ErrorStatistics. It may return null, and the null-conditional
        /// reads in the data sources then yield null data.
        /// </summary>
        private readonly Func<StatisticsDouble> _statistics;
        /// <summary>
        /// Used only by the minimum, maximum and maximum absolute values. Average, RMS and count
        /// have no out-of-range check.
        /// </summary>
        private readonly Func<double, bool> _isOutsideTolerance;

        /// <summary>
        /// Not cached: each read calls the delegate again, so each data source or range check sees
        /// the delegate's current result.
        /// </summary>
        public StatisticsDouble ErrorStatistics     => _statistics();

        public StatisticsBindable(IFacade facade, Func<StatisticsDouble> statistics, Func<double, bool> isOutsideTolerance)
        {
            _facade = facade;
            _statistics = statistics;
            _isOutsideTolerance = isOutsideTolerance;
        }

        #region IStatisticsBindable Members

        /// <summary>
        /// When ErrorStatistics is null, the data source yields null and the tolerance predicate
        /// receives NaN. Whether a missing value is flagged therefore depends on that predicate.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.ComparisonSummary, Order = 0)]
        [DynamicDataField(nameof(Strings.Min), DynamicDataFieldType.Length)]
        public IDoubleDisplayValue MinMagnitude => _minMagnitude ??= new LengthValue(() => _facade, () => Strings.Min, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.Min,
            DataValueIsOutOfRangeCheck = () => _isOutsideTolerance(ErrorStatistics?.Min ?? double.NaN)
        };

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.ComparisonSummary, Order = 0)]
        [DynamicDataField(nameof(Strings.Max), DynamicDataFieldType.Length)]
        public IDoubleDisplayValue MaxMagnitude => _maxMagnitude ??= new LengthValue(() => _facade, () => Strings.Max, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.Max,
            DataValueIsOutOfRangeCheck = () => _isOutsideTolerance(ErrorStatistics?.Max ?? double.NaN)
        };

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.ComparisonSummary, Order = 0)]
        [DynamicDataField(nameof(PropertyStrings.Maximum__abs_), DynamicDataFieldType.Length)]
        public IDoubleDisplayValue MaxAbsMagnitude => _maxAbsMagnitude ??= new LengthValue(() => _facade, () => PropertyStrings.Maximum__abs_, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.MaxAbs,
            DataValueIsOutOfRangeCheck = () => _isOutsideTolerance(ErrorStatistics?.MaxAbs ?? double.NaN)
        };

        /// <summary>
        /// Unlike the other members, this one is marked Refreshable instead of carrying the
        /// comparison-summary Property attribute.
        /// </summary>
        [Refreshable]
        [DynamicDataField(nameof(PropertyStrings.Avg), DynamicDataFieldType.Length)]
        public IDoubleDisplayValue Avg => _avg ??= new LengthValue(() => _facade, () => PropertyStrings.Avg, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.Avg
        };

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.ComparisonSummary, Order = 0)]
        [DynamicDataField(nameof(PropertyStrings.RMS), DynamicDataFieldType.Length)]
        public IDoubleDisplayValue RmsMagnitude => _rmsMagnitude ??= new LengthValue(() => _facade, () => PropertyStrings.RMS, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.Rms
        };

        /// <summary>
        /// Wrapped in an IntValue instead of a LengthValue. With null statistics the data is null
        /// rather than zero.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Composite = CompositeGroup.ComparisonSummary, Order = 0)]
        [DynamicDataField(nameof(PropertyStrings.Count), DynamicDataFieldType.Length)]
        public IIntDisplayValue Count => _count ??= new IntValue(() => _facade, () => PropertyStrings.Count, DisplayPropertyTooltip.None, true)
        {
            DataSource = () => ErrorStatistics?.Count
        };

        #endregion
    }
}
