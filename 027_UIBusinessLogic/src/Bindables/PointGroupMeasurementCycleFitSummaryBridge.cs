/*
 * Gives the UI lazily created views of one cycle's three fit result sets and its scale-free scale
 * factor. Each FitSummaryBindable reads its results through a delegate, so it always sees the
 * owner's current values rather than a copy taken at creation. All three share IsOutsideTolerance,
 * which checks a value against the tolerance of the nearest enclosing point group measurement.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables
{
    public class PointGroupMeasurementCycleFitSummaryBridge : RefreshableVmBase
    {
        private readonly IFacade _facade;
        PointGroupMeasurementCycle Owner;
        FitSummaryBindable _cycleResultsBindable;
        FitSummaryBindable _bestFittedCycleResultsBindable;
        FitSummaryBindable _bestFittedScaleFreeCycleResultsBindable;
        ScaleValue _bestFittedScaleFreeScaleFactor;
        public PointGroupMeasurementCycleFitSummaryBridge(IFacade facade, PointGroupMeasurementCycle owner)
        {
            _facade = facade;
            Owner = owner;
        }
        /// <summary>
        /// Any missing step gives false rather than an exception: no enclosing measurement, a view
        /// model of another type, or no tolerance. A missing tolerance therefore leaves every value
        /// shown as within tolerance.
        /// </summary>
        private bool IsOutsideTolerance(double val)
            => Owner?.GetFirstInstanceOfTypeInPathsToRoot<PointGroupMeasurement>()?.GetViewModel<IPointGroupMeasurementViewModel>(_facade)?.GetTolerance()?.IsOutsideTolerance(val) == true;

        [Refreshable]
        public FitSummaryBindable CycleResultsBindable => _cycleResultsBindable
              ?? (_cycleResultsBindable = new FitSummaryBindable(_facade, Owner, () => Owner.CycleResults, IsOutsideTolerance));
        [Refreshable]
        public FitSummaryBindable BestFittedCycleResultsBindable => _bestFittedCycleResultsBindable
              ?? (_bestFittedCycleResultsBindable = new FitSummaryBindable(_facade, Owner, () => Owner.BestFittedCycleResults, IsOutsideTolerance));
        [Refreshable]
        public FitSummaryBindable BestFittedScaleFreeCycleResultsBindable => _bestFittedScaleFreeCycleResultsBindable
              ?? (_bestFittedScaleFreeCycleResultsBindable = new FitSummaryBindable(_facade, Owner, () => Owner.BestFittedScaleFreeCycleResults, IsOutsideTolerance));

        /// <summary>
        /// Read-only; the DataSource delegate reads the owner's factor on each access, so a refresh
        /// shows the latest fit.
        /// </summary>
        [Refreshable]
        public ScaleValue BestFittedScaleFreeScaleFactor => _bestFittedScaleFreeScaleFactor
           ?? (_bestFittedScaleFreeScaleFactor = new ScaleValue(() => _facade, () => PropertyStrings.Scale_Factor, DisplayPropertyTooltip.None, readOnly: true) { DataSource = () => Owner.BestFittedScaleFreeScaleFactor });
    }
}
