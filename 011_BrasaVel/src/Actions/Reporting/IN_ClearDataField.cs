/*
 * Scripting command that sets the value of one or more named custom data fields of the current
 * document to an empty string. RunTask validates the list and fetches all custom fields once
 * through the shared rich text box helper. It then looks up each name by removing its spaces and
 * comparing the result with FieldTypeName. Blank names are skipped. Any unknown name aborts with a
 * failure, and fields earlier in the list stay cleared.
 */
using System;
using System.Collections.Generic;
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
/// Clears the value of a custom data field for current document.  
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Clears value of custom data field(s).")]
public class IN_ClearDataField : ScriptingCommand
{
    #region Properties

    /// <summary>
    /// Must be non-null and non-empty; entries may contain spaces, which are removed before
    /// matching.
    /// </summary>
    [Input("Field description of at least one data field whose value should be set to None")]
    public List<string> FieldsToClear { get; set; }

    #endregion // Properties

    #region Constructors

    public IN_ClearDataField() { }

    public IN_ClearDataField(List<string> fieldsToClear)
    {
        FieldsToClear = fieldsToClear;
    }

    #endregion // Constructors

    #region Overrides of ScriptingCommand

    /// <summary>
    /// Resolved from the IoC container once, when the class is initialized, and shared by all
    /// instances.
    /// </summary>
    private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();

    protected override async Task RunTask()
    {
        if (FieldsToClear == null)
            throw new ScriptCommandException("Custom value description is required!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        if (!FieldsToClear.Any())
            throw new ScriptCommandException("Must provide at least one data field whose value should be cleared.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        var customDataList = RtbHelper.GetAllCustomFields(CurrentFacade);
        foreach (var field in FieldsToClear)
        {
            if (string.IsNullOrWhiteSpace(field))
                continue;

            // For example, "Part Number" becomes "PartNumber". The comparison is case-sensitive
            // and takes the first matching field.
            var key = field.Replace(" ", "");
            var dataField = customDataList.FirstOrDefault(f => f.FieldTypeName.Equals(key));
            if (dataField == null)
                throw new ScriptCommandException($"No custom field \"{field}\" found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // The empty string is written directly to the field object rather than through a
            // command.
            dataField.Value = string.Empty;
        }
    }

    #endregion // Overrides of ScriptingCommand
}
