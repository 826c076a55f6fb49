/*
 * Edits the High and Low bounds of the limit tolerances on the selected dimension checks. Each
 * bound is a LengthValue built on first access. It reads the values of all limit tolerances among
 * CheckToys through GetDataSourceAndCheckDiffValues. When the user edits either bound,
 * OnUserChanged builds one new limit from both current BuildingValues and applies it to all
 * checks. Valid reports whether both entries hold acceptable values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Bindables.Components
{
    public class DimensionTolLimitGDTWrapper : RefreshableGDTBase<GDTCheckDimensionToy>
    {
        private LengthValue _high, _low;
        private string _warningMessage;

        public DimensionTolLimitGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks)
            : base(facade, getChecks)
        {
        }

        /// <summary>
        /// Checks whose tolerance is not a limit are dropped, so the list can be shorter than
        /// CheckToys.
        /// </summary>
        private List<GDTDimensionTolLimit> DimesionTolLimits
        {
            get
            {
                return
                    CheckToys.Select(c => c.Tolerance as GDTDimensionTolLimit)
                        .Where(c => c != null)
                        .ToList();
            }
        }

        /// <summary>
        /// Hands the base class a predicate that keeps only checks whose tolerance is a limit.
        /// </summary>
        protected override Predicate<GDTCheckDimensionToy> FilterCheckToysOfType
        {
            get { return checkToy => checkToy.Tolerance is GDTDimensionTolLimit; }
        }

        [Refreshable]
        public LengthValue High
        {
            get
            {
                if (_high == null)
                {
                    _high = new LengthValue(() => Facade, () => Strings.High, DisplayPropertyTooltip.None, false);
                    // The data source is set after construction because the lambda passes _high
                    // itself to GetDataSourceAndCheckDiffValues.
                    _high.DataSource = () =>
                    {
                        return GetDataSourceAndCheckDiffValues(DimesionTolLimits.Select(d => d?.High), _high);
                    };
                    _high.OnUserChanged = OnUserChanged;

                    // Neither bound may be negative.
                    _high.MinValue = 0;
                }
                return _high;
            }
        }

        [Refreshable]
        public LengthValue Low
        {
            get
            {
                if (_low == null)
                {
                    _low = new LengthValue(() => Facade, () => Strings.Low, DisplayPropertyTooltip.None, false);
                    _low.DataSource = () =>
                    {
                        return GetDataSourceAndCheckDiffValues(DimesionTolLimits.Select(d => d?.Low), _low);
                    };
                    _low.OnUserChanged = OnUserChanged;

                    _low.MinValue = 0;
                }
                return _low;
            }
        }

        public bool Valid
        {
            // Only the displayed entries are checked. How High relates to Low is not tested here.
            get { return !High.DisplayValueIsInvalid && !Low.DisplayValueIsInvalid; }
        }

        public string WarningMessage
        {
            get { return _warningMessage; }
            set
            {
                _warningMessage = value;
                RaisePropertyChanged("WarningMessage");
            }
        }

        /// <summary>
        /// High and Low share this handler. Editing one bound also writes the other bound's current
        /// BuildingValue, so both always go out together as one new tolerance.
        /// </summary>
        private ICommandBase OnUserChanged()
        {
            if (!IsVisible)
                return null;

            GDTDimensionTolLimit newDimensionTolLimit = new GDTDimensionTolLimit
            {
                High = High.BuildingValue,
                Low = Low.BuildingValue,
            };

            return new SetDimensionChecksToleranceCommand(Facade, CheckToys, newDimensionTolLimit);
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Valid is computed on each read and has no Refreshable attribute, so it is notified
            // explicitly.
            RaisePropertyChanged("Valid");
        }
    }
}
