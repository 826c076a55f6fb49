/*
 * Base class for script wrappers around construction toy view models, adding a scriptable lookup
 * of comparison colorizers to the typed data wrapper it derives from. The constructors only
 * forward to the matching base constructors, so a wrapper can be built from a view model, a
 * construction name, or a facade and a name. GetColorizers reads colorizer settings for the
 * current view model and facade, and wraps each set it finds in an IN_Colorizer.
 */
using System;
using System.Collections.Generic;
using BrasaVel.Actions;
using BrasaVel.Actions.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.Factory.DoubleDisplay.Tolerance;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
#pragma warning disable CS0162
#pragma warning disable CS1574
#pragma warning disable CS1587
#pragma warning disable CS1591
#pragma warning disable SA1629

namespace BrasaVel.Data;

public abstract class IN_ConstructionBase<TConstructionToyViewModel> : Base.IN_DataTyped<TConstructionToyViewModel>
    where TConstructionToyViewModel : IConstructionToyVmBase
{
    private IN_Colorizer _colorizer;

    protected IN_ConstructionBase()
    {
    }

    protected IN_ConstructionBase(TConstructionToyViewModel toy)
        : base(toy)
    {
    }

    protected IN_ConstructionBase(string constructionName)
        : base(constructionName)
    {
    }

    protected IN_ConstructionBase(IFacade facade, string constructionName)
        : base(facade, constructionName)
    {
    }

    /// <summary>
    /// Looks up colorizer settings for four roles and adds one entry for each role that returns a
    /// non-null result, keyed by a fixed display label. When no role is found, the dictionary comes
    /// back empty, not null. The four labels are distinct, so Add cannot hit a duplicate key here.
    /// </summary>
    [ScriptableMethod("List of Comparison colorizers (Dynamic only)", false)]
    public Dictionary<string, IN_Colorizer> GetColorizers()
    {
        var colorer = new Dictionary<string, IN_Colorizer>();

        // Each lookup uses the same view model and facade and differs only in the role requested.
        var primeColoring = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.ComparisonColorizer);
        var centerToComp = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.CenterToCenterColorizer);
        var centerToCenterGlobal = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.CenterToCenterGlobalColorizer);
        var errCloud = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.EdgeCloudColorizer);

        if (primeColoring != null)
        {
            colorer.Add("Fit Errors", new IN_Colorizer(primeColoring));
        }

        if (centerToComp != null)
        {
            colorer.Add("Axis to Center", new IN_Colorizer(centerToComp));
        }

        if (centerToCenterGlobal != null)
        {
            colorer.Add("Center to Center", new IN_Colorizer(centerToCenterGlobal));
        }

        if (errCloud != null)
        {
            colorer.Add("Error Cloud", new IN_Colorizer(errCloud));
        }

        return colorer;
    }
}
