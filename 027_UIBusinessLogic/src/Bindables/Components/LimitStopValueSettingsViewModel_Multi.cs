/*
 * Combines several single limit/stop settings view models into one for editing many items at once.
 * The constructor builds each property from the matching property of every single, using the multi
 * builders. The resulting value objects are fixed for the object's lifetime, and only their
 * contents change on refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplayProp;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components
{
    public class LimitStopValueSettingsViewModel_Multi : RefreshableVmBase, ILimitStopValueSettingsViewModel_Base
    {
        public LimitStopValueSettingsViewModel_Multi(List<ILimitStopValueSettingsViewModel> singles, Func<IMultiPanel> getMultiPanel) : base()
        {
            // The behavior selector uses the shared multiple-values watermark and passes
            // addsMismatchedToOptions as false.
            LimitBehavior = SelectableValueBuilder.CreateMulti(singles.Select(s => s.StopLimitValueBehaviorSelectorSettings).ToList(), DisplayProperty.MultipleWatermark, addsMismatchedToOptions: false);
            // The panel getter is passed on without being evaluated, and each list keeps the
            // singles in the order they were supplied.
            UserSpecifiedValue = MultiDoubleDisplayPropertyBuilder.CreateMulti(singles.Select(s => s.UserSpecifiedValue).ToList(), getMultiPanel);
            PercentOfTolerance = MultiDoubleDisplayPropertyBuilder.CreateMulti(singles.Select(s => s.PercentOfTolerance).ToList(), getMultiPanel);
            StopValue = MultiDoubleDisplayPropertyBuilder.CreateMulti(singles.Select(s => s.StopValue).ToList(), getMultiPanel);
        }

        [Refreshable]
        public ISelectableValue<string> LimitBehavior { get; }

        [Refreshable]
        public IDoubleDisplayValue UserSpecifiedValue { get; }

        [Refreshable]
        public IDoubleDisplayValue PercentOfTolerance { get; }

        [Refreshable]
        public IDoubleDisplayValue StopValue { get; }
    }
}
