/*
 * Converts between a script command that sets a named option on a data item and the UI's two edit
 * commands, SetViewModelPropertyCommand and SetPropertyOrFieldCommand. The generic base builds a
 * static list of DataOption entries by reflecting over the assembly that contains ViewModelBase.
 * Its OnSetThisFromCommand turns a recorded edit into an IN_SetPropertyValue holding a path, a
 * friendly option name and a display-unit value. The non-generic IN_SetPropertyValue goes the
 * other way: RunTask resolves the path and friendly name against the same list, converts the value
 * to building units and runs one of the two edit commands. Its Helper method feeds autocompletion
 * and keeps the last resolved view model in a static field between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.EditOperations
{
    public abstract class IN_SetPropertyValue<T> : ScriptingCommandWithFacade<T> where T:class, ICommandBase
    {
        /// <summary>
        /// Each closed generic type has its own copy of this list, filled by its static
        /// constructor. Each call to GetDataOptions appends, so repeated calls add repeated
        /// entries, and lookups use FirstOrDefault, so the first match wins.
        /// </summary>
        public static List<DataOption> _dataOptions;

        /// <summary>
        /// Runs once per closed generic type, before its first use, so the list is complete before
        /// any lookup in that type reads it.
        /// </summary>
        static IN_SetPropertyValue()
        {
             _dataOptions = new List<DataOption>();
            GetDataOptions();
        }

        public IN_SetPropertyValue() { }

        public IN_SetPropertyValue(string dataItem, string optionName, object newValue)
        {
            DataItem = dataItem;
            OptionName = optionName;
            NewValue = newValue;
        }

        [Input("Data item path.")]
        public string DataItem { get; set; }

        [Input("The name of the option to modify.", 1, FilterArgIndex = 0)]
        public virtual string OptionName { get; set; }

        [Input("The new value for the given Data Item.", 2, FilterArgIndex = 1)]
        public virtual object NewValue { get; set; }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("IN_SetPropertyValue<T>");

        /// <summary>
        /// Scans every type in the assembly that holds ViewModelBase and adds one DataOption for
        /// each instance field or property carrying ExposeFieldToScriptingAttribute. Inherited
        /// non-private members show up again under each derived type, keyed by that derived type.
        /// </summary>
        public static void GetDataOptions()
        {
            var allTypes = Assembly.GetAssembly(typeof(ViewModelBase)).GetTypes();

            // Field entries take their type from FieldType, and the names, description and
            // instance settings come from the attribute rather than from the member itself.
            var rawPropertyTvmTuples = (from type in allTypes
                                        from field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                                        let attribute = field.GetCustomAttribute(typeof(ExposeFieldToScriptingAttribute)) as ExposeFieldToScriptingAttribute
                                        where attribute is not null
                                        select new { type, field, attribute }).Select(tv => new
                                        {
                                            tv.type,
                                            tv.field.FieldType,
                                            FieldName = tv.attribute.FieldName,
                                            FriendlyFieldName = tv.attribute.ScriptFriendlyName,
                                            tv.attribute.Description,
                                            tv.attribute.InstanceVm,
                                            tv.attribute.InstanceType,
                                            tv.attribute.InstanceToyVmType
                                        });

            // The same projection as above, applied to properties, with PropertyType as the value
            // type.
            var rawMethodTvmTuples = (from type in allTypes
                                      from property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                                      let attribute = property.GetCustomAttribute(typeof(ExposeFieldToScriptingAttribute)) as ExposeFieldToScriptingAttribute
                                      where attribute is not null
                                      select new { type, property, attribute }).Select(tv => new
                                      {
                                          tv.type,
                                          tv.property.PropertyType,
                                          FieldName = tv.attribute.FieldName,
                                          FriendlyFieldName = tv.attribute.ScriptFriendlyName,
                                          tv.attribute.Description,
                                          tv.attribute.InstanceVm,
                                          tv.attribute.InstanceType,
                                          tv.attribute.InstanceToyVmType
                                      });

            // Field entries are added before property entries, so when a field and a property
            // share a type and name, later FirstOrDefault lookups return the field entry.
            rawPropertyTvmTuples.ForEach(tvm => _dataOptions.Add(new DataOption(tvm.type, tvm.FieldType,
                                                                           tvm.FieldName, tvm.FriendlyFieldName, tvm.Description, tvm.InstanceVm, tvm.InstanceType, tvm.InstanceToyVmType)));
            rawMethodTvmTuples.ForEach(tvm => _dataOptions.Add(new DataOption(tvm.type, tvm.PropertyType,
                tvm.FieldName, tvm.FriendlyFieldName, tvm.Description, tvm.InstanceVm, tvm.InstanceType, tvm.InstanceToyVmType)));
        }

        /// <summary>
        /// Builds MappedSetCommand from a recorded edit. It sets CommandResult to false and stops
        /// when the command kind is not handled, no target instance is found, or no matching option
        /// exists. MappedSetCommand has already been replaced by then, so it keeps a partly filled
        /// command.
        /// </summary>
        protected override void OnSetThisFromCommand(T cmd)
        {
            IFacade facade = null;
            object instance = null;
            string fieldName = null;
            object newValue = null;

            // Created before the switch so that each case can write DataItem straight into it.
            MappedSetCommand = new IN_SetPropertyValue();

            switch (cmd)
            {
                case SetViewModelPropertyCommand setViewModelPropertyCommand:
                    facade = setViewModelPropertyCommand.Facade;

                    // Only the first toy is used. The null-conditional guards a missing
                    // ToysWithVms collection.
                    var itemToyVm = facade.ViewModelManager.ViewModelForToy(setViewModelPropertyCommand.ToysWithVms?.FirstOrDefault());

                    // When no view model is found, instance stays null, so the check after the
                    // switch ends the mapping with CommandResult false.
                    if (itemToyVm is not null)
                    {
                        ((IN_SetPropertyValue)MappedSetCommand).DataItem = itemToyVm.GetToy().GetPath();
                        instance = setViewModelPropertyCommand.GetInstanceContainingPropOrField(itemToyVm);
                        fieldName = setViewModelPropertyCommand.PropField.Name;
                        newValue = setViewModelPropertyCommand.NewValue;
                    }

                    break;
                case SetPropertyOrFieldCommand setPropertyOrFieldCommand:
                    facade = setPropertyOrFieldCommand.Facade;

                    // Only the first target instance is mapped, even if the command edits several.
                    instance = setPropertyOrFieldCommand.Instances.FirstOrDefault();
                    fieldName = setPropertyOrFieldCommand.FieldOrPropName;
                    newValue = setPropertyOrFieldCommand.NewValue;

                    var toyWithVm = setPropertyOrFieldCommand.ToRequestDirtSweepAfterChange.FirstOrDefault();

                    // Without a toy to refresh, DataItem stays null but the mapping still goes on.
                    if (toyWithVm is not null)
                    {
                        ((IN_SetPropertyValue)MappedSetCommand).DataItem = toyWithVm.GetPath();
                    }
                    break;
            }

            // A command of any other type leaves facade null and lands here too.
            if (instance is null || facade is null)
            {
                CommandResult = false;
                return;
            }

            //field or method retrieval, we want the human-readable friendly name
            var d = _dataOptions.FirstOrDefault(d => d.ToyViewModelType == instance.GetType() && d.FieldName.Equals(fieldName));

            // The first lookup matched ToyViewModelType against the raw member name. This fallback
            // matches the containing InstanceType instead, for members found on a nested object.
            if (d is null)
            {
                d = _dataOptions.FirstOrDefault(d => d.InstanceType == instance.GetType() && d.FieldName.Equals(fieldName));

                if (d is null)
                {
                    CommandResult = false;
                    return;
                }
            }

            // The declared type from the DataOption decides the display conversion, not the
            // runtime type of newValue.
            var fieldType = d.FieldType;

            //for ui, convert to display units
            var conv = facade.Building.Converter;
            // The unboxing casts here need newValue to be a boxed double. For example, a stored
            // length is passed through conv.ToDisplay, and its Value becomes the number the script
            // will show.
            if (fieldType == typeof(LengthValue))
            {
                newValue = conv.ToDisplay((double)newValue).Value;
            }
            else if (fieldType == typeof(AngleValue))
            {
                newValue = conv.ToDisplayAngle((double)newValue).Value;
            }
            else if (fieldType == typeof(double))
            {
                // Plain doubles get the same length conversion as LengthValue, which RunTask
                // reverses with ConvertToBuildingLength.
                newValue = conv.ToDisplay((double)newValue).Value;
            }
            else if (fieldType.GenericTypeArguments.Length == 1 && fieldType.GenericTypeArguments[0].IsEnum)
            {
                // For a single-argument generic over an enum, the value becomes its enum name, and
                // Enum.GetName needs the enum or its underlying integral type. The quoting step
                // that follows checks d.FieldType.IsEnum directly. So a wrapped enum gets a bare
                // name, while a plain enum field gets its ToString() wrapped in double quotes.
                newValue = Enum.GetName(fieldType.GenericTypeArguments[0], newValue);
            }

            ((IN_SetPropertyValue)MappedSetCommand).OptionName = d.FieldFriendlyName;
            ((IN_SetPropertyValue)MappedSetCommand).NewValue = d.FieldType.IsEnum ? "\"" + newValue.ToString() + "\"" : newValue;
        }

        /// <summary>
        /// Only the command-to-script direction is mapped here. The reverse path is
        /// IN_SetPropertyValue.RunTask.
        /// </summary>
        protected override T OnGetCommandFromThis()
        {
            return null;
        }
    }

    [Category("Edit Operations")]
    [ExposeToScripting(Description = "Sets a property on data object.")]
    public class IN_SetPropertyValue : ScriptingCommand, IScriptingCommand
    {
        /// <summary>
        /// Starts true; this class never changes it.
        /// </summary>
        public bool CommandResult { get; set; } = true;

        /// <summary>
        /// Shared by every caller of Helper. The OptionName branch sets it and the NewValue branch
        /// reads it, so NewValue help reflects whichever data item was resolved most recently.
        /// </summary>
        private static IToyViewModel _selectedDataItemToyVm;

        [Input("Data item path.")]
        public string DataItem { get; set; }

        [Input("The name of the option to modify.", 1, FilterArgIndex = 0)]
        public string OptionName { get; set; }

        [Input("The new value for the given Data Item.", 2, FilterArgIndex = 1)]
        public object NewValue { get; set; }

        public IN_SetPropertyValue() { }

        public IN_SetPropertyValue(string dataItem, string optionName, object newValue)
        {
            DataItem = dataItem;
            OptionName = optionName;
            NewValue = newValue;
        }

        public ICommandBase GetCommandFromThis() => null;

        public void SetThisFromCommand(ICommandBase cmd, Dictionary<string, object> cmdValues = null)
        { }

        public IScriptingCommand MappedSetCommand { get; set; }

        public bool IgnoreCommand { get; set; }



        /// <summary>
        /// Resolves the data item, finds the option by friendly name, converts NewValue from script
        /// text or display units to the field's type, then runs one edit command synchronously. Any
        /// failed lookup or parse throws ScriptCommandException with Failure level.
        /// </summary>
        protected override async Task RunTask()
        {
            // Reading this field triggers the static constructor of that closed generic type if it
            // has not run yet.
            var dataFields = IN_SetPropertyValue<SetViewModelPropertyCommand>._dataOptions; //all options for all type without instance references

            //get the cubby item and find the vm
            var cubby = FindCubby(DataItem);

            if (cubby == null)
            {
                throw new ScriptCommandException($"Data Item \"{DataItem}\" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // The option lookups below compare against the runtime type of this view model.
            var toyVm = CurrentFacade.ViewModelManager.ViewModelForToy(cubby.GetToy());

            //get the human readable fieldname from allDataOptions
            var fieldToModify = dataFields.FirstOrDefault(d => d.ToyViewModelType == toyVm.GetType() && d.FieldFriendlyName.Equals(OptionName));

            // The fallback matches options declared on a nested object whose InstanceToyVmType is
            // this view model's type.
            if (fieldToModify == null)
            {
                fieldToModify = dataFields.FirstOrDefault(d => d.InstanceToyVmType == toyVm.GetType() && d.FieldFriendlyName.Equals(OptionName));
            }

            if (fieldToModify == null)
            {
                throw new ScriptCommandException($"Option \"{OptionName}\" not found for Data Item {DataItem}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            object instance = null;
            // InstanceVm names a member on the view model that holds the nested object owning the
            // option. When it is set, that object becomes the edit target instead of the view
            // model.
            if (!string.IsNullOrWhiteSpace(fieldToModify.InstanceVm))
            {
                var containingInstance = toyVm.GetPropOrField(fieldToModify.InstanceVm);
                instance = containingInstance.GetValue(toyVm);

                if (instance is null)
                {
                    throw new ScriptCommandException($"Could not find property \"{fieldToModify.FieldFriendlyName}\" to modify.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }

            var dataFieldType = fieldToModify.FieldType;
            // Wrapper types are parsed by their first generic argument; for example, a wrapper
            // over an enum is parsed as that enum.
            bool hasGenericType = dataFieldType.GenericTypeArguments.Any();

            var datatypeToUse = hasGenericType ? fieldToModify.FieldType.GenericTypeArguments[0] : dataFieldType; //get what we should use for parsing

            if (datatypeToUse.IsEnum)
            {
                try
                {
                    // NewValue must be a string here. Any other type fails the cast, and that
                    // failure is reported through the catch below like a bad name. Once parsed,
                    // NewValue holds the enum value, which matches none of the numeric branches
                    // that follow.
                    NewValue = Enum.Parse(datatypeToUse, (string)NewValue);
                }
                catch (Exception)
                {
                    throw new ScriptCommandException($"Value \"{NewValue}\" is not valid value for \"{fieldToModify.FieldFriendlyName}\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }

            //NewValue is a string at the moment, need to convert to the datatype we want to use
            if (datatypeToUse == typeof(UlongValue))
            {
                //parse string as uint64
                var uintVal = Convert.ToInt64(NewValue); //uint may return overflow, always parse as int64
                // Text passes through Convert.ToInt64 before the cast, so "42" becomes 42UL.
                NewValue = (ulong)uintVal;
            }
            else if (datatypeToUse == typeof(uint))
            {
                //parse string as uint
                var uintVal = Convert.ToInt64(NewValue); //uint may return overflow, always parse as int64
                // As above, the value is parsed as Int64 and then narrowed to uint.
                NewValue = (uint)uintVal;
            }
            else if (datatypeToUse == typeof(LengthValue))
            {
                if (NewValue.GetType() != typeof(double))
                {
                    var dbl = Convert.ToDouble(NewValue);
                    NewValue = dbl;
                }

                //convert to internal building units
                NewValue = ConvertToBuildingLength((double)NewValue);
            }
            else if (datatypeToUse == typeof(AngleValue))
            {
                // Angles are read as display-unit doubles and converted to building units.
                NewValue = ConvertToBuildingAngle(Convert.ToDouble(NewValue));
            }
            else if (datatypeToUse == typeof(double))
            {
                // Plain doubles are treated as lengths, mirroring the display conversion in the
                // generic mapping.
                NewValue = ConvertToBuildingLength(Convert.ToDouble(NewValue));
            }

            ICommandBase cmd;

            //if not being set on a different instance than the top-level vm, use a SetViewModelPropertyCommmand
            if (instance is null)
            {
                //set up a SetViewMoldelProperyCommand
                var vmTarget = toyVm.GetPropOrField(fieldToModify.FieldName);

                // The member is set directly on the top-level view model: the selector returns the
                // view model itself, and the description is produced lazily from the friendly
                // name.
                cmd = new SetViewModelPropertyCommand(CurrentFacade, vmTarget, cubby.GetToy(),
                        (vm) => vm, NewValue, () => string.Format(Strings.Set__0_, fieldToModify.FieldFriendlyName));

                // Both branches set the same Description, built from the friendly name.
                Description = string.Format(Strings.Set__0_, fieldToModify.FieldFriendlyName);

                RunSync(cmd);
                return;
            }
            else //else use a SetPropertyOrFieldCommmand
            {
                // Edits the nested instance found through InstanceVm, and passes the toy so the
                // change is tied to that data item.
                cmd = new SetPropertyOrFieldCommand(CurrentFacade, instance, fieldToModify.FieldName, NewValue, cubby.GetToy());

                Description = string.Format(Strings.Set__0_, fieldToModify.FieldFriendlyName);

                RunSync(cmd);
                return;
            }
        }

        #region Scripting Support 

        [AutoCompleteFiltered]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName, object filterValue)
        {
            var dataFields = IN_SetPropertyValue<SetViewModelPropertyCommand>._dataOptions; //all options for all type without instance references

            if (propertyName == nameof(OptionName))
            {
                //see if dataItem is valid to start
                var cubby = ScriptableObject.FindCubbyForFacade(facade, (string)filterValue);

                // An unknown path gives no suggestions and leaves the previously stored view model
                // untouched.
                if (cubby == null)
                {
                    return null;
                }

                var itemToyVm = cubby.GetToy().GetViewModel(facade);
                _selectedDataItemToyVm = itemToyVm;

                //get all the options in the editoption class for this viewmodel type
                var searchList = dataFields.Where(d => d.ToyViewModelType == itemToyVm.GetType()).ToList();

                // Nested-object options are offered only when the view model type has no direct
                // options at all; the two sets are never merged.
                if (!searchList.Any())
                {
                    searchList = dataFields.Where(d => d.InstanceToyVmType == itemToyVm.GetType()).ToList();
                }

                if (!searchList.Any())
                {
                    return null; //none found
                }

                var optionsList = new AutoCompleteItem(typeof(string));

                // Suggestions are the friendly names sorted alphabetically, each described by the
                // attribute's description.
                optionsList.AddRange(searchList.OrderBy(d => d.FieldFriendlyName).Select(d => new ValueDetail()
                {
                    Value = d.FieldFriendlyName,
                    Description = d.Description
                })
                    );

                AutoCompleteItems autoValues = new AutoCompleteItems();

                autoValues.Add(optionsList);
                return autoValues;
            }
            else if (propertyName == nameof(NewValue)) //provide some helper for allowable value for certain property types
            {
                // NewValue help needs the view model type resolved by an earlier OptionName call.
                if (_selectedDataItemToyVm == null) //we need this for type reference to check if this vm has the prop
                {
                    return null;
                }

                //get the field type we are trying to modify to give help
                var dataField = dataFields.FirstOrDefault(d => d.FieldFriendlyName.Equals(filterValue) && d.ToyViewModelType == _selectedDataItemToyVm.GetType());

                // Uses the same two-step lookup order as RunTask: direct options first, then
                // nested-object options.
                if (dataField == null)
                {
                    dataField = dataFields.FirstOrDefault(d => d.FieldFriendlyName.Equals(filterValue) && d.InstanceToyVmType == _selectedDataItemToyVm.GetType());
                    if (dataField == null)
                        return null;
                }

                var fieldType = dataField.FieldType;
                if (fieldType.GenericTypeArguments.Any())
                {
                    // The unwrapped type is kept locally so the shared DataOption in the static
                    // list keeps its declared type.
                    fieldType = fieldType.GenericTypeArguments[0];
                }

                //is an enum
                if (fieldType.IsEnum)
                {
                    //we have an enum, provide help for the user
                    var optionsList = new AutoCompleteItem(typeof(string));

                    // Enum names are offered sorted, and each one serves as its own description;
                    // RunTask parses them with Enum.Parse.
                    var enumNames = Enum.GetNames(fieldType);

                    optionsList.AddRange(enumNames.OrderBy(d => d).Select(d => new ValueDetail()
                    {
                        Value = d,
                        Description = d
                    })
                        );

                    AutoCompleteItems autoValues = new AutoCompleteItems();

                    autoValues.Add(optionsList);
                    return autoValues;
                }
                else if (fieldType == typeof(bool) || fieldType == typeof(BoolValue))
                {
                    //we have a boolean, provide help for the user
                    var optionsList = new AutoCompleteItem(typeof(string));

                    // Both plain bool and BoolValue fields get the same two fixed suggestions.
                    optionsList.Add(new ValueDetail()
                    {
                        Value = true,
                        Description = "True"
                    });
                    optionsList.Add(new ValueDetail()
                    {
                        Value = false,
                        Description = "False"
                    });

                    AutoCompleteItems autoValues = new AutoCompleteItems();

                    autoValues.Add(optionsList);
                    return autoValues;
                }
            }

            // Reached for other inputs, and for option types that are neither enums nor booleans.
            return null;
        }
        #endregion Scripting Support 

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("IN_SetPropertyValue");
    }

    /// <summary>
    /// Fixes the generic mapping to SetViewModelPropertyCommand, so OnSetThisFromCommand only meets
    /// the view-model case of its switch.
    /// </summary>
    [ExposeToScripting(Description = "Sets a property on toy view model.  Refreshes UI only.", HideFromUI=true)]
    public class IN_SetPropertyValueOnViewModel : IN_SetPropertyValue<SetViewModelPropertyCommand>
    {
        public IN_SetPropertyValueOnViewModel() : base() { }

        public IN_SetPropertyValueOnViewModel(string dataItem, string optionName, object newValue) : base(dataItem, optionName, newValue) { }
    }

    /// <summary>
    /// Fixes the generic mapping to SetPropertyOrFieldCommand, the case that edits a target
    /// instance and takes DataItem from the toy queued for refresh.
    /// </summary>
    [ExposeToScripting(Description = "Sets a property on an data object.  Refreshes Building if Toy provided.", HideFromUI = true)]
    public class IN_SetPropertyValueInBuilding : IN_SetPropertyValue<SetPropertyOrFieldCommand>
    {
        public IN_SetPropertyValueInBuilding() : base() { }

        public IN_SetPropertyValueInBuilding(string dataItem, string optionName, object newValue) : base(dataItem, optionName, newValue) { }
    }
}
