/*
 * Combines several warning/stop settings view models into one for multi-item editing. It
 * implements the single interface itself, so it can stand in wherever one is expected. Both values
 * are built once in the constructor from the matching value of each single.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UI.BusinessLogic.Factory.DoubleDisplayProp;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components
{
    public class WarningStopValueSettingsViewModel_Multi : RefreshableVmBase, IWarningStopValueSettingsViewModel
    {
        public WarningStopValueSettingsViewModel_Multi(List<IWarningStopValueSettingsViewModel> singles, Func<IMultiPanel> getMultiPanel) : base()
        {
            // Each single's value is collected in the given order, and the panel getter is handed
            // to the builder without being evaluated.
            WarningOffset = MultiDoubleDisplayPropertyBuilder.CreateMulti(singles.Select(s => s.WarningOffset).ToList(), getMultiPanel);
            StopValue = MultiDoubleDisplayPropertyBuilder.CreateMulti(singles.Select(s => s.StopValue).ToList(), getMultiPanel);
        }

        [Refreshable]
        public IDoubleDisplayValue WarningOffset { get; }

        [Refreshable]
        public IDoubleDisplayValue StopValue { get; }
    }
}
