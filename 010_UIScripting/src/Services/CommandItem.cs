/*
 * Builds a tree of script-completion nodes for a command type. Setting ItemType on a CommandItem
 * looks the type's name up in CodeCompletionService's attribute maps, creates one child per usable
 * ScriptAttribute and sets each child's ItemType in turn, so the tree grows recursively. At each
 * node a snippet such as "cmd = X()cmd.Path." is passed to one shared CodeCompletionService, and
 * the items the service then yields are copied into CompletionItems or ValueItems. Every node uses
 * the same service instance, so each query's results are copied before the next query is issued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic;
using UI.Scripting.Interfaces;

namespace UI.Scripting.Services
{
    /// <summary>
    /// Describes one scriptable member of a command: its name, kind, data type, method arguments
    /// and deprecation flag. GenerateChildItems turns each non-deprecated one of a usable kind into
    /// a child CommandItem.
    /// </summary>
    public class ScriptAttribute
    {
        private string _commandKey;

        internal ScriptAttribute(string commandKey, string attributeName)
        {
            _commandKey = commandKey;
            ScriptAttributeName = attributeName;
        }

        internal string ScriptAttributeName { get; set; }

        internal string ScriptAttributeDescription { get; set; }

        public ScriptAttributeType AttributeType { get; set; }

        internal Type? DataType { get; set; }

        public List<string>? MethodArgs { get; set; }

        public bool IsDeprecated { get; set; }

        public enum ScriptAttributeType
        {
            Input,

            Output,

            Parameter,

            Method,

            Constructor,

            /// <summary>
            /// Property, InObjectProperty and InSeqProperty are aliases sharing the values of
            /// Input, Parameter and Output, so they compare equal to them and pass the same kind
            /// filter in GenerateChildItems.
            /// </summary>
            Property = Input,

            InObjectProperty = Parameter,

            InSeqProperty = Output
        }
    }

    public class CommandItem(CodeCompletionService service)
    {
        private CodeCompletionService _service = service;

        private Type? _itemType;

        public List<CommandItem> Children { get; private set; } = [];

        public IList<ICodeCompletionItem> CompletionItems { get; } = new List<ICodeCompletionItem>();

        public IList<ICodeCompletionItem> ValueItems { get; } = new List<ICodeCompletionItem>();

        /// <summary>
        /// Setting a type rebuilds Children and appends member completions for this node's path
        /// without clearing earlier ones. For null or void the setter only stores the value and
        /// leaves Children and CompletionItems as they were.
        /// </summary>
        public Type? ItemType
        {
            get => _itemType;
            set
            {
                _itemType = value;

                if (_itemType is null || _itemType == typeof(void))
                {
                    return;
                }

                if (Children.Any())
                {
                    Children.Clear();
                }

                Children = GenerateChildItems();

                string quickWatchStr = string.Empty;

                //We have a command object
                if (CompletionCommandString.Equals(Name))
                {
                    // At the root, GenerateChildItems has just set Name and
                    // CompletionCommandString to the type name, so they match and the query lists
                    // the members of the command itself.
                    quickWatchStr = $"cmd = {CompletionCommandString}().";
                }
                else
                {
                    // For a member, Parent.CompletionString supplies the dotted path above it.
                    // Under a root parent it is null and adds nothing, which gives for example
                    // "cmd = Move()cmd.Speed.".
                    quickWatchStr = $"cmd = {CompletionCommandString}()" + $"cmd.{Parent?.CompletionString}{Name}.";
                }

                _service.CreateCompletionItems(quickWatchStr);

                if (_service.Any())
                {
                    CompletionItems.AddRange(_service);
                }
            }
        }

        public string? Name { get; set; }

        public string? Description { get; set; }
        
        public CommandItem? Parent { get; set; }

        public List<string>? MethodArgs { get; set; }

        public ScriptAttribute.ScriptAttributeType AttributeType { get; private set; }

        /// <summary>
        /// Replaces CompletionItems with the service's suggestions for the right-hand side of an
        /// assignment to this member, narrowed by filterValue. The snippet uses Name alone, not the
        /// dotted path from the root.
        /// </summary>
        public void SetCompletionItemFilter(object filterValue)
        {
            _service.CreateCompletionItems($"cmd = {CompletionCommandString}()" + $"cmd.{Name} = ", filterValue);
            CompletionItems.Clear();
            CompletionItems.AddRange(_service);
        }

        /// <summary>
        /// Restores the unfiltered assignment suggestions after SetCompletionItemFilter has
        /// narrowed them.
        /// </summary>
        public void ClearCompletionItemFilter()
        {
            _service.CreateCompletionItems($"cmd = {CompletionCommandString}()" + $"cmd.{Name} = ");
            CompletionItems.Clear();
            CompletionItems.AddRange(_service);
        }

        protected string CompletionCommandString { get; set; }

        protected string CompletionString { get; set; }

        /// <summary>
        /// Returns an empty list when the type is in neither map. A type found in both maps takes
        /// its attributes from CommandToScriptAttributes.
        /// </summary>
        private List<CommandItem> GenerateChildItems()
        {
            List<CommandItem> response = new List<CommandItem>();

            if (ItemType is null)
            {
                return response;
            }

            // Might be a command to generate a script for
            var isScriptable = CodeCompletionService.CommandToScriptAttributes.FirstOrDefault(a => a.Key.Equals(ItemType.Name));
            // Only a root node takes its name and command string from the type. Nested nodes keep
            // the values their parent assigned in the initializer below.
            if (isScriptable.Key is not null && Parent is null)
            {
                Name = ItemType.Name;
                CompletionCommandString = ItemType.Name;
                CompletionString = null;
            }

            //Is a helper, but not a command
            var isManipulator = CodeCompletionService.InObjectMapToScriptAttribute.FirstOrDefault(a => a.Key.Name.Equals(ItemType.Name));
            if (isManipulator.Key is not null && Parent is null)
            {
                Name = ItemType.Name;
                CompletionCommandString = ItemType.Name;
                CompletionString = null;
            }

            // No script attriubute for this command object
            if (isScriptable.Key is null && isManipulator.Key is null)
            {
                return response;
            }

            var attributes = isScriptable.Key is not null ? isScriptable.Value : (isManipulator.Value);
            foreach (var attribute in attributes)
            {
                // Constructor attributes and any other kinds are skipped. The alias kinds equal
                // Input, Output or Parameter and so pass.
                if (attribute.AttributeType != ScriptAttribute.ScriptAttributeType.Input &&
                    attribute.AttributeType != ScriptAttribute.ScriptAttributeType.Output &&
                    attribute.AttributeType != ScriptAttribute.ScriptAttributeType.Parameter &&
                    attribute.AttributeType != ScriptAttribute.ScriptAttributeType.Method)
                {
                    continue;
                }

                if (attribute.IsDeprecated)
                {
                    continue;
                }

                // CompletionString is the dotted path from the command to this member, with no leading
                // dot: "Speed." at the first level, "Speed.Max." below it.
                var childItem = new CommandItem(_service)
                {
                    Name = attribute.ScriptAttributeName,
                    AttributeType = attribute.AttributeType,
                    Parent = this,
                    Description = attribute.ScriptAttributeDescription,
                    CompletionCommandString = CompletionCommandString,
                    MethodArgs = attribute.MethodArgs,
                    CompletionString = CompletionString + attribute.ScriptAttributeName + "."
                };

                //Setting the child ItemType caused recursion
                childItem.ItemType = attribute.DataType;

                //We don't want to generate completion items until it is selected
                if (attribute.AttributeType == ScriptAttribute.ScriptAttributeType.Method && childItem.ItemType != typeof(void))
                {
                    // A method with a non-void return type is added without the member and value
                    // queries below. This also holds when it has no DataType, because a null
                    // ItemType is not typeof(void).
                    response.Add(childItem);
                    continue;
                }
                // Queries member suggestions for the child. At the root CompletionString is null,
                // so this asks for "cmd.Speed.". A non-empty result replaces what the child's own
                // ItemType setter added.
                _service.CreateCompletionItems($"cmd = {CompletionCommandString}()" + $"cmd.{CompletionString + childItem.Name}.");

                if (_service.Any())
                {
                    childItem.CompletionItems.Clear();
                    childItem.CompletionItems.AddRange(_service);
                }

                //Setup value items
                _service.CreateCompletionItems($"cmd = {CompletionCommandString}()" + $"cmd.{CompletionString + childItem.Name} = ");

                // The assignment query fills ValueItems, the suggestions offered after, for
                // example, "cmd.Speed = ". An empty result leaves the list unchanged.
                if (_service.Any())
                {
                    childItem.ValueItems.Clear();
                    childItem.ValueItems.AddRange(_service);
                }

                response.Add(childItem);
            }

            if (isManipulator.Key is not null)
            {
                // Helper types also list their members by name and description in their own
                // CompletionItems. These come ahead of the items the ItemType setter appends after
                // this method returns.
                CompletionItems.AddRange(response.Select(c => _service.GetCompletionItemFromService(c.Name, c.Description)));
            }

            return response;
        }
    }
}
