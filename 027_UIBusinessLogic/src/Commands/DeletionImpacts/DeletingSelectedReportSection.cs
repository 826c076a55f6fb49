using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands.DeletionImpacts
{
    /// <summary>
    /// Before report sections are deleted, moves each surviving report's selected section onto a
    /// section that is not being deleted.
    /// </summary>
    public class DeletingSelectedReportSection : CommandBase
    {
        #region Overrides of CommandBase
        private List<SetSelectedReportSection> _setSelected;
        private readonly IEnumerable<Toy> _toysToDelete;
        private readonly IEnumerable<ReportSectionToy> _sections;

        /// <inheritdoc />
        public override Exception CanExecuteException { get { return null; } }

        /// <summary>
        /// Initialize a deleting selected report section command
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="toysToDelete"></param>
        /// <param name="sections"></param>
        public DeletingSelectedReportSection(IFacade facade, IEnumerable<Toy> toysToDelete, IEnumerable<ReportSectionToy> sections) : base(facade)
        {
            _toysToDelete = toysToDelete;
            _sections = sections;
        }

        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            // Rebuilt on every Do so nested commands from an earlier run are not undone twice.
            _setSelected = new List<SetSelectedReportSection>();

            //Get the reports whose children sections we are going to delete.
            var reports = _sections.Select(sectionToy => (ReportToy)sectionToy.GetParent()).Distinct().ToList();

            //We only need to change the selected report section if there 
            //are siblings of its sectionsToys that are not going to be deleted and can be selected instead.
            foreach (var affectedParent in reports)
            {
                //Never change a selected report toy if the report toy is being deleted
                if (_toysToDelete.Contains(affectedParent))
                {
                    // The report itself is being deleted, so its selection does not need to move.
                    continue;
                }

                //For this report toy, get the list of sections the user is trying to delete
                var shouldDelete = _sections.Where(sectionToy => affectedParent.GetDescendentToysOfType<ReportSectionToy>().Contains(sectionToy)).ToList();

                // The list is copied again so the nested command owns its own list.
                var setSelected = new SetSelectedReportSection(Facade, affectedParent, shouldDelete.ToList());
                DoNestedCommand(setSelected, cancelToken);
                // Only nested commands that changed the selection are kept for Undo.
                if (setSelected.LastResult)
                {
                    _setSelected.Add(setSelected);
                }
            }
        }
        

        /// <inheritdoc />
        public override void Undo()
        {
            foreach (var setSelected in _setSelected)
            {
                setSelected.Undo();
            }
        }
        #endregion

        #region Public Propertoes

        /// <inheritdoc />
        public sealed override string Description { get; set;}

        #endregion
    }

    /// <summary>
    /// Describes the command that sets the selected report section in the report toy based upon toys being deleted
    /// Used for retaining the state of the drop down boxes in the toy that represent report sections
    /// </summary>
    internal class SetSelectedReportSection : CommandBase
    {
        #region Properties
        /// <inheritdoc />
        public override Exception CanExecuteException { get { return null; } }
        /// <summary>
        /// The affected parent for undo/redo
        /// </summary>
        public ReportToy AffectedParent { get; }
        #endregion

        #region Fields
        /// <summary>
        /// Sections of AffectedParent that are being removed; the new selection must not be one of
        /// them.
        /// </summary>
        private readonly List<ReportSectionToy> _sectionsBeingDeleted; 
        private ReportSectionToy _previouslySelected;
        #endregion

        #region Constructors
        public SetSelectedReportSection(IFacade facade, ReportToy affectedParent, List<ReportSectionToy> sectionsBeingDeleted) : base(facade)
        {
            AffectedParent = affectedParent;
            _sectionsBeingDeleted = sectionsBeingDeleted;
        }
        #endregion

        #region CommandBase Implementations
        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            // Example: with sections [A,B,C], B selected and A,B deleted, the backward walk starts
            // at 0 (A), reaches -1 which gives null, so the fallback picks the first surviving
            // section, C. If all are deleted the selection becomes null.
            var effectedReportVm = (ReportToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(AffectedParent);

            //Set _previouslySelected so we can undo it
            _previouslySelected = (ReportSectionToy)effectedReportVm.ReportSectionsBindable.SelectedReportSectionToy.GetToy();

            //Do nothing if the selected report section toy is not being deleted
            if (_sectionsBeingDeleted.All(c => c != _previouslySelected))
            {
                LastResult = false;
                return;
            }

            //We want to select the report section immediately ahead of this toy. 
            //Start by finding toy and where it is in its bucket
            int indexOfNewToy = _previouslySelected.GetFirstHolderOfMe().IndexInParent() - 1;
            
            //Move back until we find a report section that is not being deleted
            for (; _sectionsBeingDeleted.Contains(GetSectionToyAtIndex(indexOfNewToy)); indexOfNewToy -= 1)
            {
            }

            //If we hit the root toy, it is better to select a report section that isn't being deleted. 
            //First try the assets before it, then the ones after it
            var newItem = GetSectionToyAtIndex(indexOfNewToy) ??
                          GetReportSectionsFromReportToy.FirstOrDefault(sectionToy =>
                              !_sectionsBeingDeleted.Contains(sectionToy));

            //Set the selected toy to new index
            effectedReportVm.ReportSectionsBindable.SelectedReportSectionToy = newItem;
        }

        /// <summary>
        /// Out-of-range indexes, including -1, return null, which ends the backward walk and
        /// triggers the fallback.
        /// </summary>
        private ReportSectionToy GetSectionToyAtIndex(int index)
        {
            return GetReportSectionsFromReportToy.ElementAtOrDefault(index);
        }
        
        /// <summary>
        /// Only direct children of the report are counted here, while the outer command matches
        /// sections to a report through all descendants.
        /// </summary>
        private IEnumerable<ReportSectionToy> GetReportSectionsFromReportToy => AffectedParent.Children.Select(c => c.GetToy()).OfType<ReportSectionToy>();

        /// <inheritdoc />
        public override void Undo()
        {
            var effectedReportVm = (ReportToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(AffectedParent);
            effectedReportVm.ReportSectionsBindable.SelectedReportSectionToy = _previouslySelected;
        }

        /// <inheritdoc />
        public sealed override string Description { get; set; }
        #endregion
    }
}
