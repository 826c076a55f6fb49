/*
 * Copies a set of callout toys onto a drawing, each as a new DrawingCallout anchored to one
 * drawing graphic. For every source callout, Do inserts the new item, records it for undo and
 * waits for its view model. It then copies the source view model's expansion state and, for
 * point-reducible callouts, its custom anchor position and visual values. Position and size are
 * set in a callback registered for when the anchor graphic is wrapped.
 * AddDrawingCrossSectionCommand runs this as a nested command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddDrawingCalloutsCommand : CommandWithCubbyResultsBase
    {
        /// <inheritdoc />
        public override Exception CanExecuteException =>
            (!DrawingToy.Locked && !GraphicAnchor.Locked) || !(DrawingToy.GetFirstInstanceOfTypeInPathsToRoot<ContextNode>() is SPCControlNode)
                ? null
                : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

        // dependents

        public List<CalloutToy> ToCopy { get; }
        public DrawingToy DrawingToy { get; }
        public DrawingGraphicalBase GraphicAnchor { get; }

        public override string Description { get => string.Empty; set { } }

        public AddDrawingCalloutsCommand(IFacade facade, IEnumerable<CalloutToy> toCopy, DrawingToy drawingToy, DrawingGraphicalBase graphicAnchor) : base(facade)
        {
            // ToList takes a snapshot, so later changes to the source sequence do not change which
            // callouts are added. An empty sequence adds nothing but still requests a sweep.
            ToCopy = toCopy.ToList();
            DrawingToy = drawingToy;
            GraphicAnchor = graphicAnchor;
        }

        /// <inheritdoc />
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            foreach (var calloutToy in ToCopy)
            {
                var newCallout = new DrawingCallout();
                newCallout.SetCalloutToy(calloutToy);
                newCallout.SetDrawingItemForAnchor(GraphicAnchor);

                var cubby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, calloutToy.Name, newCallout);
                AddToUndo(cubby, cancelToken, DeletionMode.Default);
                // The cast expects the wrapped view model to be a DrawingCalloutToyViewModel. Any
                // other type throws InvalidCastException after the item was already added and
                // recorded for undo.
                var newDrawingCalloutVm = (DrawingCalloutToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(newCallout);
                var calloutCopy = (CalloutToyViewModelBase)Facade.ViewModelManager.ViewModelForToy(calloutToy);
                // Only point-reducible callouts carry a custom anchor position and visual values
                // to copy. Others get just the expansion state.
                if (calloutCopy is PointReducibleCalloutViewModel pointReduciblePreview)
                {
                    newDrawingCalloutVm.CustomAnchorPosition = pointReduciblePreview.CustomAnchorPosition;
                    newDrawingCalloutVm.CopyVisValuesFromSourceCallout(pointReduciblePreview);
                }
                newDrawingCalloutVm.ExpansionState = calloutCopy.ExpansionState;

                // After size is initialized, set position for callout to make sure it is within graphic boundaries
                Facade.ViewModelManager.OnToyWrapped(GraphicAnchor,
                    vm =>
                    {
                        newDrawingCalloutVm.InitializePositionAndSize();
                    }
                    );
            }

            RequestDirtSweep();
        }
    }
}
