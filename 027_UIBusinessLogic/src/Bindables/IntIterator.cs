/*
 * Integer iterators for stepper and slider controls, where the building value and the display
 * value are the same number. IntIterator steps by StepSizeFunction and builds ticks at the range
 * ends plus every multiple of five. IntIteratorDialogSimpleDrag uses evenly spaced ticks from a
 * public TickStep, and has its own slider setter and drag-end handler. These run
 * CommandWhenChanged directly and skip a run that would repeat the last applied value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    //BIDIRECTIONAL ITERATOR CONTROL
    public class IntIterator : IteratorControlBase<IntValue, int, int?>
    {
        public IntIterator(Func<IFacade> facade, IntValue property, Action<int> onSlideChanging) :
            base(facade, property, onSlideChanging)
        {
            StepSizeFunction = value => 1;
        }
        /// <summary>
        /// A building value of 0 asks the step function for the step at 1 instead. Because
        /// GetDisplayValue is the identity, both branches return the same units.
        /// </summary>
        public override int DisplayStepSize => DisplayProperty.BuildingValue == 0 ? StepSizeFunction(1) : GetDisplayValue(StepSizeFunction(DisplayProperty.BuildingValue));
        protected internal override int GetDisplayValue(int value) => value;
        protected internal override int GetBuildingValue(int displayValue) => displayValue;
        protected internal override bool AreEqual(int oldValue, int newValue) => oldValue == newValue;

        protected internal override bool GreaterThanMax(int value) => value > DisplayProperty.MaxValue;
        protected internal override bool LessThanMin(int value) => value < DisplayProperty.MinValue;

        /// <summary>
        /// Starts at the display minimum, adds each multiple of five above it, then adds the
        /// maximum if it is not already last. For 2 to 12 this gives 2, 5, 10, 12, and for a
        /// single-value range of 5 to 5 it gives just 5.
        /// </summary>
        protected override int[] GetTicks
        {
            get
            {
                var maxVal = DisplayMaxValue;
                var ticksPassed = new List<int> { DisplayMinValue };
                var iterator = DisplayMinValue;

                while (iterator < maxVal)
                {
                    iterator++;
                    if (iterator % 5 == 0)
                    {
                        ticksPassed.Add(iterator);
                    }
                }

                if (ticksPassed.Last() != maxVal)
                {
                    ticksPassed.Add(maxVal);
                }

                return ticksPassed.ToArray();
            }
        }
        public override int NextStepBuildingValue(int currentBuildingValue) => 
            currentBuildingValue + StepSizeFunction(currentBuildingValue); 
        public override int PreviousStepBuildingValue(int currentBuildingValue) =>
             currentBuildingValue - StepSizeFunction(currentBuildingValue);
    }

    public class IntIteratorDialogSimpleDrag : IntIterator
    {
        /// <summary>
        /// Spacing between ticks. GetTicks needs it to be positive so that the loop reaches
        /// MaxValue.
        /// </summary>
        public int TickStep;
        /// <summary>
        /// The last value this instance sent to CommandWhenChanged; null until the first run.
        /// </summary>
        private int? _lastRunValue;

        public IntIteratorDialogSimpleDrag(Func<IFacade> facade, IntValue property, Action<int> onSlideChanging) :
               base(facade, property, onSlideChanging)
        {
        }

        /// <summary>
        /// The stepped ticks begin at TickStep, not at MinValue plus TickStep. With MinValue 0,
        /// MaxValue 10 and TickStep 3, the ticks are 0, 3, 6, 9, 10.
        /// </summary>
        protected override int[] GetTicks
        {
            get
            {
                var toRet = new List<int> { DisplayProperty.MinValue };
                var currentStep = TickStep;

                while (currentStep < DisplayProperty.MaxValue)
                {
                    toRet.Add(currentStep);

                    currentStep += TickStep;
                }

                if (toRet.Last() < DisplayProperty.MaxValue)
                {
                    toRet.Add(DisplayProperty.MaxValue);
                }

                return toRet.ToArray();
            }
        }

        /// <summary>
        /// Clamping and drag handling match the base setter, but outside a drag the new value goes
        /// to the local RunCommand, which runs the command without the base class's undo wrapper.
        /// </summary>
        public override int SliderValue
        {
            get => base.SliderValue;
            set
            {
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

                    if (_inDrag && OnSlideChanging != null)
                    {
                        OnSlideChanging(_sliderValue);
                    }
                    else if (!_inDrag)
                    {
                        RunCommand(_sliderValue);
                    }
                    DisplayProperty.ProcessorRefresh();
                }
            }
        }
        /// <summary>
        /// Unlike the base class, a drag end runs the command even when the value did not move;
        /// RunCommand filters out the repeat.
        /// </summary>
        public override ICommand OnDragEnded => new Prism.Commands.DelegateCommand(() =>
        {
            _inDrag = false;
            RunCommand(_sliderValue);

        });

        private void RunCommand(int value)
        {
            // Skips only when this value was the last one run and the property already holds it.
            // If something else changed the property in the meantime, the same value is sent
            // again.
            if(_lastRunValue.HasValue && _lastRunValue == value && DisplayProperty.BuildingValue == value)
            {
                return;
            }
            _lastRunValue = value;
            CommandWhenChanged(value).Run();
        }
    }
}
