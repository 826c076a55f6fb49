/*
 * Script command that changes a named option on a data item. It finds a matching entry in a shared
 * option table and issues a set command against the item's view model, or against a nested object
 * on it. Entries are matched by the view model's exact runtime type and the option's friendly
 * name, and enum options are parsed from strings first. A static table, built once from output
 * attributes across the scripting assembly, lets autocomplete turn the chosen item's output name
 * into a view model type and offer that type's option names.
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
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.Data;
using AutoCompleteItem = UI.BusinessLogic.Scripting.AutoCompleteItem;

namespace BrasaVel.Actions.EditOperations;

[ExposeToScripting(Description = "Sets a property on a Data object that requires recomputation.")]
[Category("Edit Operations")]
public class IN_SetPropertyValueOnInstance : ScriptingCommand
{
    [Input("Data item matching data type.")]
    public IN_Data DataItem { get; set; }
    
    [Input("The name of the option to modify.", 1, FilterArgIndex = 0)]
    public string OptionName { get; set; }

    [Input("The new value for the given Data Item.", 2)]
    public object NewValue { get; set; }

    /// <summary>
    /// Maps each output property name to its declared output type. If two commands share an output
    /// property name, the one scanned last wins.
    /// </summary>
    private static readonly Dictionary<string, Type> _scriptOutputAttributesAndType = new();

    static IN_SetPropertyValueOnInstance()
    {
        GetOutputAttributes();
    }

    public IN_SetPropertyValueOnInstance()
    { }

    public IN_SetPropertyValueOnInstance(IN_Data dataItem, string optionName, object newValue)
    {
        DataItem = dataItem;
        OptionName = optionName;
        NewValue = newValue;
    }

    /// <summary>
    /// Scans every non-abstract type in the assembly that defines ScriptableCommand. It keeps
    /// public instance properties whose Output attribute has a type and is not hidden from the UI.
    /// </summary>
    private static void GetOutputAttributes()
    {
        Assembly.GetAssembly(typeof(ScriptableCommand))
            .GetTypes()
            .Where(type => !type.IsAbstract)
            .SelectMany(type => type.GetProperties(BindingFlags.Instance | BindingFlags.Public), (type, property) => (Type: type, Property: property))
            .Select(a => (a, OutputAttribute: a.Property.GetCustomAttribute(typeof(OutputAttribute)) as OutputAttribute))
            .Where(a => a.OutputAttribute != null && a.OutputAttribute.OutputType != null && !a.OutputAttribute.HideFromUi)
            .Select(a => new { a.a.Property.Name, a.OutputAttribute.OutputType })
            .ForEach(oa => _scriptOutputAttributesAndType[oa.Name] = oa.OutputType);
    }

    protected override async Task RunTask()
    {
        var dataOptions = IN_SetPropertyValue<SetViewModelPropertyCommand>._dataOptions;

        var dataItem = this.DataItem.Object;
        if (dataItem == null)
        {
            throw new ScriptCommandException($"Data Item \"{DataItem}\" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        
        var targetViewModel = CurrentFacade.ViewModelManager.ViewModelForToy(dataItem.GetToy());
        
        // Matching uses exact type equality, so a view model of a derived type does not match an
        // entry for its base. The name comparison is case-sensitive.
        var fieldToModify = dataOptions.FirstOrDefault(d => d.ToyViewModelType == targetViewModel.GetType() && d.FieldFriendlyName.Equals(OptionName));
        if (fieldToModify == null)
        {
            // Fallback for options stored on a nested object: here the entry is matched by the
            // view model type that owns that object.
            fieldToModify = dataOptions.FirstOrDefault(d => d.InstanceToyVmType == targetViewModel.GetType() && d.FieldFriendlyName.Equals(OptionName));
        }
        
        if (fieldToModify == null)
        {
            throw new ScriptCommandException($"Option \"{OptionName}\" not found for Data Item {DataItem}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        
        object dataInstanceToUse = null;
        // A non-blank InstanceVm names a member on the view model whose value is the object that
        // actually holds the field.
        if (!String.IsNullOrWhiteSpace(fieldToModify.InstanceVm))
        {
            var instanceInfo = targetViewModel.GetPropOrField(fieldToModify.InstanceVm);
            dataInstanceToUse = instanceInfo.GetValue(targetViewModel);
        }

        if (fieldToModify.FieldType.IsEnum)
        {
            try
            {
                // Only a string naming an enum member is accepted. Any other value becomes an
                // empty string, fails to parse, and is reported as invalid. Parsing is
                // case-sensitive.
                NewValue = Enum.Parse(fieldToModify.FieldType, NewValue as string ?? string.Empty);
            }
            catch
            {
                throw new ScriptCommandException($"Value \"{NewValue}\" is not valid value for \"{fieldToModify.FieldFriendlyName}\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
        }

        SetViewModelPropertyCommand command = null;
        SetPropertyOrFieldCommand setPropertyCommand = null;
        
        // Without a nested object, the view model member itself is set. Otherwise the field is set
        // on the nested object, with the item's toy passed along.
        if (dataInstanceToUse == null)
        {
            var finalViewModel = CurrentFacade.ViewModelManager.ViewModelForToy(dataItem.GetToy());
            var dataToModify = finalViewModel.GetPropOrField(fieldToModify.FieldName);
            
            command = new SetViewModelPropertyCommand(CurrentFacade, dataToModify, dataItem.GetToy(), vm => vm, NewValue, () => string.Format(UI.Localization.Strings.Set__0_, fieldToModify.FieldFriendlyName));
            RunSync(command);
        }
        else
        {
            setPropertyCommand = new SetPropertyOrFieldCommand(CurrentFacade, dataInstanceToUse, fieldToModify.FieldName, NewValue, dataItem.GetToy())
            {
                Description = string.Format(UI.Localization.Strings.Set__0_, fieldToModify.FieldFriendlyName)
            };
            RunSync(setPropertyCommand);
        }
    }

    [AutoCompleteFiltered]
    public static AutoCompleteItems Helper(IFacade a, string propertyName, object filterValue)
    {
        var dataOptions = IN_SetPropertyValue<SetViewModelPropertyCommand>._dataOptions;
        if (propertyName == nameof(OptionName))
        {
            // The filter value is the text of the argument at filter index 0, and only its last
            // dot segment is used. For example, "extract.NewFeatures" gives "NewFeatures", which
            // is looked up as an output name.
            var filterNameSplit = ((string)filterValue).Split('.').Last();
            if (!_scriptOutputAttributesAndType.TryGetValue(filterNameSplit, out var outputType))
            {
                // An unknown output name gives no suggestions rather than the full option list.
                return null;
            }
            
            var newDataOptions = dataOptions.Where(d => d.ToyViewModelType == outputType).ToList();
            var item = new AutoCompleteItem(typeof(string));
            // Suggestions are sorted by friendly name and carry each option's description.
            item.AddRange(newDataOptions.OrderBy(d => d.FieldFriendlyName).Select(e => new ValueDetail { Value = e.FieldFriendlyName, Description = e.Description }));
            return new AutoCompleteItems {item };
        }

        return null;
    }
}

/// <summary>
/// Describes one settable option: the view model type that owns it, its field type and member name,
/// the name scripts use, and, for nested options, the member that holds the nested object and that
/// object's types.
/// </summary>
public class DataOption
{
    public DataOption(Type toyViewModelType, Type fieldType, string fieldName, string fieldFriendlyName, string description, string instanceVm = "", Type instanceType = null, Type instanceToyVmType = null)
    {
        ToyViewModelType = toyViewModelType;
        FieldType = fieldType;
        FieldName = fieldName;
        FieldFriendlyName = fieldFriendlyName;
        Description = description;
        InstanceVm = instanceVm;
        InstanceType = instanceType;
        InstanceToyVmType = instanceToyVmType;
    }
    
    public Type ToyViewModelType { get; }
    public string ToyViewModelTypeName { get; }
    public Type FieldType { get; set; }
    public string FieldName { get; }
    public string FieldFriendlyName { get; }
    public string Description { get; }
    public string InstanceVm { get; }
    public Type InstanceType { get; }
    public Type InstanceToyVmType { get; }
}
