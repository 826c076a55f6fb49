using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Managers;


namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// Merges a list-choice property across the selected objects, showing a chosen item only when
    /// all objects agree.
    /// </summary>
    public class MultiCollectionValue : CollectionValue<object>, IMultiValue
    {

        #region Public Properties
        public IEnumerable<object> Data { get; }
        public PropertyInfo Property { get; }

        public Func<IMultiPanel> Panel { get; }

        /// <summary>
        /// Re-reads the property from every object on each access, so the values are always
        /// current.
        /// </summary>
        public IEnumerable<IMultiSelectableValues> Values => MultiValueHelper.GetValues<IMultiSelectableValues>(this, Data, Property);
        #endregion


        #region Public Methods

        /// <summary>
        /// DEV_NOTE: Only use this function by passing the private 'MultiCollectionProperty' on an existing 'Collection' 
        ///           NO PROPERTY ON A CLASS SHOULD BE THIS
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="data"></param>
        /// <param name="panel"></param>
        /// <param name="enabledCheck"></param>
        public MultiCollectionValue(PropertyInfo prop, IEnumerable<object> data, Func<IMultiPanel> panel, Func<bool> enabledCheck) : base(null, null, enabledCheck, "", DisplayPropertyTooltip.None)
        {
            Property = prop;
            Data = data;
            Panel = panel;

            // With no readable values the list source, item namer and commands stay unset.
            if (!Values.Any())
                return;

            var first = Values.First();

            _labelFunc = () => first.Label;
            _backingFunctionForListDataSource = () => first.NonGenericDataSource.ToList();
            ListItemNamer = first.GetName;
            ListItemSourceTemplate = GarsaliaLightVmBase.Injector.GetInstance<UI.Interfaces.IResourceFinder>()?.TryFindResource("CollectionValueWithNamer");

            Func<object> dataSource = () =>
            {
                var ret = Values.First().SelectedItem; 
                var current = ret;
                foreach (var v in Values)
                {
                    // Any object whose selection differs from the first object's current selection
                    // makes the current item null, which shows mixed values.
                    if (!Values.First().AreEqual(v.SelectedItem, current))
                        ret = null;
                }
                return ret;
            };

            _backingFunctionForCurrentItem = dataSource;

            // Enabled only when every object's value is enabled; a null value counts as disabled.
            EnabledCheck = () => Values.All(v => v?.IsEnabled ?? false);

            OnUserChanged = () =>
            {
                RepresentsDifferentValues = false;
                var commands = new List<ICommandBase>();
                foreach (var d in data)
                {
                    // Reads each object's property directly and writes the shared selection into
                    // it before asking it for a command. InRefresh is held while the selection is
                    // copied in, so the item does not run its own command as well.
                    var dataSource = (prop.GetValue(d) as IMultiSelectableValues);
                    var displayProp = dataSource as DisplayProperty;
                    if (displayProp != null) displayProp.InRefresh = true;
                    dataSource.SelectedItem = SelectedItem;
                    if (displayProp != null) displayProp.InRefresh = false;
                    var command = dataSource.OnUserChanged?.Invoke();
                    if (command != null)
                        commands.Add(command);
                }

                if (!commands.Any())
                    return null;

                Panel().SuppressMultiEditRefreshes();
                return new MultiPropertyPanelCommand(commands[0].Facade, commands, Panel());
            };
            OnRefresh();
        }

        #endregion
    }
}
