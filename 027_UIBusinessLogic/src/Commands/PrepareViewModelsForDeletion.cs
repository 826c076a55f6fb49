/*
 * Runs the clean-up that has to happen before cubbies and toys are deleted, as a chain of nested
 * commands. Do starts with a projection-plane check that throws when a locked construction uses a
 * deleted plane. It then clears measurement targets, projection settings, working frames, CAD
 * markers, datum references, instrument connections, data-field drawings, measurement cycles,
 * report sections, callouts, drawing references and dynamic fields. Each nested command that may
 * need undoing is kept in a field, and Undo reverses the ones that ran.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.DeletionImpacts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class PrepareViewModelsForDeletion : CommandBase
{
    public HashSet<Cubby> CubbiesToDelete { get; set; }
    public HashSet<Toy> ToysToDelete { get; set; }

    /// <summary>
    /// Each field stays null when its step is skipped, and the null-conditional calls in Undo then
    /// pass over it.
    /// </summary>
    private DeletingMeasurementTargetVm _deletingFromMeasurementList;
    private DeletingPlaneFromProjectionSettings _deletingPlaneFromProjectionSettings;
    private WorkingFrameWasDeletedCommand _workingFrameWasDeletedCommand;
    private DeletingItemWithCadMarkerCommand _deletingItemWithCADMarker;
    private DeletingConnectedInstrumentsCommand _deletingConnectedInstrumentsCommand;
    private PreparingToDeleteDataFieldToyUpdateDrawings _preparingToDeleteDataFieldToyUpdateDrawings;
    private DeletingSelectedMeasurementCycle _deletingMeasurementCycles;
    private DeletingSelectedReportSection _deletingSelectedReportSection;
    private DeletingCalloutsCommand _deletingCalloutsCommand;
    private RemovingDatumsReferencedGeoms _removingDatumsReferenced;
    private DeletingToysReferencedByDrawingVisCommand _deletingToysInDrawingVisCmd;
    private DeletingDynamicField _deletingDynamicField;

    public override Exception CanExecuteException => null;
    public override string Description { get; set; } = CommandStrings.Prepare_for_Deletion;

    public PrepareViewModelsForDeletion(IFacade facade, HashSet<Cubby> cubbiesToDelete, HashSet<Toy> toysToDelete
                                        ) :
        base(facade)
    {
        CubbiesToDelete = cubbiesToDelete;
        ToysToDelete = toysToDelete;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // Only the cubby set decides whether anything runs; with none, no step is done and Undo
        // finds every field null.
        if (CubbiesToDelete == null || !CubbiesToDelete.Any())
        {
            return;
        }

        // This command is not stored, because its Undo does nothing. It runs first, so a delete it
        // blocks leaves no step done.
        DoNestedCommand(new DeletingReferencedProjectionPlane(Facade, ToysToDelete.ToList()), cancelToken);

        // Toys without a view model are dropped. This list feeds the CAD-marker and instrument
        // steps, which work on view models rather than toys.
        var toyViewmodels = ToysToDelete.Select(t => t.GetViewModel(Facade)).Where(t => t != null).ToList();
        _deletingFromMeasurementList = DoNestedCommand(new DeletingMeasurementTargetVm(Facade, ToysToDelete), cancelToken);
        _deletingPlaneFromProjectionSettings = DoNestedCommand(new DeletingPlaneFromProjectionSettings(Facade, CubbiesToDelete.ToList()), cancelToken);
        _workingFrameWasDeletedCommand = DoNestedCommand(new WorkingFrameWasDeletedCommand(Facade, ToysToDelete), cancelToken);

        // CAD markers are removed only while prompting is active; otherwise this field stays null.
        if (Facade.PromptingManager.PromptingActive)
        {
            //remove cad markers
            _deletingItemWithCADMarker = DoNestedCommand(new DeletingItemWithCadMarkerCommand(Facade, toyViewmodels),
                                                         cancelToken);
        }

        _removingDatumsReferenced = DoNestedCommand(new RemovingDatumsReferencedGeoms(Facade, CubbiesToDelete.ToList(),ToysToDelete.ToList() ), cancelToken);

        _deletingConnectedInstrumentsCommand = DoNestedCommand(new DeletingConnectedInstrumentsCommand(Facade, toyViewmodels), cancelToken);
        _preparingToDeleteDataFieldToyUpdateDrawings = DoNestedCommand(new PreparingToDeleteDataFieldToyUpdateDrawings(Facade, ToysToDelete), cancelToken);

        // The cycle, report-section and callout commands are created only when the deleted toys
        // include that type.
        var measurementCycles = ToysToDelete.OfType<PointGroupMeasurementCycle>().ToList();
        if (measurementCycles.Any())
        {
            _deletingMeasurementCycles = DoNestedCommand(new DeletingSelectedMeasurementCycle(Facade, ToysToDelete, measurementCycles), cancelToken);
        }

        var reportSections = ToysToDelete.OfType<ReportSectionToy>().ToList();
        if (reportSections.Any())
        {
            _deletingSelectedReportSection = DoNestedCommand(new DeletingSelectedReportSection(Facade, ToysToDelete, reportSections), cancelToken);
        }

        var callouts = ToysToDelete.OfType<CalloutToy>().ToList();
        if (callouts.Any())
        {
            _deletingCalloutsCommand = DoNestedCommand(new DeletingCalloutsCommand(Facade, callouts), cancelToken);
        }

        _deletingToysInDrawingVisCmd = DoNestedCommand(new DeletingToysReferencedByDrawingVisCommand(Facade, ToysToDelete), cancelToken);

        // The helper assigns the command through its out parameter, and Do runs it only when the
        // helper returns true.
        if (DeletingDynamicField.AnyActiveDynamicFieldsToDelete(Facade, ToysToDelete, out _deletingDynamicField))
        {
            DoNestedCommand(_deletingDynamicField, cancelToken);
        }
    }

    public override void Undo()
    {
        _deletingToysInDrawingVisCmd?.Undo();
        _deletingCalloutsCommand?.Undo();
        _deletingSelectedReportSection?.Undo();
        _deletingMeasurementCycles?.Undo();
        _deletingConnectedInstrumentsCommand?.Undo();
        _removingDatumsReferenced?.Undo();
        _deletingItemWithCADMarker?.Undo();
        _workingFrameWasDeletedCommand?.Undo();
        _deletingPlaneFromProjectionSettings?.Undo();
        _deletingFromMeasurementList?.Undo();
        _preparingToDeleteDataFieldToyUpdateDrawings?.Undo();
        _deletingDynamicField?.Undo();
    }
}
