/*
 * Pastes copied drawing items into a drawing toy as one undoable command. It first gives each
 * copied view model a Z index above the highest one among the drawing's direct drawing items,
 * keeping the copies' relative order, and registers those view models in the manager's premade
 * lookup before any toy is added. Each toy is then added to the building and recorded for undo.
 * Items tied to a data toy get it attached, callouts get their anchor item and saved view state,
 * and every child of a pasted toy gets a toy update before a dirt sweep is requested.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Localization;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class PasteDrawingItemsCommand : CommandWithCubbyResultsBase
{
    public override string Description { get; set; } = CommandStrings.Paste_Drawing_Items;

    private readonly List<DrawingItemCopyContainer> _itemsToPaste;
    private readonly DrawingToy _drawingToy;

    /// <summary>
    /// A locked drawing blocks the paste, and Do throws this exception before changing anything.
    /// </summary>
    public override Exception CanExecuteException =>
        _drawingToy.Locked
            ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
            : null;

    public PasteDrawingItemsCommand(IFacade facade, DrawingToy drawingToy, List<DrawingItemCopyContainer> itemstoPaste) :
        base(facade)
    {
        _drawingToy = drawingToy;
        _itemsToPaste = itemstoPaste;
    }


    public override void Do(CancellationToken cancelToken = new ())
    {
        if (CanExecuteException != null) { throw CanExecuteException; }

        //	preemtively create vms to set proper		order
        var premadeVms = new Dictionary<Toy, IToyViewModel>();

        // find the highest index
        var maxIndex = _drawingToy.GetDirectChildToys().OfType<DrawingItemBase>()
           .Select(t => Facade.ViewModelManager.WaitForToyToBeWrapped(t) as DrawingItemBaseToyViewModel)
           .OrderByDescending(d => d.ZIndex).FirstOrDefault()?.ZIndex ?? -1;

        // Sorting by the copied Z index before renumbering keeps the stacking order. For example,
        // with an existing maximum of 4 and copies at Z 7 and 2, the Z 2 copy becomes 5 and the Z
        // 7 copy becomes 6. With no existing items, maxIndex starts at -1, so the first copy gets
        // 0.
        foreach (var item in _itemsToPaste.OrderBy(i => i.ViewModel.ZIndex))
        {
            item.ViewModel.ZIndex = ++maxIndex;
            // Dictionary.Add throws if the same toy appears twice in the paste list.
            premadeVms.Add(item.Toy, item.ViewModel);
        }

        // This must run before the AddToy loop below, because that loop is where the view models
        // get created.
        Facade.ViewModelManager.AddNewViewModelsToPreMadeLookup(premadeVms);

        foreach (var item in _itemsToPaste)
        {
            var cubby = Facade.Building.AddToy(_drawingToy, item.Toy.Name, item.Toy); // creates viewModel
            // Each added cubby is recorded on its own, so undoing the command removes every pasted
            // toy.
            AddToUndo(cubby, cancelToken, DeletionMode.Default);

            if (item is DrawingItemWithToyCopyContainer) // toys that utilize another toy (SpcChart) to display its contents
            {
                switch (item.Toy)
                {
                    // A table is bound to the report item toy that the factory derives from the
                    // data toy, whereas other toy-backed items are bound to the data toy itself.
                    case DrawingTable table:
                        var target = DrawingItemFactory.GetReportItemToyForTarget(((DrawingItemWithToyCopyContainer)item)
                        .DataToy);
                        table.SetItemsToy(target);
                        break;

                    default:
                        (item.Toy as DrawingItemWithToy)?
                        .SetItemsToy(((DrawingItemWithToyCopyContainer)item)
                        .DataToy);
                        break;
                }
            }

            //callout needs drawing item to anchor too, needed for initial calculations on graphic object
            if (item is DrawingCalloutCopyContainer container)
            {
                ((DrawingCallout)item.Toy).SetDrawingItemForAnchor(container.DrawingItemForAnchor);

                // Once the callout is wrapped, its saved expansion state, Z index and graphics
                // anchor are copied from the container onto its view model.
                var itemVm = Facade.ViewModelManager.WaitForToyToBeWrapped(item.Toy) as DrawingCalloutToyViewModel;
                itemVm.ExpansionState = container.ExpansionState;
                itemVm.ZIndex = container.ZIndex;
                itemVm.GraphicsAnchor = container.GraphicsAnchor;
            }

            // The children are updated after the data toy or anchor has been set, so they see the
            // completed item.
            foreach (var child in item.Toy.Children)
            {
                Building.OnToyUpdate(child.GetToy());
            }
        }

        RequestDirtSweep();
    }
}
