/*
 * Presents the sections of a report as a selectable list and exposes buttons to add, remove and
 * reorder them, all disabled while the report is locked. It passes false to the base class, so
 * changes to SelectedItems do not reload the sub panel. Instead, setting SelectedReportSectionToy
 * loads that section's view model into the sub panel and refreshes the list. Inputs, inherited
 * from the base class, hold the children of the view model for the cubby that holds the report,
 * and their count gates the list and the reorder button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class ReportSectionsBindable : ReportInputsBindableBase
    {
        private readonly ReportToy _reportToy;
        private ButtonValue _addSection;
        private ButtonValue _reomveSection;
        private ButtonValue _reorderSections;
        private ReportSectionToy _selectedReportSectionToy;
        public ReportSectionsBindable([NotNull] ReportToy reportToy, IFacade facade, Func<bool> enabledCheck)
            : base(facade, reportToy, enabledCheck, false)
        {
            _reportToy = reportToy;

            // The list shows the report's section toys and marks SelectedReportSectionToy, and a
            // user pick goes through that setter, so the sub panel reloads. It is built before the
            // first section is selected below, so that the setter can refresh it.
            ReportSectionsValue = new SelectableValue<ReportSectionToy>(true,
                () => ReportSectionToys,
                () => SelectedReportSectionToy,
                () => Strings.Report_Sections)
            {
                OnUserChanged = () =>
                {
                    SelectedReportSectionToy = ReportSectionsValue.CurrentSelection;
                    return null;
                },
                NamerFunc = (sectionToy) => sectionToy.GetViewModel(Facade)?.Name.BindableText,
                EnabledCheck = () => Inputs.Count > 0 && !reportToy.Locked,
            };

            // Starts on the first section, or null when the report has none.
            SelectedReportSectionToy = ReportSectionToys.FirstOrDefault();
        }

        /// <summary>
        /// Only children whose toy is a ReportSectionToy count as sections; other children are
        /// skipped.
        /// </summary>
        private IEnumerable<ReportSectionToy> ReportSectionToys => _reportToy.Children.Select(c => c.GetToy()).OfType<ReportSectionToy>();
        /// <summary>
        /// True when either the report or the selected section is locked; with no section selected,
        /// only the report decides.
        /// </summary>
        public bool Locked => _reportToy.Locked || SelectedReportSectionToy?.Locked == true;
        [Refreshable]
        public ButtonValue AddSection => _addSection ?? (_addSection = new ButtonValue(() => null, () => null)
        {
            EnabledCheck = () => !_reportToy.Locked,
            OnUserClicked = () =>
            {
                // The command is run here and the button returns null, so no command is handed
                // back to the caller.
                new AddReportSectionCommand(Facade, _reportToy).Run();
                return null;
            }
        });

        /// <summary>
        /// RemoveSection
        /// </summary>
        [Refreshable]
        public ButtonValue RemoveSection
        {
            get
            {
                // Deletes the cubby holding the selected section rather than the section toy
                // itself. The null check repeats the enabled check in case the selection has
                // changed since.
                return _reomveSection ?? (_reomveSection = new ButtonValue(() => null, () => null)
                {
                    EnabledCheck = () => SelectedReportSectionToy != null && !this._reportToy.Locked,
                    OnUserClicked = () =>
                    {
                        if (SelectedReportSectionToy != null)
                        {
                            GetRemoveCubbiesCommand(SelectedReportSectionToy.GetFirstHolderOfMe().Yield()).Run();
                        }

                        return null;
                    }
                });
            }
        }

        [Refreshable]
        public ButtonValue ReorderSections => _reorderSections ?? (_reorderSections = new ButtonValue(() => null, () => null)
        {
            EnabledCheck = () => Inputs.Count > 1 && !_reportToy.Locked,
            OnUserClicked = () =>
            {
                new ReorderReportSectionsViewModel(_reportToy).ShowAndForget();
                return null;
            }
        });

        [Refreshable]
        public SelectableValue<ReportSectionToy> ReportSectionsValue { get; }

        public ReportSectionToy SelectedReportSectionToy
        {
            get { return _selectedReportSectionToy; }
            set
            {
                // Setting the same section again does nothing, so the sub panel is not reloaded
                // and no change events are raised.
                if (value == _selectedReportSectionToy)
                    return;

                _selectedReportSectionToy = value;
                UpdateReportItemOptionsVm();
                ReportSectionsValue?.ProcessorRefresh();
                RaisePropertyChanged("SelectedReportSectionToy");
            }
        }

        protected override List<IToyViewModel> GetItemsToLoad()
        {
            // Always returns a single-item list; with no section selected, ViewModelForToy
            // receives null.
            return new List<IToyViewModel> { Facade.ViewModelManager.ViewModelForToy(SelectedReportSectionToy?.GetToy()) };
        }

        public override CommandBase GetRemoveCubbiesCommand(IEnumerable<Cubby> cubbiesToRemove)
        {
            return new DeleteCommand(Facade, cubbiesToRemove, DeletionMode.Default);
        }

        public override void ProcessorRefresh()
        {
            // The base refresh runs first so that Inputs is current before the dependent
            // properties are raised and their enabled checks re-read.
            base.ProcessorRefresh();
            RaisePropertyChanged("Locked");
            RaisePropertyChanged("AddSection");
            RaisePropertyChanged("RemoveSection");
            RaisePropertyChanged("ReorderSections");
        }
    }
}
