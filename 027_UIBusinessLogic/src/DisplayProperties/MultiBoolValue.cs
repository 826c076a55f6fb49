/*
 * Combines several boolean display properties into one for a multi-selection. Its data source
 * reports whether the children disagree. Its change handler pushes the shared display value into
 * each child and gathers their commands into one panel command. Enable and visibility checks come
 * from MultiHelperMethods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;


namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiBoolValue : BoolValue, IMultiValue
    {
        #region Public Properties

        public Func<IMultiPanel> Panel { get; }
        #endregion

        #region Public Methods

        public MultiBoolValue(IFacade facade, IEnumerable<BoolValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
            : base(() => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
        {
            // At least one child is required, because First throws on an empty sequence.
            var values = valuesIn as IList<BoolValue> ?? valuesIn.ToList();
            var first = values.First();
            _labelFunc = () => first.Label;
            Panel = panel;

            EnabledCheck = MultiHelperMethods.IsEnabled(values);
            VisibilityCheck = MultiHelperMethods.IsVisible(values);

            Func<bool?> dataSource = () =>
            {
                var firstValue = values.First().DataSource?.Invoke();
                // The value counts as different when any child's non-null value differs from the
                // first child's value. Example: true, true, null gives false; true, false gives
                // true; a null first value with any non-null child gives true.
                RepresentsDifferentValues = values.Any(p =>
                {
                    if (p == null)
                        return firstValue != null;

                    var v = p.DataSource?.Invoke();
                    return v != null && v != firstValue;
                });
                return values.Select(v =>
                {
                    var curVal = v.DataSource?.Invoke();
                    if (curVal == null)
                        return null;

                    return curVal;
                }).Define(v => v);
            };
            DataSource = dataSource;
            OnUserChanged = () =>
            {
                var commands = new List<ICommandBase>();
                foreach (var v in values)
                {
                    // InRefresh is held while the shared display value is copied in and the
                    // child's command is requested, then cleared.
                    v.InRefresh = true;
                    v.DisplayValue = DisplayValue;
                    var command = v.OnUserChanged?.Invoke();
                    if (command != null)
                        commands.Add(command);
                    v.InRefresh = false;
                }

                if (!commands.Any())
                    return null;

                Panel().SuppressMultiEditRefreshes();
                // Suppresses panel refreshes and wraps the child commands, using the Runner of the
                // first child command.
                return new MultiPropertyPanelCommand(facade, commands, Panel()){Runner = commands.First().Runner};
            };
            var allCommands = values.Select(v => v.CommandWhenChanged).ToList();
            if (allCommands.All(c => c != null))
                CommandWhenChanged = CreateMultiCommand(facade, panel, allCommands);
        }
        #endregion
    }
}
