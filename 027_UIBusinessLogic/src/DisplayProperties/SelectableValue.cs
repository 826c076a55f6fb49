/*
 * Holds one selection from a list of options for a bound picker, with options taken from
 * optionSource and the selected item from dataSource. A change to CurrentSelection builds a
 * command, from CommandWhenChanged for the item or else OnUserChanged, and runs it. Refreshes
 * instead write the selection field directly while InRefresh is set. When listCanChange is true,
 * OnRefresh re-reads the options and compares them item by item with the equality checker. On any
 * difference it resynchronizes the observable AvailableOptions on the dispatcher and then takes
 * the selection from DataSource. An ISelectableObject face casts between object and T.
 */
using System.Collections.Specialized;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic.DisplayProperties;

public class SelectableValue<T> : EditableDataValue<T, T>, ISelectableValue<T>, ISelectableObject
{
    /// <summary>
    /// Fixed at construction; when false, OnRefresh never re-reads the options and refreshes only
    /// the selection.
    /// </summary>
    private readonly bool _backingListCanChange;
    protected Func<IEnumerable<T>> _backingListSource;
    private readonly Func<string> _noItemsString;

    /// <summary>
    /// Snapshot of the last options read, used for change detection and MissingInformation; it is
    /// replaced on change, not modified.
    /// </summary>
    protected List<T> _backingList;
    /// <summary>
    /// By default, items are compared with Equals called on the first argument.
    /// </summary>
    private readonly Func<T, T, bool> _equalityChecker;
    private T _currentSelection;
    private SafeObservableCollection<T> _availableOptions;

    public SelectableValue(
        bool listCanChange,
        Func<IEnumerable<T>> optionSource,
        Func<T> dataSource,
        Func<string> label,
        DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None,
        Func<bool> enabledFunc = null,
        Func<T, string> namer = null,
        Func<T, T, bool> equality = null,
        Func<string> noItemsString = null)
        : base(label, tooltip)
    {
        _backingListCanChange = listCanChange;
        _equalityChecker = equality ?? DefaultEqualityChecker;
        NamerFunc = namer ?? DefaultOptionName;
        EnabledCheck = enabledFunc;
        _backingListSource = optionSource;
        _noItemsString = noItemsString;
        // The options are read once here; a null source or a null result gives an empty list.
        _backingList = _backingListSource?.Invoke()?.ToList() ?? new List<T>();
        AvailableOptions = new SafeObservableCollection<T>(_backingList)
        {
            NeverOnUiThread = false
        };
        if (dataSource != null)
        {
            DataSource = dataSource;
            CurrentSelection = DataSource();
        }
    }

    #region ISelectableValue<T>

    /// <summary>
    /// There are no options.
    /// </summary>
    public bool MissingInformation => !_backingList.Any();

    /// <summary>
    /// Text about the reasons why there are no options.
    /// </summary>
    public string InformationText => _noItemsString?.Invoke();

    /// <summary>
    /// Is this property true readonly?
    /// </summary>
    public bool TrueReadOnly => EnabledCheck?.Invoke() == false;

    /// <summary>
    /// The available options for this property.
    /// </summary>
    public IEnumerable<T> AvailableOptionsList => _backingListSource?.Invoke()?.ToList() ?? new();

    /// <summary>
    /// The current selection for this ISelectableObject.
    /// </summary>
    public T NonGenericCurrentSelection => CurrentSelection;

    /// <summary>
    /// Unlike the CurrentSelection setter, this updates and notifies without building or running
    /// any command.
    /// </summary>
    public void SetSelectedItem(T item)
    {
        if (!_equalityChecker(_currentSelection, item))
        {
            _currentSelection = item;
            RaisePropertyChanged(nameof(CurrentSelection));
        }
    }

    /// <summary>
    /// Null items become an empty string without reaching NamerFunc.
    /// </summary>
    public Func<T, string> OptionName => o => o != null ? NamerFunc(o) : string.Empty;

    public Func<T, string> NamerFunc { get; set; }

    protected static string DefaultOptionName(T obj) => obj.ToString();

    /// <summary>
    /// A null first argument never matches, so null compared with null counts as a change.
    /// </summary>
    private static bool DefaultEqualityChecker(T obj, T curSel) => obj?.Equals(curSel) == true;

    /// <summary>
    /// The value that goes back into the DataSource when Refresh is called.
    /// </summary>
    public override T BuildingValue => CurrentSelection;

    /// <summary>
    /// If true, will update the value even if CurrentSelection is null
    /// </summary>
    public bool UpdateCurrentSelectionWhenNull { get; set; }

    public T CurrentSelection
    {
        get => _currentSelection;
        set
        {
            // Equal selections are ignored; with the default checker a null-to-null assignment
            // still passes through to the null check below.
            if (_equalityChecker(_currentSelection, value))
            {
                return;
            }

            _currentSelection = value;
            RaisePropertyChanged(nameof(CurrentSelection));
            // A null selection is stored and announced but runs no command unless
            // UpdateCurrentSelectionWhenNull is set.
            if (_currentSelection == null
                && !UpdateCurrentSelectionWhenNull)
            {
                return;
            }

            // Selections made during a refresh come from the data, so no command is run for them.
            if (InRefresh)
            {
                return;
            }

            ICommandBase command;
            if (CommandWhenChanged is not null)
            {
                // An item-specific command builder takes priority over the general OnUserChanged
                // hook.
                command = CommandWhenChanged(value);
            }
            else
            {
                command = OnUserChanged?.Invoke();
            }

            if (command == null)
            {
                return;
            }

            // The command's description may be updated before it runs.
            UpdateCommandDescriptionIfNeeded(command);
            command.Run();
        }
    }

