/*
 * Builds the button view models for editing default tolerances. Five buttons each cover one
 * tolerance type, and two cover groups of types: linear dimensions with external radius and
 * chamfer heights under length display, and angular dimensions under angle display. Every button
 * edits the stored default through a SetHighToleranceAdapter and uses AcceptAction.DoNothing.
 */
using System;
using System.Collections.Generic;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.BusinessLogic.Factory.DoubleDisplayProp;
using UI.BusinessLogic.Factory.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.BusinessLogic.ViewModels.Tolerance.Adapter;
using UI.Interfaces.Attributes;
using UI.Localization;

using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;

namespace UI.WpfCore.ViewModels.Tolerance
{
    public partial class DefaultTolerancesViewModel : RefreshableVmBase
    {
        public DefaultTolerancesViewModel(IFacade facade, IDefaultTolerances defaults)
        {
            FeatureFitTolerance = CreateButtonVm(facade, defaults, ToleranceType.FeatureFit);
            AlignmentTolerance = CreateButtonVm(facade, defaults, ToleranceType.Alignment);
            FormAndPositionTolerance = CreateButtonVm(facade, defaults, ToleranceType.FormAndPosition);
            DriftCheckTolerance = CreateButtonVm(facade, defaults, ToleranceType.DriftCheck);
            AutoMeasureTolerance = CreateButtonVm(facade, defaults, ToleranceType.AutoMeasure);
            var lengthToleranceFactory = new LengthToleranceDisplayFactory(facade, GetPropertyPanel);
            DefaultLengthButtonViewModel = CreateDefaultButtonViewModel(facade, defaults, lengthToleranceFactory, () => Strings.Linear, LinearSettingsToleranceTypes);
            DefaultAngleButtonViewModel = CreateDefaultButtonViewModel(facade, defaults, new AngleToleranceDisplayFactory(facade, GetPropertyPanel), () => Strings.Angular, AngleSettingsToleranceType);
        }

        /// <summary>
        /// The display factories receive this as a lookup from facade to panel, not a panel fetched
        /// now.
        /// </summary>
        private static Func<IFacade, IMultiPanel> GetPropertyPanel => MultiPanelExtensions.GetPropertyPanel;

        #region Properties

        [Refreshable]
        public EditToleranceButtonViewModel FeatureFitTolerance { get; }

        [Refreshable]
        public EditToleranceButtonViewModel AlignmentTolerance { get; }

        [Refreshable]
        public EditToleranceButtonViewModel FormAndPositionTolerance { get; }

        [Refreshable]
        public EditToleranceButtonViewModel DriftCheckTolerance { get; }

        [Refreshable]
        public EditToleranceButtonViewModel AutoMeasureTolerance { get; }

        

        [Refreshable]
        public EditToleranceButtonViewModel DefaultLengthButtonViewModel { get; }

        [Refreshable]
        public EditToleranceButtonViewModel DefaultAngleButtonViewModel { get; }

        public static EditToleranceButtonViewModel CreateButtonVm(IFacade facade, IDefaultTolerances defaultTolerances, ToleranceType tolType)
        {
            // GetTolerance picks the stored default for tolType, and the adapter wraps it for the
            // button to edit.
            var toleranceAdapter = new SetHighToleranceAdapter(defaultTolerances.GetTolerance(tolType));

            var displayFactory = DoubleDisplayTolFactoryBuilder.CreateDoubleDisplayFactory(facade, tolType, GetPropertyPanel);

            return new EditToleranceButtonViewModel(facade, toleranceAdapter, displayFactory, AcceptAction.DoNothing)
            {
                ToleranceLabel = () => EnumHelper.GetLocalizationKey(tolType)
            };
        }

        /// <summary>
        /// One button for several default tolerances shown in the same units, e.g. linear dimensions and external
        /// radius/chamfer heights; each edits its stored default directly.
        /// </summary>
        private static EditToleranceButtonViewModel CreateDefaultButtonViewModel(IFacade facade, IDefaultTolerances defaultTolerances,
            IDoubleDisplayTolFactory displayFactory, Func<string> label, List<ToleranceType> toleranceTypes)
        {
            // One factory is made per type, each over its own stored default but all sharing one
            // display factory. The linear list gives two factories, which the multi factory merges
            // into one button.
            var factories = toleranceTypes.Select(t => ToleranceDisplayFactoryBuilder.Create(facade,
                new SetHighToleranceAdapter(defaultTolerances.GetTolerance(t)), displayFactory)).ToList();

            return new EditToleranceButtonViewModel(facade, ToleranceDisplayMultiFactoryBuilder.Create(facade, factories), AcceptAction.DoNothing)
            {
                ToleranceLabel = label
            };
        }

        #endregion

        #region Fields

        /// <summary>
        /// These lists are static readonly, so both exist before any constructor runs, even though
        /// they are declared after the constructor that reads them.
        /// </summary>
        private static readonly List<ToleranceType> LinearSettingsToleranceTypes = new List<ToleranceType>()
        {
            ToleranceType.LinearDimension,
            ToleranceType.ExternalRadiusAndChamferHeight,
        };

        private static readonly List<ToleranceType> AngleSettingsToleranceType = new List<ToleranceType>()
        {
            ToleranceType.AngularDimension,
        };
        #endregion
    }
}
