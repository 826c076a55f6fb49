/*
 * Backs a combo box with an option list and a current selection, both read from delegates supplied
 * by the caller. Choosing a value runs the caller's command. A refresh re-reads the options, the
 * visibility and enabled state, and the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Components;

public class ComboBoxSource<T> : RefreshableVmBase
{
    private readonly IFacade _facade;
    private readonly Func<IEnumerable<T>> _getOptions;
    private readonly Func<T> _getSelected;
    private readonly Func<T, ICommandBase> _selectionChanged;
    private SafeObservableCollection<T> _options;
    private T _selectedOption;

    /// <summary>
    /// An alternative would be to use an RxSafeWrapper, but that introduces a lot of complexity that isn't needed for this
    /// </summary>
    public ComboBoxSource(IFacade facade, Func<IEnumerable<T>> options, Func<T> selected, Func<T, ICommandBase> selectionChanged)
    {
        _facade = facade;
        _getOptions = options;
        _getSelected = selected;
        _selectionChanged = selectionChanged;
        // Both delegates are called here, so they must already work at construction time.
        _selectedOption = _getSelected();
        _options = new SafeObservableCollection<T>(_getOptions().ToList());
    }

    public SafeObservableCollection<T> Options
    {
        get => _options;
        set
        {
            _options = value;
            RaisePropertyChanged(nameof(Options));
        }
    }

    public T SelectedOption
    {
        get => _selectedOption;
        set
        {
            // Equal or null values are ignored, so clearing the selection never runs the command.
            // The setter raises no PropertyChanged event itself.
            if(Equals(value, _selectedOption))
                return;
            if(value == null)
                return;
            _selectedOption = value;
            _selectionChanged?.Invoke(value)?.Run();
        }
    }

    /// <summary>
    /// With no check delegate assigned, the combo box counts as visible and enabled.
    /// </summary>
    public bool IsVisible => VisibilityCheck?.Invoke() ?? true;
    public bool IsEnabled => EnabledCheck?.Invoke() ?? true;
    public Func<bool>? VisibilityCheck { get; set; }
    public Func<bool>? EnabledCheck { get; set; }

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        // Runs without being awaited. Options are synchronized on the dispatcher, and only after
        // that completes are the state notifications raised. The selection is written to the
        // field, not through the setter, so a refresh never runs the selection-changed command.
        _ = Task.Run(async()=> 
        {
            await Dispatcher.BeginInvoke(() => Options.Synchronize(_getOptions().ToList()));
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(IsEnabled));
            _selectedOption = _getSelected();
            RaisePropertyChanged(nameof(SelectedOption));
        });
    }
}
