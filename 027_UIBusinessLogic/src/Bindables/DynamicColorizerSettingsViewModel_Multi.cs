/*
 * Combines several single-toy colorizer settings view models for a multi-selection. It collects
 * each one's DynamicColorizerVm and wraps them in a DynamicColorizerViewModel_Multi, which also
 * gets the multi-panel accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class DynamicColorizerSettingsViewModel_Multi : RefreshableVmBase, IDynamicColorizerSettingsViewModel_Base
{
    public DynamicColorizerSettingsViewModel_Multi(List<IDynamicColorizerSettingsViewModel> singles, Func<IMultiPanel> multiPanel)
    {
        // The list keeps the order of singles, so each entry lines up with its source settings
        // view model.
        var toBind = singles.Select(s => s.DynamicColorizerVm).ToList();
        DynamicColorizerVm = new DynamicColorizerViewModel_Multi(toBind, multiPanel);
    }


    [Refreshable]
    public IDynamicColorizerViewModel_Base DynamicColorizerVm { get; }
}
