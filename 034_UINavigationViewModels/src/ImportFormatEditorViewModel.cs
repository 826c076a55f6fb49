/*
 * Editor dialog that builds an import format as an ordered list of fields. Commands move wrapped
 * fields between AvailableFields and UsedFields, with the Ignored placeholder copied rather than
 * moved, and each edit requests a refresh of the view. Save rejects an empty list or one matching
 * an existing format in ImportSettings. Otherwise it stores the list in NewFormat and closes. A
 * caller reads NewFormat after the dialog closes; it stays null when the dialog is cancelled.
 */
using Prism.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Composition;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Injection;
using UI.Settings.Base;
using UI.Settings;

namespace UI.Navigation.ViewModels
{
    [Export]
    public class ImportFormatEditorViewModel
        : ViewBoss
    {
        /// <summary>
        /// Every field starts out available, each in its own wrapper, and the used list starts
        /// empty.
        /// </summary>
        public ImportFormatEditorViewModel(List<ImportField> availableFields)
            : base(new WindowParameters(null, true, null, true, true))
        {
            this.AvailableFields = new ObservableCollection<ImportFieldValue>(
                availableFields.Select(i => new ImportFieldValue(i)).ToList());
            this.UsedFields = new ObservableCollection<ImportFieldValue>();
        }

        public ObservableCollection<ImportFieldValue> AvailableFields { get; set; }

        public ObservableCollection<ImportFieldValue> UsedFields { get; set; }

        /// <summary>
        /// Set only by a successful OnSave. Stays null after Cancel or a rejected save.
        /// </summary>
        public List<ImportField> NewFormat { get; private set; }

        /// <summary>
        /// Add selected fields to the used fields list.
        /// </summary>
        public ICommand OnAddToUsedFields
        {
            // Each read builds a new command instance.
            get
            {
                return new DelegateCommand<IList>(fields =>
                    {
                        // OfType skips items that are not wrappers, and ToList takes a copy, so
                        // removing items from AvailableFields cannot disturb this loop.
                        foreach (var fieldValue in fields.OfType<ImportFieldValue>().ToList())
                        {
                            // ImportField.Ignored acts as a placeholder column that can be used any
                            // number of times, so it gets a fresh wrapper and never leaves
                            // AvailableFields.
                            if (fieldValue.Value == ImportField.Ignored)
                            {
                                this.UsedFields.Add(new ImportFieldValue(ImportField.Ignored));
                            }
                            else
                            {
                                this.UsedFields.Add(fieldValue);
                                this.AvailableFields.Remove(fieldValue);
                            }
                        }

                        // A single refresh covers the whole batch.
                        this.Facade.RequestRefresh(this);
                    });
            }
        }

        /// <summary>
        /// Reverses OnAddToUsedFields for a selection. Ignored copies are simply dropped. Other
        /// fields are appended to the end of AvailableFields, so their original order is not
        /// restored.
        /// </summary>
        public ICommand OnRemoveFromUsedFields
        {
            get
            {
                return new DelegateCommand<IEnumerable>(fields =>
                    {
                        foreach (var fieldValue in fields.OfType<ImportFieldValue>().ToList())
                        {
                            this.UsedFields.Remove(fieldValue);
                            if (fieldValue.Value != ImportField.Ignored)
                            {
                                this.AvailableFields.Add(fieldValue);
                            }
                        }

                        this.Facade.RequestRefresh(this);
                    });
            }
        }

        /// <summary>
        /// Single-item form of the removal, used for one clicked entry. A null parameter does
        /// nothing and requests no refresh.
        /// </summary>
        public ICommand OnRemoveOneFromUsedFields
        {
            get
            {
                return new DelegateCommand<ImportFieldValue>(fieldVar =>
                {
                    if (fieldVar != null)
                    {
                        this.UsedFields.Remove(fieldVar);
                        if (fieldVar.Value != ImportField.Ignored)
                        {
                            this.AvailableFields.Add(fieldVar);
                        }

                        this.Facade.RequestRefresh(this);
                    }
                });
            }
        }

        public ICommand OnSave
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // With no used fields, Save does nothing and the dialog stays open.
                    if (this.UsedFields.Any())
                    {
                        // The order of UsedFields becomes the column order of the format.
                        List<ImportField> newFormat = this.UsedFields.Select(u => u.Value).ToList();

                        // Each stored format is compared through SameFormat. On a match the error
                        // is shown, the dialog stays open and NewFormat is left unchanged.
                        if (OverwriteSettingsProfile<ImportSettings>.Instance.ImportFormats
                            .Any(f => OverwriteSettingsProfile<ImportSettings>.Instance.SameFormat(f, newFormat)))
                        {
                            // If any duplicate configuration found, show error message.
                            UI.Injection.IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>()
                                .ShowError(PropertyStrings.Duplicate_Format,
                                PropertyStrings.Duplicate_Format,
                                PropertyStrings.This_import_format_already_exists_);
                            return;
                        }

                        // Save does not add the format to ImportFormats itself; the caller takes
                        // it from NewFormat.
                        NewFormat = newFormat;

                        this.ForceClose();
                    }
                });
            }
        }

        public ICommand OnCancel
        {
            get
            {
                // Closes without setting NewFormat.
                return new DelegateCommand(this.ForceClose);
            }
        }
    }

    /// <summary>
    /// Wraps an ImportField so the same field value can appear as separate list entries, as Ignored
    /// does, and supplies a translated display text.
    /// </summary>
    public class ImportFieldValue
    {
        public ImportFieldValue(ImportField value)
        {
            this.Value = value;
        }

        public ImportField Value { get; set; }

        public string Description
        {
            get
            {
                // Translated on every read, so the text follows the current language.
                return EnumHelper.GetLocalizationKey(this.Value).Translate();
            }
        }
    }
}
