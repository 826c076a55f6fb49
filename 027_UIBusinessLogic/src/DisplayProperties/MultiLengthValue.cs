using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// Class that represents multiples (or selected items) with a length value.
    /// </summary>
    public class MultiLengthValue : LengthValue, IMultiValue
    {
        private IList<LengthValue> _displayProps;
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }
        /// <summary>
        /// Creates a multi length value out of a set of length values.
        /// </summary>
        /// <param name="facade">The facade</param>
        /// <param name="valuesIn">List of LengthValues to make multi</param>
        /// <param name="data">Underlying data that the integer value represents, each value is meant to map to a value in valuesIn</param>
        /// <param name="panel">Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes</param>
        public MultiLengthValue(IFacade facade, IEnumerable<LengthValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label)
        {
            Panel = panel;

            // Kept as a list since MinValue and MaxValue read it again each time they are asked.
            _displayProps = valuesIn as IList<LengthValue> ?? valuesIn.ToList();
            OnUserChanged = () =>
            {
                RepresentsDifferentValues = false;
                var possibleCommands = new List<ICommandBase>();

                foreach (var displayProp in _displayProps)
                {
                    // Only the inner Value of DisplayValue is copied, so each item keeps its own
                    // display object.
                    displayProp.DisplayValue.Value = DisplayValue.Value;
                    var chngCm = displayProp.OnUserChanged();
                    if (chngCm != null)
                    {
                        possibleCommands.Add(chngCm);
                    }
                }

                if (!possibleCommands.Any())
                {
                    return null;
                }
                // Panel is resolved again here at change time, not at construction, so the current
                // panel is used.
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(possibleCommands[0].Facade, possibleCommands, Panel(),
                    null);
            };

            var first = _displayProps.FirstOrDefault();
            // With no values the constructor stops here, leaving CommandWhenChanged, DataSource
            // and the checks unset.
            if (first == null)
            {
                return;
            }

            var commandWhenChngs = _displayProps.Select(p => p.CommandWhenChanged).ToList();
            // Only built when every item has a CommandWhenChanged, so a combined command never
            // skips an item.
            if (commandWhenChngs.All(c => c != null))
            {
                CommandWhenChanged = CreateMultiCommand(facade, panel, commandWhenChngs);
            }
            ValidChange = newValue => first.ValidChange?.Invoke(newValue);
            EnabledCheck = MultiHelperMethods.IsEnabled(_displayProps);
            VisibilityCheck = MultiHelperMethods.IsVisible(_displayProps);
            Func<double?> t = () =>
            {
                var firstValue = first.DataSource?.Invoke();
                // Any item whose value does not equal the first item's value makes the set count
                // as differing.
                RepresentsDifferentValues = _displayProps.Any(p=> firstValue != p?.DataSource?.Invoke());
                return _displayProps.Select(v => v.DataSource?.Invoke()).Define(v => v, true);
            };
            DataSource = t;
            // One read-only item makes the whole combined value read-only.
            IsReadOnly = _displayProps.Any(d => d._isReadOnly);

            Tooltip = first.Tooltip;
            Label = first.Label;
        }

        /// <summary>
        /// Gets the minimum value from the set of LengthValues
        /// </summary>
        public override double MinValue
        { get => _displayProps.Define(d => d.MinValue); }
        /// <summary>
        /// Gets the maximum value from the set of LengthValues
        /// </summary>
        public override double MaxValue
        { get => _displayProps.Define(d => d.MaxValue); }
    }
}
