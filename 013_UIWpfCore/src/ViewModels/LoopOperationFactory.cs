/*
 * Builds named loop operations whose delegate, given a facade and a millisecond delay, runs one UI
 * exercise routine and returns an empty string on success or a text report of what went wrong.
 * GetOperation wraps an enum value, and GetTask picks the routine when the loop operation finally
 * invokes the delegate. The routines block on the facade's graphics, building-change and command
 * queues and poll every 10 ms until a panel or tree view model exists before acting. Most of them
 * then pause for msDelay so each step settles before the next operation runs.
 */
using System.Windows;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using CommonServiceLocator;
using Prism.Events;
using UI.Interfaces.UI;
using System;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic;
using GARSALIA.Core;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands;


namespace UI.WpfCore.ViewModels;

public static class LoopOperationFactory
{
    /// <summary>
    /// Resolved again on every access, so it always returns the container that is current at call
    /// time; NewFile reads it twice to see whether the facade instance changed.
    /// </summary>
    static IServiceLocator Injector => IoC.Current.Container;

   


    /// <summary>
    /// The operation's name is the enum member's text; no routine runs here, only when the returned
    /// operation calls the delegate with a facade and delay.
    /// </summary>
    public static ILoopOperation GetOperation(LoopOperations loopOperationType)
    {
        return new LoopOperation(loopOperationType.ToString(), (facade, msDelay) => GetTask(facade, msDelay, loopOperationType));
    }

    /// <summary>
    /// NewFile, ScrollThroughTree and RunThroughPlayActions ignore msDelay; any enum value without
    /// a case throws ArgumentOutOfRangeException.
    /// </summary>
    private static async Task<string> GetTask(IFacade facade, int msDelay, LoopOperations loopOperation)
    {
        switch (loopOperation)
        {
            case LoopOperations.DeleteAllAndUndo:
                return await DeleteAllAndUndo(facade, msDelay);
           
            case LoopOperations.DeleteAll:
                return await DeleteAll(facade, msDelay);

            case LoopOperations.FitGraphics:
                return await FitInGraphics(facade, msDelay);
           
            case LoopOperations.LoadAllInPropPanel:
                return await LoadEachToyVmInPanel(facade, PaneType.Properties, msDelay);

            case LoopOperations.LoadAllInCriteriaPanel:
                return await LoadEachToyVmInPanel(facade, PaneType.Criteria, msDelay);

            case LoopOperations.NewFile:
                return await NewFile();

            case LoopOperations.ScrollThroughTree:
                return await ExpandTreeNodes(facade);

            case LoopOperations.RunThroughPlayActions:
                return await RunThroughPlayActions(facade);



            default:
                throw new ArgumentOutOfRangeException(nameof(loopOperation), loopOperation, null);
        }
    }

    private static async Task<string> DeleteAll(IFacade facade, int msDelay = 500)
    {
        var result = "";
        // ToList snapshots the cubby view models so the delete command gets a fixed set rather
        // than a live query.
        var cubbyVmsBefore = facade.ViewModelManager.AllCubbyViewModels().ToList();

        var deleteCommand = new DeleteCommand(facade, cubbyVmsBefore.Select(c => c.Cubby));
        await deleteCommand.Run();

        // Blocks until the graphics pane queue has caught up with the deletion, and only then
        // starts the msDelay pause.
        facade.GraphicsPaneMgr.WaitForQueueToCatchUp();

        await Task.Delay(msDelay);

        // An empty result means success; a failed command adds its last exception to the report.
        if (!deleteCommand.LastResult)
        {
            result = $"Failed to delete items.. \n" +
                     $"CommandException: \"{deleteCommand.LastException}\"";
        }

        return result;
    }

    private static async Task<string> DeleteAllAndUndo(IFacade facade, int msDelay = 500)
    {

        // The toy view model list and its count are captured before deletion so they can be
        // compared once the undo has been processed.
        var cubbyVmsBefore = facade.ViewModelManager.AllCubbyViewModels().ToList();
        var toyVms = facade.ViewModelManager.AllToyViewModels.ToList();
        var cubbyVmsBeforeCount = cubbyVmsBefore.Count();
        var toyVmsCount = toyVms.Count();

        var result = await DeleteAll(facade, msDelay);

        // Undo runs only when the undo stack allows it; both queues are then drained so the
        // after-count reflects the undo. For example, 12 toys before and 13 after appends a
        // difference report.
        if (facade.CommandRunner.Undoer.CanUndo)
        {
            await facade.CommandRunner.Undoer.UndoLast.ExecuteAsync();
        }

        facade.CommandRunner.WaitForQueueToEmpty();
        facade.WaitForBuildingChangeQueueToCatchUp();

        var toyVmsAfterCount = facade.ViewModelManager.AllToyViewModels.Count();

        if (toyVmsAfterCount != toyVmsCount)
        {
            result += "\n" + ExtraToyCubbyResult(facade, new List<IExposeToy>(toyVms), new List<IExposeToy>(facade.ViewModelManager.AllToyViewModels));

        }

        return result;
    }

