/*
 * Loads rich text box RTF, finds the embedded field markers and either refreshes their values,
 * swaps in a custom field's value, deletes custom fields, or turns unknown custom fields into
 * data-field add commands. Every document method first imports the annotation's TextSource with
 * the shared RTF provider, wraps it in a RadDocumentEditor and walks its FieldRangeStart elements.
 * It then exports the result back to RTF. The static constructor must run before any import,
 * because it registers the factories that let the importer rebuild built-in and custom fields by
 * type name. Custom keys are registered at run time through the Register and Wrap methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Model.Fields;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Reports;
using GARSALIA.Data.Metrology;
using UI.Reporting.Wpf.ViewModels;
using System.Composition;

namespace UI.Reporting.Wpf.Helpers
{
    /// <summary>
    /// Exported as a single shared part, so all importers of IGarsaliaRichTextBoxHelper use the
    /// same instance and the same static registrations.
    /// </summary>
    [Export(typeof(IGarsaliaRichTextBoxHelper))]
    [Shared]
    public class GarsaliaRichTextBoxHelper : IGarsaliaRichTextBoxHelper
    {
        /// <summary>
        /// One RTF provider instance is shared by every import and export in this class.
        /// </summary>
        static readonly RtfFormatProvider RtfFormatter = new RtfFormatProvider();


        /// <summary>
        /// These keys name the field types both when a factory is registered and when a field is
        /// looked up in imported RTF, so changing one breaks reading of stored documents that use
        /// the old key.
        /// </summary>
        public const string UserNameFieldKey = "Username";
        public const string JobNameFieldKey = "JobName";
        public const string PartNumberFieldKey = "PartNumber";
        public const string SerialNumberFieldKey = "SerialNumber";

        /// <summary>
        /// Runs once, before the first use of the type. Each built-in field name is bound to a
        /// factory, and most factories are given a placeholder text producer ("#" or a label)
        /// instead of live data. Real values are written later by UpdateField.
        /// </summary>
        static GarsaliaRichTextBoxHelper()
        {
            CodeBasedFieldFactory.RegisterFieldType("Page", () => new RtbPageField(() => "#"));
            CodeBasedFieldFactory.RegisterFieldType("PageTotal", () => new RtbPageTotalField(() => "#"));
            CodeBasedFieldFactory.RegisterFieldType("Date", () => new RtbDateField());
            CodeBasedFieldFactory.RegisterFieldType("Time", () => new RtbTimeField());
            CodeBasedFieldFactory.RegisterFieldType(UserNameFieldKey, () => new RtbUsernameField(() => "User name"));
            CodeBasedFieldFactory.RegisterFieldType(JobNameFieldKey, () => new RtbJobNameField(() => "Job name"));
            CodeBasedFieldFactory.RegisterFieldType(PartNumberFieldKey, () => new RtbPartNumberField(() => "Part Number"));
            CodeBasedFieldFactory.RegisterFieldType(SerialNumberFieldKey, () => new RtbSerialNumberField(() => "Serial Number"));
            CodeBasedFieldFactory.RegisterFieldType("LengthUnits", () => new RtbLengthUnitsField(() => "#"));
            CodeBasedFieldFactory.RegisterFieldType("AngleUnits", () => new RtbAngleUnitsField(() => "#"));
            // Every field type, including the custom user field, gets the same update priority of
            // -1000.
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbPageField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbPageTotalField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbDateField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbTimeField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbUsernameField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbJobNameField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbPartNumberField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbSerialNumberField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbAngleUnitsField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbLengthUnitsField), new FieldTypeUpdateInfo { Priority = -1000 });
            FieldsUpdateManager.RegisterFieldUpdateInfo(typeof(RtbCustomUserField), new FieldTypeUpdateInfo { Priority = -1000 });
            // RTF and plain-text providers are added to the global provider manager, separate from
            // the static RtfFormatter used by this class.
            DocumentFormatProvidersManager.RegisterFormatProvider(new RtfFormatProvider());
            DocumentFormatProvidersManager.RegisterFormatProvider(new Telerik.Windows.Documents.FormatProviders.Txt.TxtFormatProvider());
        }

        /// <summary>
        /// Collects every DataFieldToy below the SPC control node, materialised into a list so the
        /// caller gets a snapshot.
        /// </summary>
        public List<DataFieldToy> GetAllCustomFields(IFacade facade)
        {
            return facade.SPCManager.ControlNode.GetDescendentToysOfType<DataFieldToy>().ToList();
        }


        /// <summary>
        /// A null field or null key is ignored. Otherwise the key becomes a field type whose
        /// factory builds a new RtbCustomUserField from the same captured field object each time.
        /// </summary>
        public void RegisterCustomField(ISerializableRtbCustomField field)
        {
            if (field?.Key == null) return;
            var fieldType = field.Key;
            CodeBasedFieldFactory.RegisterFieldType(fieldType, () =>
            {
                return new RtbCustomUserField(field);
            });
        }

        public void RegisterCustomField(DataFieldToy field)
        {
            // Same as the overload above, but keyed by FieldTypeName and built from the toy's
            // Info.
            if (field?.FieldTypeName == null) return;
            CodeBasedFieldFactory.RegisterFieldType(field.FieldTypeName, () => new RtbCustomUserField(field.Info));
        }

        /// <summary>
        /// Returns an empty list when there is no text. For each custom field in the RTF whose type
        /// name no existing DataFieldToy has, it registers a factory and queues an
        /// AddDataFieldCommand. The caller decides whether to execute the commands.
        /// </summary>
        public List<ICommandBase> ParseAndRegisterNewCustomFields(IFacade facade, ITextBoxAnnotationVm tb)
        {
            if (tb == null || tb.TextSource == null) return [];
            var ret = new List<ICommandBase>();
            var addedKeys = new HashSet<string>();
            // Unlike the update methods, this only reads the imported document and never exports
            // it back.
            var doc = new RadDocumentEditor(RtfFormatter.Import(tb.TextSource)).Document;
            var customFields = doc.EnumerateChildrenOfType<FieldRangeStart>();

            foreach (var fieldsView in customFields)
            {
                // The known fields are re-read on every pass of the loop. Because the commands are
                // not run, keys already added in this call are tracked so each yields one command.
                var rtfCustomFields = GetAllCustomFields(facade);

                var field = fieldsView.Field;
                if (field is RtbCustomUserField custField)
                {
                    // The HashSet Add returns false for a repeat key, so a field used twice in the
                    // text gives only one command.
                    if (!rtfCustomFields.Select(f => f.FieldTypeName).Contains(field.FieldTypeName) && addedKeys.Add(field.FieldTypeName))
                    {
                        // A copy is made from the parsed field so the toy handed to the command
                        // carries the field's key, description and value.
                        var fVal = new RtbCustomUserField()
                        {
                            FieldKey = fieldsView.Field.FieldTypeName,
                            FieldDescription = custField.FieldDescription,
                            Value = custField.Value
                        };
                        CodeBasedFieldFactory.RegisterFieldType(fieldsView.Field.FieldTypeName, () => new RtbCustomUserField() { FieldDescription = custField.Description, FieldKey = custField.FieldKey, Value = custField.Value });
                        var addFieldCommand = new AddDataFieldCommand(facade, fVal.GetDataFieldToy, false);
                        ret.Add(addFieldCommand);
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Refreshes built-in fields in place and writes the result back to tb.TextSource. Null
        /// text leaves it untouched.
        /// </summary>
        public void UpdateField(ITextBoxAnnotationVm tb, Type toUpdate)
        {
            if (tb == null || tb.TextSource == null) return;
            var rtdoc = RtfFormatter.Import(tb.TextSource);
            var doc = new RadDocumentEditor(rtdoc);
            var fields = doc.Document.EnumerateChildrenOfType<FieldRangeStart>();

            foreach (var fieldsView in fields)
            {
                var field = fieldsView.Field as RtbField;
                // Unknown fields and custom user fields are left as they are. Custom values are
                // changed through the DataFieldToy overload instead.
                if (field is null || field is RtbCustomUserField)
                {

                }
                else if (field is RtbDateField || field is RtbTimeField)
                {
                    // Date and time fields refresh without an argument. The fields below are each
                    // given the matching string from the annotation.
                    field.Refresh(doc);
                }
                else if (field is RtbUsernameField)
                {
                    field.Refresh(doc, tb.UserNameString);
                }
                else if (field is RtbJobNameField)
                {
                    field.Refresh(doc, tb.JobNameString);
                }
                else if (field is RtbPartNumberField)
                {
                    field.Refresh(doc, tb.PartNumberString);
                }
                else if (field is RtbSerialNumberField)
                {
                    field.Refresh(doc, tb.SerialNumberString);
                }
                else if (field is RtbLengthUnitsField)
                {
                    field.Refresh(doc, tb.LengthUnitsString);
                }
                else if (field is RtbAngleUnitsField)
                {
                    field.Refresh(doc, tb.AngleUnitsString);
                }
                else if (field.GetType() == toUpdate)
                {
                    if (field is RtbPageTotalField)
                    {
                        field.Refresh(doc, tb.PageTotalString);
                    }
                    if (field is RtbPageField)
                    {
                        field.Refresh(doc, tb.PageString);
                    }
                }
            }

            // Exporting rtdoc works because the editor was built on that same document, so the
            // refreshes are in it.
            tb.TextSource = RtfFormatter.Export(rtdoc);
        }

        /// <summary>
        /// Sets every custom field whose type name matches the toy to the toy's value. The returned
        /// text is the re-exported RTF even when nothing matched, and the return value says whether
        /// any field matched.
        /// </summary>
        public bool UpdateField(ITextBoxAnnotationVm tb, DataFieldToy field, out string text)
        {
            if (tb == null || tb.TextSource == null)
            {
                text = null;
                return false;
            }
            var rtdoc = RtfFormatter.Import(tb.TextSource);

            var doc = new RadDocumentEditor(rtdoc);
            var fields = doc.Document.EnumerateChildrenOfType<FieldRangeStart>();
            bool foundField = false;
            foreach (var fieldsView in fields)
            {
                if (fieldsView.Field is RtbCustomUserField custField &&
                    fieldsView.Field.FieldTypeName == field.FieldTypeName)
                {
                    foundField = true;
                    custField.Value = field.Value;
                    // The value is assigned on the field object first, then the editor updates
                    // that field so the document shows it.
                    doc.UpdateField(fieldsView);
                }
            }

            text = RtfFormatter.Export(rtdoc);
            return foundField;
        }

        /// <summary>
        /// Deletes each custom field whose type name matches the toy and returns the new RTF
        /// through text. The result is true if at least one field was found, and null text gives
        /// false with text null.
        /// </summary>
        public bool RemoveField(ITextBoxAnnotationVm tb, DataFieldToy field, out string text)
        {
            if (tb == null || tb.TextSource == null)
            {
                text = null;
                return false;
            }
            var rtdoc = RtfFormatter.Import(tb.TextSource);

            var doc = new RadDocumentEditor(rtdoc);
            // The field starts are copied into a list before the loop, so the deletions inside it
            // do not change the sequence being walked.
            var fields = doc.Document.EnumerateChildrenOfType<FieldRangeStart>().ToList();
            bool foundField = false;
            foreach (var fieldsView in fields)
            {
                if (fieldsView.Field is RtbCustomUserField &&
                    fieldsView.Field.FieldTypeName == field.FieldTypeName)
                {
                    foundField = true;
                    // The caret is placed at the field start because the editor's Delete acts at
                    // the caret position.
                    doc.Document.CaretPosition.MoveToStartOfDocumentElement(fieldsView);
                    doc.Delete(false);
                    doc.Delete(false);
                }
            }

            text = RtfFormatter.Export(rtdoc);
            return foundField;
        }

        /// <summary>
        /// A null key gives null. Otherwise a factory for the key is registered, producing fields
        /// with the given description and value, and the matching DataFieldToy is returned.
        /// </summary>
        public DataFieldToy WrapAndRegisterCustomField(string key, string description, string value)
        {
            if (key == null) return null;
            var tbField = new RtbCustomUserField();
            tbField.FieldKey = key;
            tbField.FieldDescription = description;
            tbField.Value = value;
            CodeBasedFieldFactory.RegisterFieldType(key, () => new RtbCustomUserField() { FieldDescription = description, FieldKey = key, Value = value });
            return tbField.GetDataFieldToy;
        }
        /// <summary>
        /// Builds serializable records for the custom fields found in RTF text, and returns an
        /// empty list for null text.
        /// </summary>
        public List<ISerializableRtbCustomField> GetDistinctFieldsAsSerializable(string textSource)
        {
            var ret = new List<ISerializableRtbCustomField>();
            if (textSource == null) return ret;
            var doc = new RadDocumentEditor(RtfFormatter.Import(textSource)).Document;
            var customFields = doc.EnumerateChildrenOfType<FieldRangeStart>();

            foreach (var fieldsView in customFields)
            {
                var field = fieldsView.Field;
                if (field is RtbCustomUserField custField)
                {
                    if (!ret.Select(r => r.Key).Contains(custField.FieldValue))
                    {
                        ret.Add(new SerializableRtbCustomField(custField.Description, custField.FieldKey, custField.Value));
                    }
                }

            }

            return ret;
        }
    }
}
