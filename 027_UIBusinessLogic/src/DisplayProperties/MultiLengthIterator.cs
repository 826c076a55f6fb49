using System;
using System.Windows.Input;
using UI.BusinessLogic.Bindables;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// Represents a multi selection/multi editing set of iterator controls.
    /// </summary>
    public class MultiLengthIterator : LengthIterator, IMultiValue
    {
        /// <summary>
        /// Every public member forwards to this handler; the four classes here differ only in their
        /// type arguments.
        /// </summary>
        private readonly MultiIteratorHandler<double, double?, LengthValue, LengthIterator> _handler;
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Edits the same iterator property of several items through one combined display property.
        /// </summary>
        public MultiLengthIterator(IFacade facade, IEnumerable<LengthIterator> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, new MultiLengthValue(facade, valuesIn.Select(i => i.DisplayProperty).ToList(), data, panel), null)
        {
            Panel = panel;
            StepSizeFunction = valuesIn.First().StepSizeFunction;
            _handler = new MultiIteratorHandler<double, double?, LengthValue, LengthIterator>(valuesIn.Select(i => i.DisplayProperty), this, facade);
        }

        /// <inheritdoc />
        public override ICommand OnDragStarted => _handler.OnDragStarted;

        /// <inheritdoc />
        public override ICommand OnDragEnded => _handler.OnDragEnded;

        /// <inheritdoc />
        public override void OnIncreaseStep()
        {
            // Step and slider changes outside a drag each run their own undoable command.
            _handler.OnIncreaseStep();
        }

        /// <inheritdoc />
        public override void OnDecreaseStep()
        {
            // The handler spells this method OnDescreaseStep; the override keeps its base name.
            _handler.OnDescreaseStep();
        }

        /// <inheritdoc />
        public override double SliderValue
        {
            // The getter returns the display value; the setter takes a display value and converts
            // it back before clamping.
            get => _handler.SliderValue;
            set => _handler.SliderValue = value;
        }

    }

    /// <summary>
    /// Represents a multi selection/multi editing set of iterator controls.
    /// </summary>
    public class MultiScaleIterator : ScaleIterator, IMultiValue
    {
        /// <summary>
        /// Same forwarding as MultiLengthIterator, with scale values.
        /// </summary>
        private readonly MultiIteratorHandler<double, double?, ScaleValue, ScaleIterator> _handler;
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Edits the same iterator property of several items through one combined display property.
        /// </summary>
        public MultiScaleIterator(IFacade facade, IEnumerable<ScaleIterator> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, new MultiScaleValue(facade, valuesIn.Select(i => i.DisplayProperty).ToList(), data, panel), null)
        {
            Panel = panel;
            StepSizeFunction = valuesIn.First().StepSizeFunction;
            _handler = new MultiIteratorHandler<double, double?, ScaleValue, ScaleIterator>(valuesIn.Select(i => i.DisplayProperty), this, facade);
        }
        /// <inheritdoc />
        public override ICommand OnDragStarted => _handler.OnDragStarted;

        /// <inheritdoc />
        public override ICommand OnDragEnded => _handler.OnDragEnded;

        /// <inheritdoc />
        public override void OnIncreaseStep()
        {
            _handler.OnIncreaseStep();
        }

        /// <inheritdoc />
        public override void OnDecreaseStep()
        {
            // Outside a drag the stepped value is applied to all selected items at once.
            _handler.OnDescreaseStep();
        }

        /// <inheritdoc />
        public override double SliderValue
        {
            get => _handler.SliderValue;
            set => _handler.SliderValue = value;
        }
    }

    /// <summary>
    /// Represents a multi selection/multi editing set of iterator controls.
    /// </summary>
    public class MultiUnitlessIterator : UnitlessIterator, IMultiValue
    {
        /// <summary>
        /// Same forwarding as MultiLengthIterator, with unitless values.
        /// </summary>
        private readonly MultiIteratorHandler<double, double?, UnitlessValue, UnitlessIterator> _handler;
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Edits the same iterator property of several items through one combined display property.
        /// </summary>
        public MultiUnitlessIterator(IFacade facade, IEnumerable<UnitlessIterator> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, new MultiUnitlessValue(facade, valuesIn.Select(i => i.DisplayProperty).ToList(), data, panel), null)
        {
            Panel = panel;
            StepSizeFunction = valuesIn.First().StepSizeFunction;
            _handler = new MultiIteratorHandler<double, double?, UnitlessValue, UnitlessIterator>(valuesIn.Select(i => i.DisplayProperty), this, facade);
        }

        /// <inheritdoc />
        public override ICommand OnDragStarted => _handler.OnDragStarted;

        /// <inheritdoc />
        public override ICommand OnDragEnded => _handler.OnDragEnded;

        /// <inheritdoc />
        public override void OnIncreaseStep()
        {
            _handler.OnIncreaseStep();
        }

        /// <inheritdoc />
        public override void OnDecreaseStep()
        {
            _handler.OnDescreaseStep();
        }
        /// <inheritdoc />
        public override double SliderValue
        {
            get => _handler.SliderValue;
            set => _handler.SliderValue = value;
        }
    }

    /// <summary>
    /// Represents a multi selection/multi editing set of iterator controls.
    /// </summary>
    public class MultiIntIterator : IntIterator, IMultiValue
    {
        /// <summary>
        /// Same forwarding with int values; the handler uses int and int? as the building types.
        /// </summary>
        private readonly MultiIteratorHandler<int, int?, IntValue, IntIterator> _handler;
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Edits the same iterator property of several items through one combined display property.
        /// </summary>
        public MultiIntIterator(IFacade facade, IEnumerable<IntIterator> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, new MultiIntValue(facade, valuesIn.Select(i => i.DisplayProperty).ToList(), data, panel), null)
        {
            Panel = panel;
            StepSizeFunction = valuesIn.First().StepSizeFunction;
            _handler = new MultiIteratorHandler<int, int?, IntValue, IntIterator>(valuesIn.Select(i => i.DisplayProperty), this, facade);
        }

        /// <inheritdoc />
        public override ICommand OnDragStarted => _handler.OnDragStarted;

        /// <inheritdoc />
        public override ICommand OnDragEnded => _handler.OnDragEnded;

        /// <inheritdoc />
        public override void OnIncreaseStep()
        {
            _handler.OnIncreaseStep();
        }

        /// <inheritdoc />
        public override void OnDecreaseStep()
        {
            _handler.OnDescreaseStep();
        }

        /// <inheritdoc />
        public override int SliderValue
        {
            // Values set here are clamped to the property's minimum and maximum before they are
            // applied.
            get => _handler.SliderValue;
            set => _handler.SliderValue = value;
        }

    }
}
