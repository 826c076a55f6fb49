using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Reports;

public interface IGarsaliaRichTextBoxHelper
{
    /// <summary>
    /// Called by each field when initialized to tell us we need to populate this info
    /// into the RTB the next time it's modified.
    /// </summary>
    void RegisterCustomField(ISerializableRtbCustomField field);

    void RegisterCustomField(DataFieldToy field);

    List<DataFieldToy> GetAllCustomFields(IFacade facade);

    /// <summary>
    /// Returns commands for the newly registered fields so the caller can run or undo them.
    /// </summary>
    List<ICommandBase> ParseAndRegisterNewCustomFields(
        IFacade facade,
        ITextBoxAnnotationVm tb);

    /// <summary>
    /// Returns each custom field found in the text once, even if it appears several times.
    /// </summary>
    List<ISerializableRtbCustomField> GetDistinctFieldsAsSerializable(string textSource);

    void UpdateField(
        ITextBoxAnnotationVm tb,
        System.Type toUpdate);

    /// <summary>
    /// Returns whether the field was updated; text receives the resulting text source.
    /// </summary>
    bool UpdateField(
        ITextBoxAnnotationVm tb,
        DataFieldToy field,
        out string text);

    /// <summary>
    /// Returns whether the field was removed; text receives the resulting text source.
    /// </summary>
    bool RemoveField(
        ITextBoxAnnotationVm tb,
        DataFieldToy field,
        out string text);

    /// <summary>
    /// Builds a data field from a key, description and value and registers it in one call.
    /// </summary>
    DataFieldToy WrapAndRegisterCustomField(
        string key,
        string description,
        string value);
}
