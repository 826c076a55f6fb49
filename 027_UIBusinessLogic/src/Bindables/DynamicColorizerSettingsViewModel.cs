/*
 * Wraps the dynamic colorizer settings of one colorizable toy for the UI. The constructor casts
 * the toy to a tolerance-deviation toy and builds a DynamicColorizer from the settings and that
 * toy's tolerance. It then loads the colorizer with the current values to colorize for the chosen
 * role. Finally it hands the colorizer to a DynamicColorizerViewModel, which edits the stops. On
 * each processor refresh the values are reloaded before the base refresh runs.
 */
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics.CodeAnalysis;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.GDT;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class DynamicColorizerSettingsViewModel : RefreshableVmBase, IDynamicColorizerSettingsViewModel
{
    private readonly IFacade _facade;
    public readonly IHaveColorizedOutput _toyThatCreatesColorizedOutput;
    public PrescribedChild Role { get; }

    private readonly DynamicColorizer _dynamicColorizer;

    public DynamicColorizerSettingsViewModel(IFacade facade, IHaveColorizedOutput toyThatCreatesColorizedOutput, DynamicColorizerSettings settings,
        PrescribedChild role = PrescribedChild.Base)
    {
        _facade = facade;
        _toyThatCreatesColorizedOutput = toyThatCreatesColorizedOutput;
        Role = role;

        // The cast throws InvalidCastException if the toy does not also implement
        // IToyWithToleranceDeviation, so only toys that carry a tolerance can be passed here.
        var toyWithTolDev = (IToyWithToleranceDeviation) toyThatCreatesColorizedOutput;
        var toRemove = toyWithTolDev.GetTolerance();
        _dynamicColorizer = new DynamicColorizer(settings, toRemove);

        // Values are loaded here, before the child view model is built, so the colorizer already
        // holds data when DynamicColorizerViewModel receives it.
        UpdateWorkingColorizerValues();

        // The same role is passed on, so limit edits target the same child output whose values
        // were loaded above.
        var limitSettings = new ModifyLimitStopSettings_ScriptingSupport(toyThatCreatesColorizedOutput, Role);
        var dynamicColorizerVm = new DynamicColorizerViewModel(_facade, _dynamicColorizer, limitSettings);
        DynamicColorizerVm = dynamicColorizerVm;
    }//constructor

    [Refreshable]
    public IDynamicColorizerViewModel DynamicColorizerVm { get; }

    /// <summary>
    /// Yields null when the toy has no colorizable output for this role, and SetValues then
    /// receives that null.
    /// </summary>
    private List<double> GetValuesForColorization() => GetColorizableOutput()?.GetAllValuesToColorize();

    private void UpdateWorkingColorizerValues()
    {
        _dynamicColorizer.SetValues(GetValuesForColorization());
    }

    [CanBeNull]
    private IHaveColorizableData GetColorizableOutput() => _toyThatCreatesColorizedOutput.GetColorizableOutput(Role);

    public DynamicColorizer DynamicColorizer => _dynamicColorizer;

    public override void ProcessorRefresh()
    {
        // Values are reloaded before the base refresh, so anything that the base refresh updates
        // reads the new values.
        UpdateWorkingColorizerValues();
        base.ProcessorRefresh();
    }

    public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()=>_toyThatCreatesColorizedOutput;

    /// <summary>
    /// The explicit interface implementation exposes the same view model through the base interface
    /// type.
    /// </summary>
    IDynamicColorizerViewModel_Base IDynamicColorizerSettingsViewModel_Base.DynamicColorizerVm => DynamicColorizerVm;
}
