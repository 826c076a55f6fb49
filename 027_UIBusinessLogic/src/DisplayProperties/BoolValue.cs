/*
 * Binds UI controls to values read from data sources: a tri-state boolean, a button, a selectable
 * list, a color picker, and two pairs that refresh a boolean together with a text or selectable
 * value. On refresh, each class pulls fresh data through its delegates. When the user changes a
 * value, it asks a callback (OnUserChanged, CommandWhenChanged, OnUserClicked or DragCompleted)
 * for a command, fills in the command's description if it has none, and runs it. The boolean, list
 * and date setters check the base class's InRefresh flag, so values pushed in by a refresh do not
 * trigger commands. The color class keeps refresh writes on DisplayValue and user writes on
 * PickerColor instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A checkbox-style value. DisplayValue reports null while the property represents different
    /// values, and BuildingValue maps a null display value to false.
    /// </summary>
    public class BoolValue : EditableDataValue<bool, bool?>, IBoolValue
    {
        /// <summary>
        /// The raw stored value. The DisplayValue getter masks it with null whenever
        /// RepresentsDifferentValues is set.
        /// </summary>
        private bool? _displayValue;

        public BoolValue(Func<string> label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None) : base(label, tooltip)
        {
        }

        public override bool BuildingValue => DisplayValue ?? default;

        public bool? DisplayValue
        {
            get => RepresentsDifferentValues ? null : _displayValue;
            // During a refresh the value is stored exactly as given, null included. A user edit
            // clears the mixed state and turns null into false, so clicking an indeterminate box
            // that sends null stores false.
            set
            {
                if (!InRefresh)
                {
                    RepresentsDifferentValues = false;
                    value ??= false;
                }
                _displayValue = value;
                RaisePropertyChanged(nameof(DisplayValue));

                if (!InRefresh)
                {
                    // Outside a refresh the value can no longer be null after the coalescing
                    // above. So when CommandWhenChanged is set, its command replaces the one from
                    // OnUserChanged, although OnUserChanged is still invoked first.
                    var cmd = OnUserChanged?.Invoke();
                    if(value!=null && CommandWhenChanged!=null)
                        cmd = CommandWhenChanged?.Invoke(value.Value);
                    if (cmd != null)
                    {
                        // The description is filled in before Run so the executed command carries
                        // it.
                        UpdateCommandDescriptionIfNeeded(cmd);
                        cmd.Run();
                    }
                }
            }
        }


        protected override void OnRefresh()
        {
            base.OnRefresh();
            // This goes through the DisplayValue setter, so that setter's InRefresh check decides
            // whether a null from the data source is kept and whether a command runs.
            DisplayValue = DataSource.Invoke();
            RaisePropertyChanged(nameof(DisplayValue));
        }
    }

    /// <summary>
    /// A button whose caption comes from its own label delegate, separate from the property label.
    /// A click runs the command returned by OnUserClicked.
    /// </summary>
    public class ButtonValue : DisplayProperty, IButtonValue
    {
        /// <summary>
        /// Created lazily on the first read of ExecuteCommand and null until then, which is why
        /// OnRefresh uses a null-conditional call on it.
        /// </summary>
        protected ViewModels.Base.AsyncDelegateCommand _executeCommand;
        protected Func<string> _buttonLabelFunc;
        protected string _buttonLabel;

        public ButtonValue(Func<string> labelFunc = null, Func<string> buttonLabelFunc = null,
            DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left) :
            base(labelFunc, tooltip)
        {
            _buttonLabelFunc = buttonLabelFunc;
            Alignment = horizontalAlignment;
            // A missing label delegate yields an empty caption. The caption is re-evaluated on
            // every refresh and culture change.
            ButtonLabel = _buttonLabelFunc?.Invoke() ?? string.Empty;
        }

        public Func<ICommandBase> OnUserClicked { get; set; }


        public Func<IEnumerable<object>> Data { get; set; }

        public virtual IAsyncCommand ExecuteCommand
        {
            get
            {
                if (_executeCommand == null)
                {
                    // The command is built once and reused. If OnUserClicked is unset or returns
                    // null, the click does nothing.
                    _executeCommand = new ViewModels.Base.AsyncDelegateCommand(async unused =>
                        {
                            var cmd = OnUserClicked?.Invoke();
                            if (cmd != null)
                            {
                                UpdateCommandDescriptionIfNeeded(cmd);
                                await cmd.Run();
                            }

                        },
                        unused => IsEnabled);
                }

                return _executeCommand;
            }
        }

        public HorizontalAlignment Alignment { get; protected set; }

        public string ButtonLabel
        {
            get => _buttonLabel;
            set
            {
                // Skipping equal values avoids change notifications on refreshes that produce the
                // same caption.
                if (value == _buttonLabel)
                    return;
                _buttonLabel = value;
                RaisePropertyChanged(nameof(ButtonLabel));
            }
        }

        public override void UpdateCommandDescriptionIfNeeded(ICommandBase cmd)
        {
            // A null command fails the property pattern and is left alone. A command that already
            // has a description keeps it; otherwise the localized Set__0_ format string is filled
            // with the current caption as argument 0.
            if (cmd is { Description: null })
                cmd.Description = string.Format(Strings.Set__0_, ButtonLabel);
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            ButtonLabel = _buttonLabelFunc?.Invoke() ?? string.Empty;
            _executeCommand?.RaiseCanExecuteChangedOnUi();
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            ButtonLabel = _buttonLabelFunc?.Invoke() ?? string.Empty;
        }
    }

    /// <summary>
    /// A list of options read from a delegate, with a single CurrentSelection and a separate
    /// SelectedItems collection. TOption must be a reference type.
    /// </summary>
    public class CollectionValue<TOption> : DisplayProperty, IMultiSelectableValues where TOption : class
    {
        private readonly Func<TOption, TOption, bool> _equalityChecker;
        private readonly SafeObservableCollection<TOption> _selectedItems = new() { NeverOnUiThread = false };
        private readonly SafeObservableCollection<TOption> _items = new() { NeverOnUiThread = false };
        private TOption _currentSelection;
        protected Func<TOption> _backingFunctionForCurrentItem;
        /// <summary>
        /// Invoked on each refresh to rebuild Items; a null delegate or null result counts as an
        /// empty list.
        /// </summary>
        protected Func<IEnumerable<TOption>> _backingFunctionForListDataSource;

        public bool MergeOnRefresh { get; set; } = true;

        public CollectionValue(Func<IEnumerable<TOption>> listDataSource, Func<TOption> currentItemDataSource,
            Func<bool> enabledCheck, string label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None, Func<object, string> namer = null,
            Predicate<object> optionalFilter = null, string itemtemplate = null) :
            base(() => label, tooltip)
        {
            // try to look for a resource if they provided a key
            object res = Injector.GetInstance<IResourceFinder>()?.TryFindResource(itemtemplate ?? "");
            // Template precedence: a resource found for itemtemplate wins. Otherwise a namer sets
            // ListItemNamer together with the "CollectionValueWithNamer" resource. Otherwise the
            // generic list item template is used if it can be found.
            if (res != null)
                ListItemSourceTemplate = res;
            else if (namer != null)
            {
                ListItemNamer = namer;
                ListItemSourceTemplate =
                    Injector.GetInstance<IResourceFinder>().TryFindResource("CollectionValueWithNamer");
            }
            else
            {
                res = Injector.GetInstance<IResourceFinder>()?.TryFindResource("GenericCollectionValueListItemTemplate");
                if (res != null)
                    ListItemSourceTemplate = res;
            }

            EnabledCheck = enabledCheck;
            _backingFunctionForCurrentItem = currentItemDataSource;
            _backingFunctionForListDataSource = listDataSource;
            // AreEqual compares with plain Equals through this checker.
            _equalityChecker = DefaultEqualityChecker;

            // Called last, so the data-source delegates and EnabledCheck that a refresh may read
            // are already assigned.
            ProcessorRefresh();
        }


        public SafeObservableCollection<TOption> Items => _items;

        public bool IsEmpty => _items.Count == 0;

        /// <summary>
        ///     A group of selectable items that can be viewed somewhere else
        /// </summary>
        public SafeObservableCollection<TOption> SelectedItems => _selectedItems;

        /// <summary>
        ///     The item that is currently selected by this dropdown. Do not use for multi-select
        /// </summary>
        public TOption CurrentSelection
        {
            get => _currentSelection;
            set
            {
                // Only a real change raises notifications and, outside a refresh, runs the command
                // returned by OnUserChanged.
                if (!EqualityComparer<TOption>.Default.Equals(_currentSelection, value))
                {
                    // SelectedItem is derived from CurrentSelection, so both notifications are
                    // raised. Change detection here uses the default comparer, not the checker
                    // behind AreEqual.
                    _currentSelection = value;
                    RaisePropertyChanged(nameof(CurrentSelection));
                    RaisePropertyChanged(nameof(SelectedItem));
                    if (InRefresh)
                        return;
                    var cmd = OnUserChanged?.Invoke();
                    if (cmd != null)
                    {
                        UpdateCommandDescriptionIfNeeded(cmd);
                        cmd.Run();
                    }
                }
            }
        }

        /// <summary>
        ///     The template to use for the list items. Can either be a resource, or a specific data template. Does not work with
        ///     ListItemNamer
        /// </summary>
        public object ListItemSourceTemplate { get; set; }

        /// <summary>
        ///     A function for use if you want to use a simple naming function over the items provided and not a data template or
        ///     resource. Does not work with ListItemSourceTemplate
        /// </summary>
        public Func<object, string> ListItemNamer { get; set; }

        public Func<ICommandBase> OnUserChanged { get; set; }

        public bool IsReadOnly => !IsEnabled;

        /// <summary>
        /// The selection is not touched here, so a selected item that disappears from the source
        /// stays in CurrentSelection.
        /// </summary>
        protected override async void OnRefresh()
        {
            base.OnRefresh();
            var assignableResult =
                _backingFunctionForListDataSource?.Invoke()
                    ?.ToList() ?? new List<TOption>();
            // An empty result clears Items and returns early, so the visibility, enabled and
            // IsEmpty notifications of the merge branch are not raised in this case.
            if (!assignableResult.Any())
            {
                _items.Clear();
                return;
            }

            if (MergeOnRefresh)
            {
                // Collection-changed events on the UI thread are shut off while Synchronize
                // reconciles Items with the new list. They are switched back on before the summary
                // notifications below.
                _items.ShutOffCollectionChangedEventsOnUiThread = true;
                _items.Synchronize(assignableResult);
                // Nested items that can refresh themselves, such as the Combo pairs below, are
                // refreshed after the merge.
                foreach (var item in _items.OfType<IRefreshable>())
                    item.ProcessorRefresh();
                _items.ShutOffCollectionChangedEventsOnUiThread = false;
                RaisePropertyChanged(nameof(IsVisible));
                RaisePropertyChanged(nameof(IsEnabled));
                RaisePropertyChanged(nameof(IsEmpty));
            }
            else
            {
                _items.Clear();
                _items.AddRange(assignableResult);
            }
        }

        /// <summary>
        /// A plain property with no change notification. While it is set, SelectedItem reads as
        /// null.
        /// </summary>
        public bool RepresentsDifferentValues { get; set; }

        public object SelectedItem
        {
            get => RepresentsDifferentValues ? null : (object)CurrentSelection;
            // The cast throws InvalidCastException for a non-null value that is not a TOption;
            // null passes through and clears the selection.
            set => CurrentSelection = (TOption)value;
        }

        public string GetName(object obj)
        {
            // Anything that is not a TOption, including null, gets an empty name.
            if (!(obj is TOption option))
                return "";
            return ListItemNamer == null ? obj.ToString() : ListItemNamer(option);
        }

        /// <summary>
        /// A new list snapshot is built on every read.
        /// </summary>
        public List<object> NonGenericDataSource => _items.OfType<object>().ToList();

        public bool AreEqual(object one, object two)
        {
            // Null fails both type tests, so two nulls compare as not equal.
            if (!(one is TOption item) || !(two is TOption selection))
                return false;
            return _equalityChecker(item, selection);
        }

        private bool DefaultEqualityChecker(TOption obj, TOption curSel)
        {
            // A null item never equals anything, not even a null selection.
            return obj?.Equals(curSel) ?? false;
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            // Only items that implement ICultureChanged are notified.
            foreach (var value in Items)
            {
                if (value is ICultureChanged cc)
                    cc.OnCultureChanged();
            }
        }
    }

    /// <summary>
    /// A color property whose display value is an untyped object. IColorService converts it to and
    /// from the System.Drawing Color used by the data source and BuildingValue.
    /// </summary>
    public class ColorValue : EditableDataValue<Color, Color>
    {
        private object _displayValue;
        protected bool _isPaletteOpen;

        public ColorValue(bool showAlpha, Func<string> label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None) : base(label, tooltip)
        {
            ShowAlpha = showAlpha;
        }

        public bool ShowAlpha { get; protected set; }


        /// <summary>
        /// The color service is resolved on every read.
        /// </summary>
        public override Color BuildingValue =>
            Injector.GetInstance<IColorService>().FromMediaColor(DisplayValue);

        public object DisplayValue
        {
            get => _displayValue;
            set
            {
                // Both sides are object, so this is a reference comparison; an equal color held in
                // a different object still counts as a change.
                if (value == _displayValue)
                    return;
                _displayValue = value;
                // PickerColor mirrors DisplayValue, so both notifications are raised.
                RaisePropertyChanged(nameof(PickerColor));
                RaisePropertyChanged(nameof(DisplayValue));
            }
        }

        /// <summary>
        /// The user-facing entry point. It stores through DisplayValue and then runs the command
        /// from OnUserChanged, while refreshes write DisplayValue directly and never reach this
        /// code.
        /// </summary>
        public object PickerColor
        {
            get => DisplayValue;
            set
            {
                if (value == DisplayValue)
                    return;
                DisplayValue = value;
                var cmd = OnUserChanged();
                if (cmd == null)
                    return;
                // During a slider drag each intermediate command is marked CanUndo = false and run
                // without a description. DragCompleted supplies the described command when the
                // drag ends.
                if (Dragging)
                {
                    cmd.CanUndo = false;
                    cmd.Run();
                }
                else
                {
                    UpdateCommandDescriptionIfNeeded(cmd);
                    cmd.Run();
                }
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            // The Drawing color from the data source is converted to the picker's representation.
            var col = DataSource.Invoke();
            DisplayValue = Injector.GetInstance<IColorService>().FromDrawingColor(col);
        }

        public Func<ICommandBase> DragCompleted { get; set; }

        public Action DragStarted { get; set; }

        public Action PaletteOpened { get; set; }

        public Action PaletteClosed { get; set; }

        /// <summary>
        ///     this is set to true during the drag of the selector.
        /// </summary>
        public bool Dragging { get; protected set; }

        /// <summary>
        ///     when the user starts dragging a slider on the color picker, this handles it
        /// </summary>
        public System.Windows.Input.ICommand OnDragStarted =>
            new Prism.Commands.DelegateCommand(() =>
            {
                // The flag is set before DragStarted runs, so the callback and any PickerColor
                // writes already see the drag state.
                Dragging = true;
                DragStarted?.Invoke();
            });

        /// <summary>
        ///     when the user stops dragging a slider on the color picker, this handles it
        /// </summary>
        public System.Windows.Input.ICommand OnDragEnded =>
            new Prism.Commands.DelegateCommand(() =>
            {
                // The flag is cleared before DragCompleted is invoked, so its command and later
                // picker changes follow the non-drag path.
                Dragging = false;
                var cmd = DragCompleted?.Invoke();
                if (cmd == null)
                    return;
                UpdateCommandDescriptionIfNeeded(cmd);
                cmd.Run();
            });

        public virtual bool IsPaletteOpen
        {
            get => _isPaletteOpen;
            set
            {
                // Open and close callbacks fire only on an actual transition, never for repeated
                // assignments of the same state.
                if (value == _isPaletteOpen)
                    return;
                _isPaletteOpen = value;
                RaisePropertyChanged(nameof(IsPaletteOpen));
                if (_isPaletteOpen)
                    PaletteOpened?.Invoke();
                else
                    PaletteClosed?.Invoke();
            }
        }
    }

    /// <summary>
    /// Refreshes the BoolValue first and then TextValue; both must be assigned before
    /// ProcessorRefresh is called.
    /// </summary>
    public class ComboBoolTextValue : IRefreshable
    {
        public BoolValue BoolValue { get; set; }
        public ITextEntryValue TextValue { get; set; }

        public void ProcessorRefresh()
        {
            BoolValue.ProcessorRefresh();
            TextValue.ProcessorRefresh();
        }
    }

    /// <summary>
    /// Refreshes the BoolValue first and then SelectableValue; both must be assigned before
    /// ProcessorRefresh is called.
    /// </summary>
    public class ComboBoolSelectableValue : IRefreshable
    {
        public BoolValue BoolValue { get; set; }
        public ISelectableValue SelectableValue { get; set; }

        public void ProcessorRefresh()
        {
            BoolValue.ProcessorRefresh();
            SelectableValue.ProcessorRefresh();
        }
    }
}