    /// <summary>
    /// Gets the available options for this IDisplayProperty
    /// </summary>
    public INotifyCollectionChanged AvailableOptions
    {
        get => _availableOptions;
        protected set
        {
            if (value == _availableOptions)
            {
                return;
            }
            _availableOptions = value as SafeObservableCollection<T>;
            // We raise this property changed so that the binding is reapplied. Since ItemsSource
            // and SelectionChanged are linked to two different properties in the VM, they may get
            // out of sync.  Reapplying the binding will bring them back in sync.
            RaisePropertyChanged(nameof(AvailableOptions));
        }
    }

    #endregion

    protected override void OnRefresh()
    {
        base.OnRefresh();
        // Set only after the base refresh and held until the notifications below have been raised.
        InRefresh = true;
        if (_backingListCanChange)
        {
            bool anyChanges = false;
            List<T> backingListCopy = _backingListSource?.Invoke()?.ToList() ?? new();
            // A different count means the list changed; otherwise items are compared by position,
            // so [A, B] against [B, A] also counts as a change.
            if (backingListCopy.Count != _backingList.Count)
            {
                anyChanges = true;
            }
            else
            {
                for (int i = 0; i < _backingList.Count; i++)
                {
                    if (!_equalityChecker(_backingList[i], backingListCopy[i]))
                    {
                        anyChanges = true;
                        break;
                    }
                }
            }

            if (anyChanges)
            {
                _backingList = backingListCopy;
                UpdateCollection();
            }
            else
            {
                // The options are unchanged, so only the selection is re-read.
                _currentSelection = DataSource();
            }
        }
        else
        {
            _currentSelection = DataSource();
        }

        // Listeners are notified once at the end, after both the list and the selection are
        // settled.
        RaisePropertyChanged(nameof(GenericOptionName));
        RaisePropertyChanged(nameof(CurrentSelection));
        RaisePropertyChanged(nameof(InformationText));
        RaisePropertyChanged(nameof(MissingInformation));
        InRefresh = false;
    }

    private void UpdateCollection()
    {
        T curSel = _currentSelection;
        T dataSource = DataSource();
        var backingListCopy = _backingList.ToList();
        // Membership uses the list's default equality, not the custom checker.
        bool curSelNotInBackingList = !_backingList.Contains(curSel);
        // If the old selection is gone from the new options, the selection is replaced before the
        // collection syncs; otherwise it is replaced after.
        if (curSelNotInBackingList)
        {
            UpdateCurrentSelection(dataSource);
        }

        // Synchronize runs on the dispatcher with collection-changed events on the UI thread
        // switched off around it, using a copy of the list taken before the call.
        Dispatcher.Invoke(
            async () =>
            {
                _availableOptions.ShutOffCollectionChangedEventsOnUiThread = true;
                _availableOptions.Synchronize(backingListCopy);
                _availableOptions.ShutOffCollectionChangedEventsOnUiThread = false;
            });

        if (!curSelNotInBackingList)
        {
            UpdateCurrentSelection(dataSource);
        }
    }

    private void UpdateCurrentSelection(T newItem)
    {
        _currentSelection = newItem;
        RaisePropertyChanged(nameof(CurrentSelection));
    }

    /// <summary>
    /// Fired when the culture has been changed
    /// </summary>
    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        // Only options that implement ICultureChanged are told about the culture change; their
        // names may change, so the option names and the selection are re-announced.
        foreach (ICultureChanged option in _backingList.OfType<ICultureChanged>())
        {
            option.OnCultureChanged();
        }

        RaisePropertyChanged(nameof(GenericOptionName));
        RaisePropertyChanged(nameof(CurrentSelection));
    }

    #region ISelectableValue

    /// <summary>
    /// Each call casts the item to T, so an object of another type makes the cast throw.
    /// </summary>
    public Func<object, string> GenericOptionName => o => OptionName((T)o);

    /// <summary>
    /// Invokes the option source again on every read instead of using the synced AvailableOptions
    /// collection, then boxes each item.
    /// </summary>
    IEnumerable<object> ISelectableObject.AvailableOptionsList =>
        AvailableOptionsList.Select(option => (object)option);

    object ISelectableObject.CurrentSelection => CurrentSelection;

    void ISelectableObject.SetSelectedItem(object item) => SetSelectedItem((T)item);

    Func<object, ICommandBase> ISelectableObject.CommandWhenChanged
    {
        // Wraps the typed builder in an untyped one that casts each item to T, and returns null
        // when no builder is set.
        get => CommandWhenChanged is not null
            ? item => CommandWhenChanged((T)item)
            : null;
        // The setter wraps the untyped delegate; a null value clears the command.
        set => CommandWhenChanged = value is not null
            ? item => value(item)
            : null;
    }

    #endregion
}
