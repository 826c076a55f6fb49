/*
 * Shared view-model logic for a bindable slider or stepper over one editable display property. The
 * slider keeps a building-unit value in _sliderValue but exposes display units; subclasses supply
 * unit conversion, equality, bounds, ticks and stepping. An edit made outside a drag runs the
 * property's CommandWhenChanged at once. During a drag only the OnSlideChanging preview runs, and
 * the command runs when the drag ends. Each applied change is wrapped in an undoable
 * GenericCommand, and ProcessorRefresh resynchronises the slider from the property.
 */
using GARSALIA.Core;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows.Input;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public abstract class IteratorControlBase<TProperty, TBldg, TBldgNullable> : RefreshableVmBase, IDisplayProperty, IRefreshable, IIterativeValue, IVisible
        where TProperty : EditableDataValue<TBldg, TBldgNullable>
    {
        protected readonly Func<IFacade> _facade;
        /// <summary>
        /// The building value captured when a drag starts; it is the undo target and decides
        /// whether the drag changed anything.
        /// </summary>
        private TBldg _dragStartValue;
        protected TBldg _sliderValue;
        /// <summary>
        /// Set by OnDragStarted and cleared by OnDragEnded. While set, slider changes go to the
        /// preview callback instead of the command.
        /// </summary>
        protected bool _inDrag;

        public abstract TBldg DisplayStepSize { get; }
        protected internal abstract TBldg GetDisplayValue(TBldg value);
        protected internal abstract TBldg GetBuildingValue(TBldg displayValue);
        protected internal abstract bool AreEqual(TBldg oldValue, TBldg newValue);
        protected internal abstract bool GreaterThanMax(TBldg value);
        protected internal abstract bool LessThanMin(TBldg value);
        protected abstract TBldg[] GetTicks { get; }

        public abstract TBldg NextStepBuildingValue(TBldg currentValue);
        public abstract TBldg PreviousStepBuildingValue(TBldg currentValue);

        protected IteratorControlBase(Func<IFacade> facade, TProperty property, Action<TBldg> onSlideChanging)
        {
            _facade = facade;
            OnSlideChanging = onSlideChanging;
            CommandWhenChanged = property.CommandWhenChanged;
            DisplayProperty = property;

            // A missing CommandWhenChanged is rejected at construction, because every edit path
            // ends in that command.
            if (property.CommandWhenChanged is null)
            {
                throw new InvalidOperationException(
                    "This control requires commandWhenChanged to be implemented for the display property " + property.Label);
            }

            _sliderValue = DisplayProperty.BuildingValue;
        }

        #region Property Actions

        public Action<TBldg> OnSlideChanging { get; }
        public Func<TBldg, ICommandBase> CommandWhenChanged { get; }
        public Func<TBldg, TBldg> StepSizeFunction { get; set; }

        #endregion

        #region Properties
        public TBldg DisplayMinValue => GetDisplayValue(this.DisplayProperty.MinValue);
        public TBldg DisplayMaxValue => GetDisplayValue(this.DisplayProperty.MaxValue);

        [Refreshable]
        public TProperty DisplayProperty { get; }
        public string Label => DisplayProperty as DisplayProperty is null ? null : DisplayProperty.Label;
        public string Tooltip => DisplayProperty as DisplayProperty is null ? null : DisplayProperty.Tooltip.ToString();
        public bool IsEnabled => DisplayProperty as DisplayProperty is null ? false : DisplayProperty.IsEnabled;
        public bool IsVisible => DisplayProperty as DisplayProperty is null ? false : DisplayProperty.IsVisible;
        
        protected virtual string GetCultureInvariantTickLabel(TBldg value) => value.ToString();

        public virtual TBldg SliderValue
        {
            get => GetDisplayValue(_sliderValue);
            set
            {
                // The bound value arrives in display units and is converted and clamped in
                // building units. For example, if MaxValue is 10 and the converted value is 12,
                // then 10 is stored.
                var newValue = GetBuildingValue(value);

                if (GreaterThanMax(newValue))
                {
                    newValue = DisplayProperty.MaxValue;
                }
                if (LessThanMin(newValue))
                {
                    newValue = DisplayProperty.MinValue;
                }

                if (!AreEqual(_sliderValue, newValue))
                {
                    _sliderValue = newValue;

                    // During a drag with no OnSlideChanging callback nothing runs, and the value
                    // waits in _sliderValue until OnDragEnded.
                    if (_inDrag && OnSlideChanging is not null)
                    {
                        OnSlideChanging(_sliderValue);
                    }
                    else if (!_inDrag)
                    {
                        // The property's current value is passed as the undo target before the
                        // property itself changes.
                        RunCommand(_sliderValue, DisplayProperty.BuildingValue);
                    }

                    DisplayProperty.ProcessorRefresh();
                }
            }
        }
        public string TicksDisplay => string.Join(",", GetTicks.Select(GetCultureInvariantTickLabel));
        public virtual ICommand OnDragStarted => new DelegateCommand(() =>
        {
            _dragStartValue = DisplayProperty.BuildingValue;
            _inDrag = true;
        });
        public virtual ICommand OnDragEnded => new DelegateCommand(() =>
        {
            _inDrag = false;
            // A drag that ends where it started runs no command, so no empty undo step is
            // recorded.
            if (!AreEqual(_sliderValue, _dragStartValue))
            {
                RunCommand(_sliderValue, _dragStartValue);
            }
        });
        
        private void RunCommand(TBldg newValue, TBldg oldValue)
        {
            var cmd = new GenericCommand(_facade());
            // The real command is built only when the wrapper runs, and its CanUndo and
            // Description are copied onto the wrapper. If CommandWhenChanged returns null, the
            // wrapper drops its undo action.
            cmd.OnDo = () =>
            {
                var command = CommandWhenChanged(newValue);
                if (command is not null)
                {
                    cmd.CanUndo = command.CanUndo;
                    cmd.Description = command.Description;
                    command.Do();
                }
                else
                {
                   cmd.OnUndo = null;
                }
            };

            cmd.OnUndo = () =>
            {
                // Undo re-applies the old value through a fresh command rather than undoing the
                // inner command.
                CommandWhenChanged(oldValue)?.Do();
            };

            cmd.Run();
        }

        #endregion

        #region Overrides

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(DisplayStepSize));
            RaisePropertyChanged(nameof(DisplayMaxValue));
            RaisePropertyChanged(nameof(DisplayMinValue));
            // Resets the slider from the property before notifying, so a value changed elsewhere,
            // or by undo, shows on the slider.
            _sliderValue = DisplayProperty.BuildingValue;
            RaisePropertyChanged(nameof(SliderValue));
            RaisePropertyChanged(nameof(TicksDisplay));
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(IsEnabled));
        }

        #endregion

        #region Interface Implementation

        public virtual void OnIncreaseStep()
        {
            var newValue = NextStepBuildingValue(_sliderValue);
            SliderValue = GetDisplayValue(newValue);
            // The setter refreshes only the display property, so SliderValue is raised here for
            // the view to re-read the possibly clamped result.
            RaisePropertyChanged(nameof(SliderValue));
        }

        public virtual void OnDecreaseStep()
        {
            var newValue = PreviousStepBuildingValue(_sliderValue);
            SliderValue = GetDisplayValue(newValue);
            RaisePropertyChanged(nameof(SliderValue));
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(Label));
            RaisePropertyChanged(nameof(Tooltip));
            RaisePropertyChanged(nameof(TicksDisplay));
        }

        #endregion
    }
}
