/*
 * Builds the bindable panel that picks which kind of dimension tolerance the selected checks use:
 * limit, plus-minus, or plus-minus without nominal. Each toggle reads its state from the current
 * CheckToys and, when the user switches it on, returns a command that puts a zeroed tolerance of
 * that kind on every check. The two child wrappers edit the numbers of the active kind and share
 * the same check source, _getChecks. ValidDimensionCheck combines the toggle states with the
 * validity of the child that is in use, and ProcessorRefresh re-announces it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Bindables.Components
{
    public class DimensionGDTWrapper : RefreshableGDTBase<GDTCheckDimensionToy>
    {
        /// <summary>
        /// Child editors, created on first access and kept for the life of this wrapper.
        /// </summary>
        private DimensionTolLimitGDTWrapper _dimensionTolLimitGDTWrapper;
        private DimensionTolPlusMinusNoNominalGDTWrapper _dimensionTolPlusMinusWrapper;

        /// <summary>
        /// Backing fields for the three mode toggles, each filled on the first read of its
        /// property.
        /// </summary>
        private BoolValue _usingPlusMinus;
        private BoolValue _usingPlusMinusWithoutNominal;
        private BoolValue _usingTolLimit;

        public DimensionGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks)
            : base(facade, getChecks)
        {
        }


        [Refreshable]
        public BoolValue UsingTolLimit
        {
            get
            {
                // The getter builds the toggle once. It reads as checked only when every check has
                // a limit tolerance, so a mixed selection shows it unchecked. An empty selection
                // reads as checked, because All is true for no elements.
                return _usingTolLimit ??
                       (_usingTolLimit =
                           new BoolValue(() => PropertyStrings.Using_Tol_Limit, DisplayPropertyTooltip.None)
                           {
                               DataSource = () => CheckToys.All(d => d.Tolerance is GDTDimensionTolLimit),
                               OnUserChanged = () =>
                               {
                                   // Only switching the toggle on while the panel is visible
                                   // yields a command. Switching it off returns null, so no
                                   // tolerance is changed.
                                   if (UsingTolLimit.BuildingValue && IsVisible)
                                   {
                                       // The new tolerance starts at Low 0 and High 0. The limit
                                       // child wrapper is where the user then enters real values.
                                       GDTDimensionTolLimit newDimensionTolLimit = new GDTDimensionTolLimit
                                       {
                                           Low = 0,
                                           High = 0,
                                       };

                                       return new SetDimensionChecksToleranceCommand(Facade, CheckToys, newDimensionTolLimit);
                                   }

                                   return null;
                               }
                           });
            }
        }

        [Refreshable]
        public BoolValue UsingPlusMinus
        {
            get
            {
                // Same pattern as UsingTolLimit. The toggle is checked only when every check holds
                // a plus-minus tolerance, and switching it on sets Minus 0 and Plus 0 on all
                // checks.
                return _usingPlusMinus ??
                       (_usingPlusMinus =
                           new BoolValue(() => PropertyStrings.Using_Plus_Minus, DisplayPropertyTooltip.None)
                           {
                               DataSource = () => CheckToys.All(d => d.Tolerance is GDTDimensionTolPlusMinus),
                               OnUserChanged = () =>
                               {
                                   if (UsingPlusMinus.BuildingValue && IsVisible)
                                   {
                                       GDTDimensionTolPlusMinus newDimensionTolLimit = new GDTDimensionTolPlusMinus
                                       {
                                           Minus = 0,
                                           Plus = 0,
                                       };

                                       return new SetDimensionChecksToleranceCommand(Facade, CheckToys, newDimensionTolLimit);
                                   }

                                   return null;
                               }
                           });
            }
        }

        [Refreshable]
        public BoolValue UsingPlusMinusWithoutNominal
        {
            get
            {
                return _usingPlusMinusWithoutNominal ??
                       (_usingPlusMinusWithoutNominal =
                           new BoolValue(() => PropertyStrings.Using_Plus_Minus_Without_Nominal, DisplayPropertyTooltip.None)
                           {

                               DataSource = () =>
                               {
                                   // Any check with a plus-minus tolerance forces this toggle off,
                                   // even when every check would also pass the no-nominal test
                                   // below.
                                   if (CheckToys.Any(d => d.Tolerance is GDTDimensionTolPlusMinus))
                                   {
                                       return false;
                                   }
                                   return CheckToys.All(d => d.Tolerance is GDTDimensionTolPlusMinusNoNominal) ? true : false;
                               },
                               OnUserChanged = () =>
                               {
                                   // As with the other toggles, only turning this on while visible
                                   // produces a command. It sets a zeroed plus-minus tolerance
                                   // without a nominal on every check.
                                   if (UsingPlusMinusWithoutNominal.BuildingValue && IsVisible)
                                   {
                                       GDTDimensionTolPlusMinusNoNominal newDimensionTolLimit = new GDTDimensionTolPlusMinusNoNominal
                                       {
                                           Minus = 0,
                                           Plus = 0,
                                       };

                                       return new SetDimensionChecksToleranceCommand(Facade, CheckToys, newDimensionTolLimit);
                                   }

                                   return null;
                               }
                           });
            }
        }

        public bool ValidDimensionCheck
        {
            get
            {
                // This parses as UsingTolLimit ? limit child valid : ((!plus-minus && !no-nominal)
                // || plus-minus child valid). Example: limit off, plus-minus on, child invalid
                // gives (false && true) || false, which is false. With every toggle off, the
                // result is true.
                return this.UsingTolLimit.BuildingValue ? DimensionTolLimitGDTWrapper.Valid : !UsingPlusMinus.BuildingValue && !UsingPlusMinusWithoutNominal.BuildingValue || DimensionTolPlusMinusNoNominalWrapper.Valid;
            }
        }

        [Refreshable]
        public DimensionTolPlusMinusNoNominalGDTWrapper DimensionTolPlusMinusNoNominalWrapper
        {
            get
            {
                // Both children receive _getChecks rather than a snapshot, so they see the same
                // checks this wrapper does.
                return _dimensionTolPlusMinusWrapper ?? (_dimensionTolPlusMinusWrapper = new DimensionTolPlusMinusNoNominalGDTWrapper(Facade, _getChecks));
            }
        }

        [Refreshable]
        public DimensionTolLimitGDTWrapper DimensionTolLimitGDTWrapper
        {
            get
            {
                return _dimensionTolLimitGDTWrapper ?? (_dimensionTolLimitGDTWrapper = new DimensionTolLimitGDTWrapper(Facade, _getChecks));
            }
        }

        public static double GetCurrentLow(GDTCheckDimensionToy dimensionCheck)
        {
            // The null-conditional makes a null check fall through every branch to 0. Types are
            // tested in this order, so the no-nominal test runs first.
            if (dimensionCheck?.Tolerance is GDTDimensionTolPlusMinusNoNominal)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolPlusMinusNoNominal).Minus;
            }

            if (dimensionCheck?.Tolerance is GDTDimensionTolPlusMinus)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolPlusMinusNoNominal).Minus;
            }

            if (dimensionCheck?.Tolerance is GDTDimensionTolLimit)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolLimit).Low;
            }

            // Returns 0 for a null check, a null tolerance, or any other tolerance type.
            return 0;
        }

        public static double GetCurrentHigh(GDTCheckDimensionToy dimensionCheck)
        {
            // Mirrors GetCurrentLow: Plus for the plus-minus kinds, High for a limit, otherwise 0.
            if (dimensionCheck?.Tolerance is GDTDimensionTolPlusMinusNoNominal)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolPlusMinusNoNominal).Plus;
            }

            if (dimensionCheck?.Tolerance is GDTDimensionTolPlusMinus)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolPlusMinusNoNominal).Plus;
            }

            if (dimensionCheck?.Tolerance is GDTDimensionTolLimit)
            {
                return (dimensionCheck.Tolerance as GDTDimensionTolLimit).High;
            }

            return 0;
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            // ValidDimensionCheck has no Refreshable attribute and is computed on each read, so
            // its change is raised by name after the base refresh.
            RaisePropertyChanged("ValidDimensionCheck");
        }
    }
}
