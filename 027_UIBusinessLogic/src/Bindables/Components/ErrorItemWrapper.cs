/*
 * Wraps error items as refreshable rows and chart points. The base wrapper shows the item's name
 * and value, and flags the value with a tolerance predicate supplied by the owner. Its delete
 * button removes the row through an owner callback and returns a delete command from an
 * owner-supplied factory. Chart X comes from the item's index and Y from its displayed value.
 * Selection is kept in one static collection shared by every wrapper. Subclasses add a delta
 * vector display, best-fit toggles backed by a weight toy, or nested wrappers for an item's child
 * errors.
 */
using System;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Components
{
    [DebuggerDisplay("Error: {" + nameof(ItemName) + "."+nameof(ItemName.BindableText)+ "}, Value: {" + nameof(Value) + "."+nameof(Value.BuildingValue)+"}")]
    public class ErrorItemWrapper : RefreshableVmBase, IChartPoint
    {
        protected readonly IFacade _facade;
        private TextValue _name;

        private double _index;
        /// <summary>
        /// Private protected so subclasses can hand the same predicate to the delta bindable and to
        /// nested wrappers.
        /// </summary>
        private protected Func<double, bool> _isOutsideTolerance;

        private readonly Func<ErrorItemWrapper, DeleteCommand> _getDeleteForThisItem;
        private readonly Action<ErrorItemWrapper> _removeItem;

        private LengthValue _value;
        private ButtonValue _deleteItem;

        public ErrorItem ErrorItem { get; set; }
        
        /// <summary>
        /// The base wrapper is always visible; the best-fit subclass overrides this.
        /// </summary>
        public virtual bool IsVisible { get; } = true;

        public ErrorItemWrapper(IFacade facade, ErrorItem errorItem, double index, Func<double, bool> isOutsideTolerance,  Func<ErrorItemWrapper, DeleteCommand> getDeleteForItem, Action<ErrorItemWrapper> removeItem)
        {
            _facade = facade;
            ErrorItem = errorItem;
            _index = index;
            _isOutsideTolerance = isOutsideTolerance;
            _getDeleteForThisItem = getDeleteForItem;
            _removeItem = removeItem;

            // Setting IsSelected to false on a new instance changes nothing in the shared
            // selection, but it still raises a change notification.
            LabelVisibility = false;
            IsSelected = false;
        }

        

        /// <summary>
        /// The predicate is re-evaluated on every read against the raw value, not the displayed
        /// one.
        /// </summary>
        public bool IsOutsideTolerance => _isOutsideTolerance.Invoke(ErrorItem.Value);

        /// <summary>
        /// Created on first use; DataSource reads ErrorItem at display time, so assigning a new
        /// ErrorItem changes the shown name.
        /// </summary>
        public TextValue ItemName => _name ??= new TextValue(() => _facade, () => Strings.Name, DisplayPropertyTooltip.None, false)
        {
            DataSource = () => ErrorItem?.Name
        };

        /// <summary>
        /// The factory is invoked on every read, both by the button's visibility check and by its
        /// click.
        /// </summary>
        public DeleteCommand GetDeleteCommand => _getDeleteForThisItem.Invoke(this);

		/// <summary>
		/// On click the row is removed through the owner's callback first, and then the factory's
		/// delete command is returned. The button is hidden whenever the factory yields null.
		/// </summary>
		public ButtonValue DeleteItem => _deleteItem ??= new ButtonValue(() => "", () => "", DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
			OnUserClicked = () =>
			{
				_removeItem.Invoke(this);
				return GetDeleteCommand;
			},
            
            VisibilityCheck = () => GetDeleteCommand != null
        };

        public LengthValue Value => _value ??= new LengthValue(() => _facade, () => PropertyStrings.Value, DisplayPropertyTooltip.None, false)
        {
            DataSource = () => ErrorItem?.Value,
            DataValueIsOutOfRangeCheck = () => IsOutsideTolerance
        };

        /// <summary>
        /// Magnitude of the raw value: for example, -0.3 gives 0.3, and a null item gives 0.
        /// </summary>
        public double Deviation => Math.Abs(ErrorItem?.Value ?? 0);

        /// <summary>
        /// A fixed marker string, so a binding that falls back to ToString shows it plainly.
        /// </summary>
        public override string ToString() => "INCORRECT BINDING PATH";

        #region Chart Stuff

        public double XVal => _index;

        /// <summary>
        /// Uses the display-side value rather than the raw one, and uses 0 when there is none.
        /// </summary>
        public double YVal => Value.DisplayValue.Value ?? 0;

        /// <summary>
        /// Static, so selection is shared across every wrapper instance and list; IsSelected is
        /// just membership in this collection.
        /// </summary>
        public static SafeObservableCollection<ErrorItemWrapper> SelectedItems { get; } = new();

        public string Name => ItemName.BindableText;

        public bool LabelVisibility { get; set; }

        public bool IsSelected
        {
            get => SelectedItems.Contains(this);
            set
            {
                // Adding only when absent and removing only when present keeps the collection free
                // of duplicates; setting the current state again only raises the notification.
                if (!SelectedItems.Contains(this) && value)
                    SelectedItems.Add(this);

                if (SelectedItems.Contains(this) && !value)
                    SelectedItems.Remove(this);

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The chart properties are computed, so a refresh must raise their change notifications
        /// explicitly.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(XVal));
            RaisePropertyChanged(nameof(YVal));
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(LabelVisibility));
            RaisePropertyChanged(nameof(IsSelected));
            RaisePropertyChanged(nameof(IsOutsideTolerance));
            RaisePropertyChanged(nameof(IsVisible));
        }
        #endregion
    }


    public class ErrorItemVecWrapper : ErrorItemWrapper
    {
        /// <summary>
        /// Hides the base ErrorItem with a typed, get-only one. Both hold the same object after
        /// construction, and this class's members read this one.
        /// </summary>
        public ErrorItemVec ErrorItem { get; }

        public ErrorItemVecWrapper(IFacade facade, ErrorItemVec errorItem, double index, Func<double, bool> isOutsideTolerance,
            Func<ErrorItemWrapper, DeleteCommand> getDeleteForItem, Action<ErrorItemWrapper> removeItem) : base(facade,
            errorItem, index, isOutsideTolerance, getDeleteForItem, removeItem)
        {
            ErrorItem = errorItem;
        }

        private FreeVectorValue _deltaDisplay;

        [Refreshable]
        public FreeVectorValue DeltaDisplay => _deltaDisplay
            ??= new FreeVectorValue(() => _facade, () => PropertyStrings.Delta, DisplayPropertyTooltip.None, true)
                { DataSource = () => ErrorItem?.Delta ?? NVector3.Invalid };

        /// <summary>
        /// Null here, so the delta bindable gets a null used-in-fit state; the best-fit subclass
        /// overrides it.
        /// </summary>
        public virtual BoolValue UsedInFit => null;

        private DeltaFreeVectorBindable _deltaBindable;
        [Refreshable]
        public DeltaFreeVectorBindable DeltaBindable => _deltaBindable ??=
            new DeltaFreeVectorBindable(_facade, () => ErrorItem?.Delta ?? NVector3.Invalid, _isOutsideTolerance,
                () => UsedInFit?.BuildingValue);
    }

    public class ErrorItemVecBestFitWrapper : ErrorItemVecWrapper
    {
        private readonly Alignment _alignment;

        public ErrorItemVecBestFit ErrorItem { get; }
        public Cubby NominalCubby => ErrorItem?.NominalCubby;

        /// <summary>
        /// With no cubby or no stored weight toy, a new weight toy with weight 1.0 is built on each
        /// read and not kept.
        /// </summary>
        public WeightToyVector WeightToy => NominalCubby?.GetWeightToy<WeightToyVector>() ?? new WeightToyVector(_alignment, 1.0);

        public ErrorItemVecBestFitWrapper(IFacade facade, Alignment alignment, ErrorItemVecBestFit errorItem, double index, Func<double, bool> isOutsideTolerance,
            Func<ErrorItemWrapper, DeleteCommand> getDeleteForItem, Action<ErrorItemWrapper> removeItem) : base(facade, errorItem, index, isOutsideTolerance, getDeleteForItem, removeItem)
        {
            _alignment = alignment;
            ErrorItem = errorItem;
        }

        /// <summary>
        /// Hidden unless the item is used in the fit; a null item counts as hidden.
        /// </summary>
        public override bool IsVisible => ErrorItem?.UsedInFit ?? false;

        private BoolValue _usedInFit;

        [Refreshable]
        public override BoolValue UsedInFit => _usedInFit ??= new BoolValue(
           () => PropertyStrings.Used_In_Fit,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => ErrorItem?.UsedInFit,
            EnabledCheck = () => NominalCubby?.GetToy().Locked == false
        };

        private BoolValue _usingOverallWeight;
        [Refreshable]
        public BoolValue UsingOverallWeight => _usingOverallWeight ??= new BoolValue(
            () => PropertyStrings.Using_Overall_Weight,
           DisplayPropertyTooltip.None)
        {
            DataSource = () => (WeightToy.GetWeightValueOrDefault(_alignment).OverallWeight > 0),
            CommandWhenChanged = val => InsertOrUpdateWeightCommand.OverallWeight(_facade, _alignment, WeightToy, NominalCubby, NominalCubby.GetToy(),
                val ? 1.0 : 0.0),
            EnabledCheck = () => NominalCubby?.GetToy().Locked == false
        };   
    }


    public class ErrorItemWithItemsWrapper : ErrorItemWrapper
    {
        public AlignmentNetwork Alignment { get; }
        public ErrorItemWithItems ErrorItem { get; }

        public ErrorItemWithItemsWrapper(IFacade facade, AlignmentNetwork alignment, ErrorItemWithItems errorItem, double index, Func<double, bool> isOutsideTolerance,
            Func<ErrorItemWrapper, DeleteCommand> getDeleteForItem, Action<ErrorItemWrapper> removeItem) : base(facade, errorItem, index, isOutsideTolerance, getDeleteForItem, removeItem)
        {
            Alignment = alignment;
            ErrorItem = errorItem;
        }

        private CollectionValue<ErrorItemWrapper> _errors;
        [Refreshable]
        public CollectionValue<ErrorItemWrapper> Errors
        {
            get
            {
                if (_errors == null)
                {
                    // Each call builds fresh wrappers, indexed 0 to n-1 by position in a snapshot
                    // of the child list.
                    Func<System.Collections.Generic.List<ErrorItemWrapper>> listSource = () =>
                    {
                        System.Collections.Generic.List<ErrorItemWrapper> errors = new System.Collections.Generic.List<ErrorItemWrapper>();

                        if (ErrorItem == null)
                            return errors;

                        System.Collections.Generic.List<ErrorItem> items = ErrorItem.ErrorList.ToList();

                        if (items == null || items.Count == 0)
                            return errors;

                        for (int i = 0; i < items.Count; ++i)
                        {
                            // Deleting a child targets the first holder of its source entity, cast
                            // to Toy, and its removal callback takes the row out of this
                            // collection's items.
                            errors.Add(new ErrorItemWrapper(_facade, items[i], i, _isOutsideTolerance, wrapper => new DeleteCommand(_facade, new[] { ((Toy) wrapper.ErrorItem.SourceEntity).GetFirstHolderOfMe() }), wrapper =>
							{
	                           	Errors.Items.Remove(wrapper);
							}));
                        }

                        return errors;
                    };

                    _errors = new CollectionValue<ErrorItemWrapper>(
                        listSource,
                        () => Enumerable.FirstOrDefault(listSource()),
                        () => !Alignment.Locked,
                        PropertyStrings.Errors,
                        DisplayPropertyTooltip.None);
                }

                return _errors;
            }
        }
    }
}
