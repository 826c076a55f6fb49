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
    /// Class that represents multiples (or selected items) with an int value
    /// </summary>
    public class MultiIntValue : IntValue, IMultiValue
    {
        /// <summary>
        /// Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes
        /// </summary>
        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Creates a MultiIntValue out of multiple IntValue
        /// </summary>
        /// <param name="facade">The facade</param>
        /// <param name="valuesIn">IntValues to make multi</param>
        /// <param name="data">Underlying data that the integer value represents, each value is meant to map to a value in valuesIn</param>
        /// <param name="panel">Function that will resolve the IMultiPanel containing this MultiValue - needed on user changes</param>
        public MultiIntValue(IFacade facade, IEnumerable<IntValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label)
        {
            Panel = panel;
            // The list is taken once so OnUserChanged and DataSource walk the same items; a lazy
            // sequence passed in would otherwise be enumerated again on every call.
            var values = valuesIn as IList<IntValue> ?? valuesIn.ToList();
            OnUserChanged = () =>
            {
                // Cleared before pushing the edit, since after it every item holds the same value;
                // the next DataSource call recomputes it.
                RepresentsDifferentValues = false;
                var possibleCommands = new List<ICommandBase>();
                foreach (var value in values)
                {
                    // The combined value is written into each item so its own OnUserChanged builds
                    // a command for that value.
                    value.DisplayValue = BuildingValue;
                    var chngCm = value.OnUserChanged();
                    if (chngCm != null)
                    {
                        possibleCommands.Add(chngCm);
                    }
                }

                // When no item produced a command there is nothing to undo, so no multi command is
                // created.
                if (!possibleCommands.Any())
                {
                    return null;
                }
                // Refreshes are suppressed before the command is built so the panel does not
                // redraw once per item while the grouped command runs.
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(possibleCommands[0].Facade, possibleCommands, panel(), null);
            };

            MinValue = values.Define(p => p.MinValue);
            MaxValue = values.Define(p => p.MaxValue);
            var firstItem = values.FirstOrDefault();
            var commandWhenChngs = values.Select(p => p.CommandWhenChanged).ToList();
            // A combined CommandWhenChanged is only made when every item has one; a single missing
            // one leaves it unset so no item is silently skipped.
            if (commandWhenChngs.All(c => c != null))
            {
                CommandWhenChanged = CreateMultiCommand(facade, panel, commandWhenChngs);
            }

            ValidChange = (int newValue) => firstItem?.ValidChange?.Invoke(newValue);
            DataSource = () =>
                {
                    var firstValue = firstItem?.DataSource?.Invoke();
                    // Marks the items as differing when any item's value is not equal to the first
                    // item's value.
                    RepresentsDifferentValues = values.Any(p => p?.DataSource()!= firstValue);
                    EnabledCheck = MultiHelperMethods.IsEnabled(values);
                    VisibilityCheck = MultiHelperMethods.IsVisible(values);
                    return values.Select(v => v.DataSource?.Invoke()).Define(v => v, true);
                };
            // First throws on an empty list, so this constructor needs at least one value, unlike
            // the FirstOrDefault calls above.
            var first = values.First();
            Tooltip = first.Tooltip;
            _labelFunc = () => first.Label;
            // The combined value is read-only as soon as any single item is.
            IsReadOnly = values.Any(d => d._isReadOnly);
        }
    }
}
