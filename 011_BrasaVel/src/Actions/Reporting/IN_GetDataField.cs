/*
 * Scripting command that reads the value of one custom data field of the current document into the
 * Value output. The description is matched by removing its spaces and comparing the result
 * case-sensitively with FieldTypeName, and the first match is used. A blank description or a
 * missing field throws a failure-level exception and leaves Value unchanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Reports;
using BrasaVel.Data;
using GARSALIA.Core;
using UI.Injection;

namespace BrasaVel.Actions.Reporting;

/// <summary>
/// Gets the value of a custom data field for current document.  
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Gets value of custom data field.")]
public class IN_GetDataField : ScriptingCommand
{
    #region Properties

    [Input("Custom field description")]
    public string FieldDescription { get; set; }

    /// <summary>
    /// Set only by RunTask to the matched field's Value exactly as found.
    /// </summary>
    [Output("Custom field value.")]
    public string Value { get; private set;  }

    #endregion // Properties

    #region Constructors

    public IN_GetDataField() { }

    public IN_GetDataField(string description)
    {
        FieldDescription = description;
    }

    #endregion // Constructors

    #region Overrides of ScriptingCommand

    private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();

    protected override async Task RunTask()
    {
        if (string.IsNullOrWhiteSpace(FieldDescription))
            throw new ScriptCommandException("Custom value description is required!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        var customDataList = RtbHelper.GetAllCustomFields(CurrentFacade);
        // For example, "Lot Id" is looked up as "LotId".
        var key = FieldDescription.Replace(" ", "");
        var dataField = customDataList.FirstOrDefault(f => f.FieldTypeName.Equals(key));
        if (dataField == null)
            throw new ScriptCommandException($"No custom field {FieldDescription} found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        Value = dataField.Value;
    }

    public override string Description => "Get Data Field";
    #endregion // Overrides of ScriptingCommand
}
