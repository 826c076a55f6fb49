/*
 * Exposes one delta value to the view by deferring every read to callbacks from its creator. These
 * give the raw value in display units, its formatted text, whether it is used in the fit, and the
 * building-frame component that is tested against a tolerance predicate. Nothing is stored except
 * a tolerance flag, which is built lazily. Refresh notifications cover the fit flag and the text,
 * and the tolerance flag is marked refreshable.
 */
using System;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
    public class DeltaWrapper : RefreshableVmBase
    {
        private BoolValue _isOutsideTolerance;
        private readonly Func<double?> _getDataValueInDisplay;
        private readonly Func<string> _getDisplay;
        private readonly Func<double?> _getVectorComponentInBuilding;
        private readonly Func<double, bool> _outsideBuildingTolerance;
        private readonly Func<bool> _usedInFit;

        public bool UsedInFit => _usedInFit();

        public DeltaWrapper(Func<double?> getDataValueInDisplay, Func<string> getDisplay, Func<double?> getVectorComponentInBuilding, Func<double, bool> outsideBuildingTolerance, Func<bool> usedInFit) : base()
        {
            _getDataValueInDisplay = getDataValueInDisplay;
            _getDisplay = getDisplay;
            _getVectorComponentInBuilding = getVectorComponentInBuilding;
            _outsideBuildingTolerance = outsideBuildingTolerance;
            _usedInFit = usedInFit;
        }

        public double? DeltaDataSource => _getDataValueInDisplay();

        public string Delta => _getDisplay();

        [Refreshable]
        public BoolValue IsOutsideTolerance
        {
            get
            {
                // The flag object is built once on first read, and its DataSource re-runs the
                // callbacks on every evaluation, so it never holds a stale result.
                if (_isOutsideTolerance == null)
                {
                    _isOutsideTolerance = new BoolValue(
                        label: () => PropertyStrings.Delta_In_Tolerance
                    )
                    {
                        DataSource = () =>
                        {
                            var component = _getVectorComponentInBuilding();
                            // A missing building-frame component counts as within tolerance, so
                            // the predicate is never called without a value.
                            if (component == null)
                            {
                                return false;
                            }

                            // For example, if the component is 0.4 and the predicate is "abs >
                            // 0.25", the flag evaluates to true.
                            return _outsideBuildingTolerance(component.Value);
                        }
                    };
                }

                return _isOutsideTolerance;
            }
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(UsedInFit));
            RaisePropertyChanged(nameof(Delta));
        }
    }
}
