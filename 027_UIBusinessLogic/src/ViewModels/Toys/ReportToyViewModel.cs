/*
 * Exposes a report toy's saved settings as editable display properties and adds report-related
 * menu actions and buttons. The report format, the single-worksheet flag and the
 * consolidate-tables flag live on this view model. Serialize writes them in that order, and the
 * protected constructor reads them back only when the saved schema version is high enough. Edits
 * made through the display values go through commands built from the Facade and the toy rather
 * than direct assignment. The Show and Save buttons and the section list act on the wrapped Toy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Reporting.Reports;
using UI.Settings;
using UI.Settings.Base;
using Templates = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// The deserializing constructor reads fields for versions up to 3, one version per persisted
    /// field, so this number and those version checks must move together.
    /// </summary>
    [Blur("ReportToyViewModel", 3)]
    public class ReportToyViewModel : ToyViewModel<ReportToy>, IReportToyViewModel
    {
        // ========== Public constructors ==========
        public ReportToyViewModel(ReportToy toy, IFacade facade) : base(toy, facade, VisibilityState.Private) { }
        /// <summary>
        /// The write order here must match the read order in the protected constructor, because the
        /// values are stored without names.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(ReportFormat);
            s.Write(ExcelSingleSheet);
            s.Write(ConsolidateTables);
        }
        protected ReportToyViewModel(BlurSerializer s) : base(s)
        {
            // Data saved under an older schema skips the later reads, so those properties keep
            // their initializer values. For example, version 1 data restores only ReportFormat,
            // and ExcelSingleSheet stays true.
            var version = s.GetSavedSchema<ReportToyViewModel>(this);
            if (version >= 1)
            {
                ReportFormat = s.Read<ReportFormats>();
            }
            if (version >= 2)
            {
                ExcelSingleSheet = s.ReadBool();
            }
            if (version >= 3)
            {
                ConsolidateTables = s.ReadBool();
            }
        }

        // ========== Public methods ==========
        public override HashSet<Type> GetMenuItems()
        {
            var ret = base.GetMenuItems();
            ret.Add(typeof(ShowReportUserAction));
            ret.Add(typeof(AddPlayReportUserAction));
            ret.Add(typeof(AddPlaySaveReportUserAction));
            return ret;
        }
        /// <summary>
        /// Renames every report item whose reported item is among the renamed toys, giving it a
        /// name built from that toy's new name. The running list is handed on so that further
        /// renames can be recorded in it.
        /// </summary>
        public void OnReportableItemsRenamed(List<Toy> runningListOfRenamedToys)
        {
            var reportItems = Toy.GetDescendentToysOfType<ReportItemToy>();
            // Both loops enumerate snapshots, so the list can grow during UpdateToyName without
            // breaking the enumeration.
            foreach (var renamedToy in runningListOfRenamedToys.ToList())
            {
                foreach (var itm in reportItems.Where(itm => itm.GetItemToReport() == renamedToy).ToList())
                {
                    UpdateToyName(itm, String.Format(CommandStrings.NameWithInstanceCount, renamedToy.Name), runningListOfRenamedToys);
                }
            }
        }

        // ========== Public Properties ==========
        public ReportFormats ReportFormat { get; set; } = OverwriteSettingsProfile<ApplicationSettings>.Instance.ReportFormat;
        /// <summary>
        /// Defaults to true, which is also the value used when older saved data has no entry for
        /// it.
        /// </summary>
        public bool ExcelSingleSheet { get; init; } = true;
        public override string IconResource => "ReportToyIcon";

        // ========== Private Properties ==========
        /// <summary>
        /// Only the formats a generator writes, which are those with a file extension.
        /// </summary>
        private static List<ReportFormats> ReportFormats { get; } = Enum.GetValues(typeof(ReportFormats)).Cast<ReportFormats>()
            .Where(f => EnumHelper.GetAttribute<FileExtensionAttribute, ReportFormats>(f) != null).ToList();

        // ========== Members ==========
        private SelectableValue<ReportFormats> _reportFormatValue;
        [Property(Group.None, true, 10, Templates.SelectableValueLabelLeft)]
        public SelectableValue<ReportFormats> ReportFormatValue
        {
            get
            {
                // Built once on first access. The option list is the static list of formats that
                // have a file extension, and the control is disabled while the toy is locked. In
                // expressions inside this class, the simple name ReportFormats binds to that
                // static list property, not to the enum.
                return _reportFormatValue ??= new SelectableValue<ReportFormats>(false, () => ReportFormats, () => ReportFormat, () => Strings.Report_Format,
                    DisplayPropertyTooltip.None)
                {
                    CommandWhenChanged = (ReportFormats newVal) =>
                    {
                        return new SetReportFormatCommand(Facade, Toy, newVal);
                    },
                    EnabledCheck = () => !Toy.Locked
                };
            }
        }

        private BoolValue _excelSingleSheetValue;
        [Property(Group.None, true, 10, Templates.BoolEntryLabelLeft)]
        public BoolValue ExcelSingleSheetValue
        {
            get
            {
                // Shown only for the Excel format. The enum value is fully qualified because the
                // simple name here would bind to the static ReportFormats list property.
                return _excelSingleSheetValue ??= new BoolValue(() => PropertyStrings.Single_Worksheet, DisplayPropertyTooltip.None)
                {
                    DataSource = () => ExcelSingleSheet,
                    CommandWhenChanged = (bool newValue) => new SetPropertyOrFieldCommand(Facade, this, nameof(ExcelSingleSheet), newValue, Toy),
                    VisibilityCheck = () => ReportFormat == UI.Interfaces.Settings.ReportFormats.Excel
                };
            }
        }

        /// <summary>
        /// Defaults to false. It is persisted third, after ExcelSingleSheet.
        /// </summary>
        public bool ConsolidateTables { get; init; }
        private BoolValue _consolidateTablesValue;
        [Property(Group.None, true, 15, Templates.BoolEntryLabelLeft)]
        public BoolValue ConsolidateTablesValue
        {
            get
            {
                // Its visibility is the opposite of the single-worksheet option's, so exactly one
                // of the two is shown for any format.
                return _consolidateTablesValue ??= new BoolValue(() => PropertyStrings.ConsolidateTables, DisplayPropertyTooltip.None)
                {
                    DataSource = () => ConsolidateTables,
                    CommandWhenChanged = (bool newValue) => new SetPropertyOrFieldCommand(Facade, this, nameof(ConsolidateTables), newValue, Toy),
                    VisibilityCheck = () => ReportFormat != UI.Interfaces.Settings.ReportFormats.Excel
                };
            }
        }

        private ButtonValue _showReport;
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = Templates.ButtonNoLabelIgnoreLock, Order = 20, Intersectable = true)]
        public ButtonValue ShowReport
        {
            get
            {
                return _showReport ??= new ButtonValue(null, () => Strings.Show_Report, DisplayPropertyTooltip.None)
                {
                    OnUserClicked = () =>
                    {
                        // Shows the report for just this toy. The handler returns null instead of
                        // a command.
                        ShowReportUserAction.ShowReportForToys(Facade, Toy.Yield());
                        return null;
                    }
                };
            }
        }

        private ButtonValue _saveReport;
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = Templates.ButtonNoLabelIgnoreLock, Order = 20, Intersectable = false)]
        public ButtonValue SaveReport
        {
            get
            {
                // Saves this toy's report with the Overwrite behaviour. Unlike Show Report, this
                // button is marked as not intersectable.
                return _saveReport ??= new ButtonValue(null, () => PropertyStrings.Save_Report, DisplayPropertyTooltip.None)
                {
                    OnUserClicked = () => ShowReportUserAction.SaveReportForToys(Facade, Toy, SaveBehaviorOption.Overwrite, "")
                };
            }
        }

        private ReportSectionsBindable _reportSections;
        /// <summary>
        /// Created once, and editable only while the toy is not locked.
        /// </summary>
        [Property(Group.None, false, 30, "ReportSectionsTemplate")]
        public ReportSectionsBindable ReportSectionsBindable => _reportSections ??= new ReportSectionsBindable(Toy, Facade, () => !Toy.Locked);
    }
}
