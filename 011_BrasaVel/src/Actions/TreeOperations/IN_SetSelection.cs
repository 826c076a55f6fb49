using GARSALIA.Data.Framework;
using System.ComponentModel;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using GARSALIA.Core;
using BrasaVel.Data;

namespace BrasaVel.Actions.TreeOperations
{
    /// <summary>
    /// Modes for selecting items in the tree.
    /// </summary>
    public enum SelectionType
    {
        /// <summary>
        /// Selects items by name.
        /// </summary>
        ByName,
        /// <summary>
        /// Selects items by reference.
        /// </summary>
        AsItem,
    }

    /// <summary>
    /// Sets selection of one or more items to the selection object.
    /// </summary>
    /// <remarks>
    /// Items given as strings are looked up by name.
    /// If <see cref="SelectionType"/> is AsItem, the items may also be <see cref="Data.Base.IN_Data"/> objects.
    /// </remarks>
    [Category("Selection Operations")]
    [ExposeToScripting(Description = "Sets selected items")]
    public class IN_SetSelection : Base.ScriptingCommand
    {
        [Input("Selection type.  Can be name of objects or command or object results.", 1, false, nameof(Actions.TreeOperations.SelectionType.ByName))]
        public string SelectionType { get; set; } = Enum.GetName(typeof(SelectionType), Actions.TreeOperations.SelectionType.ByName);

        public IN_SetSelection() { }
        public IN_SetSelection(List<object>? itemsToSelect = null, string selectionType = nameof(Actions.TreeOperations.SelectionType.ByName))
        {
            ItemsToSelect = itemsToSelect;
            SelectionType = selectionType;
        }

        [Input("Items to select.")]
        public List<object>? ItemsToSelect { get; set; }

        [Output("Selected items.")]
        public List<Data.Base.IN_Data> SelectedItems { get; private set; } = null!;

        protected override async Task RunTask()
        {
            // A null list fails, but an empty list passes and sets an empty selection.
            if (ItemsToSelect == null)
            {
                throw new Base.ScriptCommandException("You must provide at least one item to select.", Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Like the prompt command, parsing is case-sensitive and numeric strings are accepted.
            if (!Enum.TryParse(SelectionType, out Actions.TreeOperations.SelectionType parsedSelectionType))
            {
                throw new Base.ScriptCommandException($"Selection type \"{SelectionType}\" is invalid.", Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // A HashSet, so an item named twice, or given both by name and as a data item, is
            // selected only once.
            HashSet<ICubbyViewModel> toSelect = [];

            foreach (object item in ItemsToSelect)
            {
                Cubby? cubbyItem = null;
                // Strings are always looked up by name, even in AsItem mode. Only non-string items
                // depend on the mode.
                if (item is string i)
                {
                    cubbyItem = FindCubby(i);
                }
                else if (parsedSelectionType == Actions.TreeOperations.SelectionType.AsItem)
                {
                    if (item is Data.Base.IN_Data id)
                    {
                        cubbyItem = id.Object?.GetToy()?.GetFirstHolderOfMe();
                    }
                }

                // A missing item only warns and is skipped. In AsItem mode it produces two
                // warnings, including the by-name one.
                if (cubbyItem == null)
                {
                    if (parsedSelectionType == Actions.TreeOperations.SelectionType.AsItem)
                    {
                        AddWarning($"Item \"{item}\" was not found as a data item.");
                    }

                    AddWarning($"Unable to find object \"{item}\" by name.");
                    continue;
                }

                ICubbyViewModel? toSelectItem = CurrentFacade.ViewModelManager.ViewModelForCubby(cubbyItem);
                if (toSelectItem == null)
                {
                    // An item that is found but has no view model stops the whole command, unlike
                    // a missing item.
                    throw new Base.ScriptCommandException($"The provided object \"{item}\" is not selectable.", Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                toSelect.Add(toSelectItem);
            }

            // The output is built from the deduplicated set, so its count can be smaller than
            // ItemsToSelect. The order follows the HashSet and not the input.
            SelectedItems = toSelect.Select(ts => ts.ToyViewModel.Wrap(null)).ToList();

            await CurrentFacade.SelectionManager.SetSelection([.. toSelect], UI.Interfaces.Prompting.SelectionSource.Automation);

            Data.Base.ScriptableObject.ScriptLogger.Log($"Selected {toSelect.Count} items");
        }

        /// <summary>
        /// Helper method to enable auto-complete functionality for scripting parameters.
        /// Provides selection mode options for tree selection commands.
        /// </summary>
        /// <param name="facade">The facade instance (unused in this implementation)</param>
        /// <param name="propertyName">The name of the property requesting auto-complete values</param>
        /// <returns>
        /// AutoCompleteItems collection containing selection mode options for SelectionType property,
        /// or null if the property name doesn't match supported auto-complete properties
        /// </returns>
        /// <remarks>
        /// This method is automatically called by the scripting auto-complete system when users 
        /// request suggestions for supported properties:
        /// - **SelectionType property**: Returns string values representing the available selection modes
        ///   from the SelectionType enum, with each enum value displayed as both the selectable value 
        ///   (e.g., "ByName", "AsItem") and its descriptive description (e.g., "By Name", "As Item")
        /// 
        /// **Available selection modes**:
        /// - "ByName" - Selects items by their name and location using string-based lookup
        /// - "AsItem" - Selects items by direct reference using IN_Data objects
        /// 
        /// **Default behavior**: If SelectionType is not specified, the command defaults to "ByName"
        /// selection mode.
        /// 
        /// **Use case**: This auto-complete helper is essential for script commands that manipulate
        /// the tree selection state, by eliminating the need for users to memorize enum value names.
        /// </remarks>
        [AutoComplete]
        public static AutoCompleteItems? Helper(UI.Interfaces.Data.IFacade facade, string? propertyName)
        {
            //return the correct options for a Enum type
            if (propertyName == nameof(SelectionType))
            {
                var userSelection = new AutoCompleteItem(typeof(string));
                userSelection.AddRange(Enum.GetNames(typeof(SelectionType)).Select(a => new ValueDetail() { Value = a, Description = string.Join(" ", a.SplitTitleCase()) }));
                return [userSelection];
            }

            // Any property other than SelectionType gets no suggestions.
            return null;
        }
    }
}
