/*
 * Edits several scale values through one field. OnUserChanged clears the mixed flag, pushes this
 * DisplayValue into every item and bundles the items' commands in a MultiPropertyPanelCommand.
 * DataSource marks the set as mixed when any item differs from the first, rebuilds the enabled and
 * visibility checks, and combines the item values with Define.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Commands.Base;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.DisplayProperties
{
public class MultiScaleValue : ScaleValue, IMultiValue
    {
        public Func<IMultiPanel> Panel { get; }

        public MultiScaleValue(IFacade facade, IEnumerable<ScaleValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None, false)
        {
            Panel = panel;
            IList<ScaleValue> values = valuesIn as IList<ScaleValue> ?? valuesIn.ToList();
            // OnUserChanged is assigned before the empty check, so it exists even with no items;
            // in that case it gathers no commands and returns null.
            OnUserChanged = () => {
                // reset RepresentsDifferentValues flag so it doesn't stay true after the user changes
                // (which causes the slider to be stuck in the invalid?) state
                RepresentsDifferentValues = false;

                List<ICommandBase> commands = new List<ICommandBase>();
                foreach (ScaleValue value in values)
                {
                    value.DisplayValue.Value = DisplayValue.Value;
                    ICommandBase commandBase = value.OnUserChanged();
                    if (commandBase != null)
                    {
                        commands.Add(commandBase);
                    }
                }
                if (!commands.Any()) return null;
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(commands[0].Facade, commands, panel());
            };
            ScaleValue first = values.FirstOrDefault();
            // With no items, everything below is skipped, including DataSource, the command
            // generator and the range.
            if (first == null) return;

            List<Func<double, ICommandBase>> commandGenerators = values.Select((ScaleValue v) => v.CommandWhenChanged).ToList();
            if (commandGenerators.All((Func<double, ICommandBase> c) => c != null))
            {
                CommandWhenChanged = CreateMultiCommand(facade, panel, commandGenerators);
            }

            // Validation defers to the first item.
            ValidChange = (double newValue) => first.ValidChange?.Invoke(newValue);

            DataSource = () =>
            {
                var firstValue = first.DataSource?.Invoke();

                // The set counts as mixed if any item's value is not within tolerance of the first
                // item's value.
                RepresentsDifferentValues = values.Any(p => !(p?.DataSource?.Invoke()).IsEqualWithinTolerance(firstValue));
                EnabledCheck = MultiHelperMethods.IsEnabled(values);
                VisibilityCheck = MultiHelperMethods.IsVisible(values);

                return values.Select(v => v.DataSource?.Invoke()).Define(v => v, true);
            };

            // This is the same element as first, and First() cannot throw here because the empty
            // case returned above.
            ScaleValue first2 = values.First();
            Tooltip = first2.Tooltip;
            _labelFunc = () => first2.Label;
            IsReadOnly = values.Any(d => d._isReadOnly);

            // The allowed range comes from the items through Define.
            MinValue = values.Define(v => v.MinValue);
            MaxValue = values.Define(v => v.MaxValue);
        }
    }
}
