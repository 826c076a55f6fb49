/*
 * Combines several button display properties into one button for a multi-selection. The click
 * handler is chosen once, at construction. When the children supply no combined data, every
 * child's click is run and the resulting commands are wrapped in one panel command. Otherwise the
 * first child's click is run once against the data of all children.
 */
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using GenWpf = UI.BusinessLogic.DisplayProperties;


namespace UI.BusinessLogic.DisplayProperties
{
    public class MultiButtonValue : ButtonValue, IMultiValue
    {
        #region Private Fields

        #endregion

        public Func<IMultiPanel> Panel { get; }

        #region Public Methods

        public MultiButtonValue(IFacade facade, IEnumerable<ButtonValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel) 
            : base(() => valuesIn.FirstOrDefault()?.Label, () => valuesIn.First().ButtonLabel, DisplayPropertyTooltip.None, GenWpf.HorizontalAlignment.Left)
        {
            Panel = panel;
            var values = valuesIn as IList<ButtonValue> ?? valuesIn.ToList();

            // The row label is used only when every child has a non-blank label; otherwise the
            // base label delegate stays.
            var hasLabel = values.All(v => !string.IsNullOrWhiteSpace(v.Label));
            var first = values.First();
            if (hasLabel)
                _labelFunc = () => first.Label;
            // Falls back to MultipleWatermark when Define yields null.
            _buttonLabelFunc = () => values.Define(v => v.ButtonLabel, false) ?? MultipleWatermark;
            Alignment = first.Alignment;

            EnabledCheck = MultiHelperMethods.IsEnabled(values);
            VisibilityCheck = MultiHelperMethods.IsVisible(values);

            var datas = values.Select(v => v.Data).ToList();
            Func<IEnumerable<object>> dataSource = () =>
            {
                // If any child has no Data delegate, the combined data is null. Otherwise each
                // child's items are joined into one sequence and null items are dropped.
                if (!datas.All(v => v != null))
                    return null;
                return datas.SelectMany(v => v?.Invoke()).Where(v => v != null);
            };
            Data = dataSource;
            // Data is read only once, here, so the choice of click handler is fixed for the life
            // of this object.
            if (Data() == null)
            {
                OnUserClicked = () =>
                {
                    var commands = new List<ICommandBase>();
                    foreach (var v in values)
                    {
                        var command = v.OnUserClicked();
                        if (command != null)
                            commands.Add(command);
                    }

                    if (!commands.Any())
                        return null;

                    Panel().SuppressMultiEditRefreshes();
                    return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel());
                };
            }
            else
            {
                OnUserClicked = () =>
                {
                    var commands = new List<ICommandBase>();
                    // set the datasource to the muli-data in this one
                    var tempDataSource = first.Data;
                    // The first child's Data is replaced with the combined data for this one
                    // click, and restored in finally even if the click throws.
                    first.Data = Data;
                    ICommandBase command = null;
                    try
                    {
                        command = first.OnUserClicked();
                    }
                    finally
                    {
                        first.Data = tempDataSource;
                    }

                    if (command != null)
                        commands.Add(command);

                    if (!commands.Any())
                        return null;

                    Panel().SuppressMultiEditRefreshes();
                    return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel());
                };
            }
        }
        #endregion
    }
}
