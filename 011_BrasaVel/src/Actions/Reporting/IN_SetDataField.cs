/*
 * Scripting command that sets a custom data field's value and creates the field when none matches
 * the description. OnGetCommandFromThis looks the field up by its space-stripped description. If a
 * field is found, it stores it in _dataField and returns no add command, and MappedCommand then
 * supplies an EditDataFieldCommand carrying Value. Otherwise a new field is wrapped and registered
 * through the helper and returned inside an AddDataFieldCommand. The edit path relies on
 * OnGetCommandFromThis having run first to fill _dataField.
 */
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Reports;
using BrasaVel.Data;
using GARSALIA.Core;
using UI.Injection;

namespace BrasaVel.Actions.Reporting;

/// <summary>
/// Sets value of a custom data field for current document.  
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Sets value of a custom data field.  Custom Data field is created if Description does not exist.")]
public class IN_SetDataField : ScriptingCommandWithFacade<AddDataFieldCommand>
{
    #region Properties

    [Input("Data Field Description", 0, true, MappedArgument = "FieldToAdd.Info.Description")]
    public string FieldDescription { get; set; }

    [Input("Data Field Value", 1, true, MappedArgument = "FieldToAdd.Info.Val")]
    public string Value { get; set; }

    #endregion // Properties

    #region Constructors

    public IN_SetDataField() { }

    public IN_SetDataField(string description, string value)
    {
        FieldDescription = description;
        Value = value;
    }

    #endregion // Constructors

    #region Overrides of ScriptingCommandWithCommand<AddDataFieldCommand>

    private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();

    protected override AddDataFieldCommand OnGetCommandFromThis()
    {
        if (string.IsNullOrWhiteSpace(FieldDescription))
            throw new ScriptCommandException("No description given for data field.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        
        var bucketContents = RtbHelper.GetAllCustomFields(CurrentFacade);
        var addKey = FieldDescription.Replace(" ", "");
        // The null-conditional operator covers a null field list, which counts as no match and
        // leads to a new field.
        _dataField = bucketContents?.FirstOrDefault(k => k.FieldTypeName.Equals(addKey));

        //field already exists
        if (_dataField != null)
            return null;

        // construct the new field
        var newField = RtbHelper.WrapAndRegisterCustomField(addKey, FieldDescription, Value);

        return new AddDataFieldCommand(CurrentFacade, newField, true);
    }
    
    /// <summary>
    /// Returns null when no existing field was found, so the create path maps no edit command.
    /// </summary>
    private ICommandBase GetMappedCommandForEdit()
    {
        if (_dataField != null)
            return new EditDataFieldCommand(CurrentFacade, _dataField, Value);
        return null;
    }

    protected override ICommandBase MappedCommand => GetMappedCommandForEdit();

    /// <summary>
    /// Set by OnGetCommandFromThis; null means no matching field exists yet.
    /// </summary>
    private DataFieldToy _dataField;
    #endregion // Overrides of ScriptingCommandWithCommand<AddDataFieldCommand>
}
