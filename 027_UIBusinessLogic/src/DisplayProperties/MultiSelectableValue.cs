/*
 * Presents one selectable property that stands for the same property on several selected objects
 * at once. The constructor gets the per-object ISelectableObject values through MultiValueHelper
 * from Data and Property, then sets the base class's label, enabled, visibility, data source,
 * option list, naming and change delegates so that each one combines those values. When the
 * objects' selections differ, the data source returns the multiple-values watermark and the option
 * list offers it as an extra first entry. A user change goes to every object, and the resulting
 * commands are bundled into one MultiPropertyPanelCommand after the panel is told to suppress
 * multi-edit refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiSelectableValue : SelectableValue<object>, IMultiValue
    {
        /// <summary>
        /// Fetched through the helper on each access, so every delegate below sees the values as
        /// they are when it runs.
        /// </summary>
        public IEnumerable<ISelectableObject> Values => MultiValueHelper.GetValues<ISelectableObject>(this, Data, Property);

        public MultiSelectableValue(PropertyInfo prop, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(true, null, null, null, DisplayPropertyTooltip.None)
        {
            Property = prop;
            Data = data;
            Panel = panel;

            var first = Values.FirstOrDefault();
            // With no values there is nothing to combine, so every delegate stays as the base
            // constructor left it.
            if (first == null) return;
            _labelFunc = () => Values.FirstOrDefault()?.Label;

            // Enabled and visible only if every value is; a null value counts as disabled and
            // hidden.
            EnabledCheck = () => Values.All(v => v?.IsEnabled ?? false);

            VisibilityCheck = () => Values.All(v => v?.IsVisible ?? false);

            Func<object> dSource = () =>
            {
                // Compares each selection with the first, and a null selection also counts as
                // different: selections A, A, null give the watermark. This lambda only sets
                // RepresentsDifferentValues to true; the change handlers below reset it.
                var val = Values.First().CurrentSelection;
                foreach (var v in Values)
                {
                    var newVal = v.CurrentSelection;
                    if (newVal == null || !newVal.Equals(val))
                    {
                        RepresentsDifferentValues = true;
                        return DisplayProperty.MultipleWatermark;
                    }
                }

                return val;
            };

            _backingListSource = () =>
            {
                // Keeps only the options the first value shares with every other value: lists
                // {A,B,C} and {B,C,D} leave {B,C}. Looping over a copy lets options be removed
                // from the live list.
                var options = Values.First().AvailableOptionsList.ToList();
                foreach (var obj in options.ToList())
                {
                    if (!Values.Skip(1).All(v => v.AvailableOptionsList.Contains(obj)))
                        options.Remove(obj);
                }

                var current = dSource();
                // The watermark becomes the first option while the selections differ or are null,
                // so the list can show it.
                if (current == null || current.ToString() == WatermarkText)
                    options.Insert(0, WatermarkText);
                return options;
            };

            NamerFunc = obj =>
            {
                if (obj?.ToString() == WatermarkText) return WatermarkText;
                return Values.First().GenericOptionName(obj) ?? DefaultOptionName(obj);
            };

            if (Values.All(v => v.CommandWhenChanged != null))
            {
                CommandWhenChanged = newValue =>
                {
                    // Choosing the watermark itself produces no command.
                    if (BuildingValue?.ToString() == WatermarkText) return null;
                    RepresentsDifferentValues = false;
                    var cmds = Values.Select(v => v.CommandWhenChanged(newValue)).Where(cmd => cmd != null).ToList();
                    Panel().SuppressMultiEditRefreshes();
                    return MultiPropertyPanelCommand.Create(cmds, Panel());
                };
            }

            OnUserChanged = () =>
            {
                if (BuildingValue?.ToString() == WatermarkText) return null;
                RepresentsDifferentValues = false;
                var cmds = new List<ICommandBase>();
                foreach (var obj in data)
                {
                    // Each object's own selectable value receives the new selection before its own
                    // handler builds that object's command.
                    var multiValProp = MultiValueHelper.GetPropertyValue<ISelectableObject>(this, Property, obj);
                    multiValProp.SetSelectedItem(BuildingValue);
                    var c = multiValProp.OnUserChanged();
                    if (c == null) continue;
                    cmds.Add(c);
                }

                if (!cmds.Any()) return null;
                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(cmds[0].Facade, cmds, Panel(), null);
            };

            DataSource = dSource;
        }

        public IEnumerable<object> Data { get; }

        public PropertyInfo Property { get; }

        public Func<IMultiPanel> Panel { get; }
    }
}
