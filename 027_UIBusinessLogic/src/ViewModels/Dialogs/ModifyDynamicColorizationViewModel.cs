/*
 * Exposes the dynamic-colorizer controls of the colorizer dialog: a colorization style selector
 * and a button that opens the percent-stops dialog. It only supports one working colorizer whose
 * DynamicColorizer is a DynamicColorizer instance, and construction throws otherwise. Each change
 * on the working colorizer view model refreshes the button, whose visibility follows the current
 * style.
 */
using System;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class ModifyDynamicColorizationViewModel : RefreshableVmBase
{
    private readonly IFacade _facade;
    private readonly IDisposable _observeColorizerChanged;

    public ModifyDynamicColorizationViewModel(IFacade facade, IWorkingColorizerViewModel wcVm)
    {
        _facade = facade;
        if 
            (wcVm.NotRepresentingMultipleColorizers(out var wc)
            &&
            wc.DynamicColorizer is DynamicColorizer dynamicColorizer)
        {
           ModifyPercentStopsButton = CreateAddPercentStopsButton(dynamicColorizer);
           ColorizationStyleSelector = CreateColorizationStyleSelector(dynamicColorizer);
           _observeColorizerChanged = wcVm.ObservePropertyChanged().Subscribe(_ => OnColorizerChanged());
        }
        else
        {
            throw new InvalidOperationException();
        }
    }

    private void OnColorizerChanged()
    {
        ModifyPercentStopsButton.ProcessorRefresh();
    }
    
    private SelectableValue<ColorizationStyle> CreateColorizationStyleSelector(DynamicColorizer c)
    {
        // The current style is read live from the colorizer's settings, and choosing one yields a
        // ModifyColorizationStyleCommand instead of writing the setting directly.
        return SelectableValueBuilder.Create(
            new EnumToSelectableEnumSelectorSettings<ColorizationStyle>(
                () => c.Settings.StopColorSettings.ColorizationStyle,
                ColorizationStyleLocalizationProvider.Instance
            ),
            newStyle => new ModifyColorizationStyleCommand(_facade, c, newStyle)); 
    }

    private ButtonValue CreateAddPercentStopsButton(DynamicColorizer c)
    {
        return new ButtonValue(() => PropertyStrings.Boundaries_PercentStopsDialog, () => PropertyStrings.Boundaries_PercentStopsDialog)
        {
            OnUserClicked = () =>
            {
                // The percent-stops dialog is started without awaiting, so the click handler
                // returns at once while that dialog runs.
                var vm = new ModifyPercentStopsDialogViewModel(_facade, c);
                vm.Show().FireAndForget();
                return null;
            },
            VisibilityCheck = ()=>c.Settings.StopColorSettings.ColorizationStyle ==  ColorizationStyle.PercentStops
        };
    }

    public SelectableValue<ColorizationStyle> ColorizationStyleSelector { get; }
    public ButtonValue ModifyPercentStopsButton { get; }

    protected override void OnDispose()
    {
        _observeColorizerChanged.Dispose();
        base.OnDispose();
    }
}