    /// <summary>
    /// Reports the difference between two toy view model lists, first as view models via
    /// FindMissingElements, then as the underlying Toy objects via FindMismatchedElements; the cast
    /// throws InvalidCastException for any view model not implementing IExposeToy&lt;Toy&gt;.
    /// </summary>
    private static string ExtraToyCubbyResult(IFacade facade, List<IExposeToy> wrappedVmsBefore, List<IExposeToy> wrappedVmsAfter)
    {
        var result = "";

        // difference in toy vms
        var extraToys = wrappedVmsBefore.FindMissingElements(wrappedVmsAfter);
        result += $"New toyViewModels after deletion:\n{string.Join("\n", extraToys)}";


        // toys created in building during deletion 
        var vmToys = wrappedVmsBefore.Select(t => ((IExposeToy<Toy>)t).GetToy()).ToList();
        var newToys = wrappedVmsAfter.Select(t => ((IExposeToy<Toy>)t).GetToy()).ToList();
        var newCreatedToys = vmToys.FindMismatchedElements(newToys);

        // The view model section is always written, but the Toy section only when the Toy
        // comparison returns something.
        if (newCreatedToys.Any())
        {
            result += $"\n\nNew Toys Created in Building:\n{string.Join("\n", newCreatedToys)}";
        }

        return result;
    }

    private static async Task<string> FitInGraphics(IFacade facade, int msDelay = 500)
    {
        facade.WaitForBuildingChangeQueueToCatchUp();
        facade.WaitForRefreshesToComplete();
        // The do-while always waits at least 10 ms and keeps polling, with no upper bound, until
        // the graphics pane exists.
        do
        {
            await Task.Delay(10);
        }
        while (facade.MainGraphicsViewModel?.GraphicsPaneViewModel?.GraphicsPane == null);

        var fitCommand = new GraphicsFitCommand(facade);
        fitCommand.Do(default);

        facade.GraphicsPaneMgr.WaitForQueueToCatchUp();

        await Task.Delay(msDelay);

        return "";
    }

    /// <summary>
    /// Opens the requested panel through the workspace manager from the container, waits for its
    /// view model, then loads toys one at a time with msDelay between them. The criteria panel only
    /// receives toys that implement ICriteria; any other PaneType opens the panel and returns an
    /// empty result.
    /// </summary>
    private static async Task<string> LoadEachToyVmInPanel(IFacade facade, PaneType paneType, int msDelay = 500)
    {
        var result = "";
        var toyVms = facade.ViewModelManager.AllToyViewModels;

        var workspaceManager = Injector.GetInstance<IWorkspaceManager>();

        workspaceManager.OpenPanel(paneType);

        if (paneType == PaneType.Properties)
        {

            while (facade.PropertyPanelViewModel == null)
            {
                await Task.Delay(10);
            }

            var propPanel = facade.PropertyPanelViewModel;

            foreach (var toyVm in toyVms)
            {
                propPanel.LoadItems(toyVm.YieldList());
                await Task.Delay(msDelay);
            }

        }

        if(paneType == PaneType.Criteria)
        {
            while (facade.CriteriaPanelViewModel == null)
            {
                await Task.Delay(10);
            }

            var criteriaPanel = facade.CriteriaPanelViewModel;

            foreach (var toyVm in toyVms)
            {
                if (toyVm is ICriteria criteria)
                {
                    criteriaPanel.LoadCriteriaItems(criteria.Yield());
                    await Task.Delay(msDelay);
                }
            }
        }

        return result;
    }




   
    /// <summary>
    /// Compares the facade resolved before and after NewFileCommand by reference; getting the same
    /// instance back is reported as a failure. There is no await, so it completes synchronously.
    /// </summary>
    public static async Task<string> NewFile()
    {
        var result = "";

        var newFacade0 = Injector.GetInstance<IFacade>();

        new NewFileCommand().Do(default);

        var newFacade1 = Injector.GetInstance<IFacade>();

        if (newFacade0 == newFacade1)
        {
            result = "Failed to create new Facade..";
        }

        return result;
    }

    static async Task<string> ExpandTreeNodes(IFacade facade)
    {
        var treeViewModel = facade.TreeViewModel;
        // Rereads facade.TreeViewModel every 10 ms until it is non-null.
        do
        {
            await Task.Delay(10);
            treeViewModel = facade.TreeViewModel;
        }
        while (treeViewModel == null);
        var dataNode = facade.DataNode;
       
        await ExpandChildrenNodes(facade, treeViewModel, dataNode);

        return "";
    }

    /// <summary>
    /// Depth-first walk from the data node: each node triggers a sweep, waits for the
    /// building-change queue, and is expanded into view before its children, so recursion depth
    /// equals tree depth.
    /// </summary>
    static async Task ExpandChildrenNodes(IFacade facade, ITreeViewModel treeViewModel, ICubbyViewModel cubbyVm)
    {
        facade.DemandSweep();
        facade.WaitForBuildingChangeQueueToCatchUp();
        await treeViewModel.ExpandItemIntoView(cubbyVm, true);

        foreach (var child in cubbyVm.Children)
        {
            await ExpandChildrenNodes(facade, treeViewModel, child);
        }
    }

    private static async Task<string> RunThroughPlayActions(IFacade facade)
    {
        string result = "";

        var playManager = facade.PlayToysManager;

        // Plays until GetNextUnskippedPlayToy returns null, draining the command queue after each
        // step so one action's commands finish before the next check.
        while(playManager.GetNextUnskippedPlayToy() != null)
        {    
            playManager.PlayNext();
            facade.CommandRunner.WaitForQueueToEmpty();
        }

        return result;
    }

}
