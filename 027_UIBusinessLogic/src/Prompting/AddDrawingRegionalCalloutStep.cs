/*
 * Adds a regional callout to a drawing. The target pane is resolved on each request from the view
 * model of the anchor toy in the graphic holder. On selection, the base class builds a callout
 * command, which is run to completion. The newest created callout is then linked to the anchor by
 * a drawing callout command.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.BusinessLogic.Prompting
{
    public class AddDrawingRegionalCalloutStep : AddRegionalCalloutStep
    {
        private readonly ToyHolder<DrawingGraphicalBase> _graphicAnchor;

        public AddDrawingRegionalCalloutStep(IFacade facade, ToyHolder<Node> calloutGroup, ToyHolder<DrawingGraphicalBase> graphicAnchor)
            : base(facade, () => ((DrawingGraphicalBaseToyViewModel)facade.ViewModelManager.ViewModelForToy(graphicAnchor.Toy))?.GraphicsPaneViewModel, calloutGroup)
        {
            _graphicAnchor = graphicAnchor;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddDrawingRegionalCalloutStep(Facade, CalloutGroup, _graphicAnchor);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            var cmd = GetCalloutCommand(selectedObjects[0], true);

            // A null command means nothing is created, and the step ends without running either
            // command.
            if (cmd != null)
            {
                cmd.Run().Wait();

                // The last entry in NewCubbiesCreated is taken to be the new callout; its toy must
                // be a CalloutToy or the cast throws.
                var callout = (CalloutToy) cmd.NewCubbiesCreated.Last().GetToy();
                AddDrawingCalloutStep.GetDrawingCalloutcommand(Facade, callout, _graphicAnchor.Toy).Run().Wait();
            }

            return null;
        }
    }
}
