/*
 * Edits Minus, Plus and, when it applies, Nominal for plus-minus dimension tolerances on the
 * selected checks. DimensionChecks gathers the tolerances that cast to the no-nominal type, and
 * DimensionCheckWithNominals narrows that list to the plus-minus type. Each LengthValue reads its
 * values from one of these lists. Any edit goes through OnUserChanged, which asks CurrentTolerance
 * to build one tolerance from all three BuildingValues and applies it to every check. Nominal is
 * shown only when the two lists have the same count.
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
    public class DimensionTolPlusMinusNoNominalGDTWrapper : RefreshableGDTBase<GDTCheckDimensionToy>
    {
        private LengthValue _minus;
        private LengthValue _nominal;
        private LengthValue _plus;

        public DimensionTolPlusMinusNoNominalGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks)
            : base(facade, getChecks)
        {
        }

        /// <summary>
        /// A subset of DimensionChecks, so its count is never larger than that list's count.
        /// </summary>
        private List<GDTDimensionTolPlusMinus> DimensionCheckWithNominals
        {
            get
            {
                return
                    DimensionChecks.OfType<GDTDimensionTolPlusMinus>()
                        .ToList();
            }
        }

        private List<GDTDimensionTolPlusMinusNoNominal> DimensionChecks
        {
            get
            {
                // The null-conditional skips null checks as well as tolerances of other kinds.
                return
                    CheckToys.Select(c => c?.Tolerance as GDTDimensionTolPlusMinusNoNominal)
                        .Where(c => c != null)
                        .ToList();
            }
        }

        /// <summary>
        /// Hands the base class a predicate that keeps checks whose tolerance is of the no-nominal
        /// type.
        /// </summary>
        protected override Predicate<GDTCheckDimensionToy> FilterCheckToysOfType
        {
            get { return check => check.Tolerance is GDTDimensionTolPlusMinusNoNominal; }
        }

        private GDTDimensionTol CurrentTolerance
        {
            get
            {
                // Equal counts mean every tolerance in DimensionChecks is also a plus-minus, so
                // the result includes Nominal. With no checks at all, both counts are 0 and this
                // branch is taken.
                if (DimensionCheckWithNominals.Count == this.DimensionChecks.Count)
                {
                    return new GDTDimensionTolPlusMinus
                    {
                        Minus = this.Minus.BuildingValue,
                        Nominal = this.Nominal.BuildingValue,
                        Plus = this.Plus.BuildingValue,
                    };
                }

                // Otherwise a tolerance without a nominal is built only when every check has one.
                // Example: 3 checks, 2 no-nominal tolerances, 1 of them plus-minus. Then 1 ≠ 2 and
                // 2 ≠ 3, so the result is null.
                if (DimensionChecks.Count == CheckToys.Count)
                {
                    return new GDTDimensionTolPlusMinusNoNominal
                    {
                        Minus = this.Minus.BuildingValue,
                        Plus = this.Plus.BuildingValue,
                    };
                }

                return null;
            }
        }

        [Refreshable]
        public LengthValue Plus
        {
            get
            {
                if (_plus == null)
                {
                    _plus = new LengthValue(() => Facade, () => Strings.Plus, DisplayPropertyTooltip.None, false);

                    _plus.DataSource =
                        () => GetDataSourceAndCheckDiffValues(DimensionChecks.Select(d => d?.Plus), _plus);

                    _plus.OnUserChanged = OnUserChanged;

                    // Plus is kept at zero or above, while Minus below is capped at zero, so the
                    // lower deviation is entered as a non-positive value.
                    _plus.MinValue = 0;
                }
                return _plus;
            }
        }

        [Refreshable]
        public LengthValue Minus
        {
            get
            {
                if (_minus == null)
                {
                    _minus = new LengthValue(() => Facade, () => PropertyStrings.Minus, DisplayPropertyTooltip.None, false);

                    _minus.DataSource =
                        () => GetDataSourceAndCheckDiffValues(DimensionChecks.Select(d => d?.Minus), _minus);

                    _minus.OnUserChanged = OnUserChanged;

                    _minus.MaxValue = 0d;
                }
                return _minus;
            }
        }

        [Refreshable]
        public LengthValue Nominal
        {
            get
            {
                if (_nominal == null)
                {
                    _nominal = new LengthValue(() => Facade, () => Strings.Nominal, DisplayPropertyTooltip.None, false);

                    // Nominal reads only the plus-minus tolerances, since only they carry a
                    // nominal.
                    _nominal.DataSource =
                        () => GetDataSourceAndCheckDiffValues(DimensionCheckWithNominals.Select(d => d?.Nominal), _nominal);

                    // Uses the same condition as the first branch of CurrentTolerance, so Nominal
                    // is visible exactly when it would be written.
                    _nominal.VisibilityCheck = () => DimensionCheckWithNominals.Count == this.DimensionChecks.Count;

                    _nominal.OnUserChanged = OnUserChanged;

                    _nominal.MinValue = 0;
                }
                return _nominal;
            }
        }

        public bool Valid
        {
            get
            {
                // Nominal does not count toward validity.
                return !this.Minus.DisplayValueIsInvalid && !Plus.DisplayValueIsInvalid;
            }
        }

        /// <summary>
        /// Minus, Plus and Nominal all route here. The command receives CurrentTolerance, which is
        /// null when the checks hold a mix of tolerance kinds.
        /// </summary>
        private ICommandBase OnUserChanged()
        {
            if (!this.IsVisible)
                return null;

            return new SetDimensionChecksToleranceCommand(Facade, CheckToys, CurrentTolerance);
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            // Valid is computed on each read and not marked Refreshable, so a change is raised for
            // it after the base refresh.
            RaisePropertyChanged("Valid");
        }
    }
}
