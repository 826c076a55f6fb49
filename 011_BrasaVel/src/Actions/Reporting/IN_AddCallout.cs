/*
 * Turns a script's list of item paths and an optional folder name into callouts. When the mapped
 * command is requested, each target path is resolved in turn. A target whose first path segment is
 * a CrossSectionAnalysis gets its callout created at once under the matching section cut, coloured
 * from that cut. All other resolvable targets are gathered into one AddCalloutCommand coloured
 * from the active graphics pane. After that command runs, HarvestResults reads the last created
 * cubby back as the NewCallout output, and the static GetProposedNodeName picks an unused
 * child-node name for the sibling reporting actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Features;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Reports;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds a callout for the selected items.
    /// </summary>
    [Category("Reporting")]
    [ExposeToScripting(Description = "Adds a callout for the given item(s).")]
    public class IN_AddCallout : ScriptingCommandWithFacade<AddCalloutCommand>
    {
        public IN_AddCallout()
        {
        }

        public IN_AddCallout(List<string> calloutTargets, string calloutFolder = null)
        {
            CalloutTargets = calloutTargets;
            CalloutFolder = calloutFolder;
        }

        #region Inputs

        /// <summary>
        /// Each path is parsed to a toy, and MappedCommand also splits the raw string on '/',
        /// reading both lists at the same index.
        /// </summary>
        [ListInput("Item(s) to be called out.", typeof(string), typeof(Toy),
            MappedArgument = nameof(AddCalloutCommand.CalloutProviders))]
        public List<string> CalloutTargets { get; set; }

        /// <summary>
        /// Excluded from automatic validation; MappedCommand parses it only when it is not blank,
        /// and leaves the parent null otherwise.
        /// </summary>
        [ToyInput("Name of callout folder. 'None' creates new folder with system-generated name.  If folder name not found, a new folder is created.",
            typeof(Node), order: 1, optional: false, defaultValue: "None", ExcludeFromValidation = true)]
        [CanBeNull] public string CalloutFolder { get; set; }

        #endregion Inputs

        #region Outputs

        [Output("Newly created callout")]
        public IN_Callout NewCallout { get; protected set; }

        #endregion Outputs

        /// <inheritdoc />
        protected override void OnSetThisFromCommand(AddCalloutCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            CalloutFolder = cmd?.CalloutNode.Name;
        }

        /// <inheritdoc />
        protected override AddCalloutCommand OnGetCommandFromThis()
        {
            return null;
        }

        /// <inheritdoc />
        protected override ICommandBase MappedCommand
        {
            // Cut targets are executed here with RunSync, so each read of this property runs them
            // again. The getter returns null when the list is empty or every target was a cut, and
            // otherwise returns one AddCalloutCommand for the rest.
            get
            {
                // First validate the input

                Node parent = null;

                if (!string.IsNullOrWhiteSpace(CalloutFolder))
                    InputValidator.Parse(() => CalloutFolder, out parent);

                InputValidator.Parse(() => CalloutTargets,
                    out List<Toy> calloutTargetItems);

                // Now map the input to a command(s)

                IGraphicSettings calloutColor;

                var validCalloutTargetItems = new List<Toy>();

                // Counts the parsed toys but also indexes CalloutTargets, relying on one toy per
                // input string in the same order.
                for (int i = 0; i < calloutTargetItems.Count; i++)
                {
                    var calloutTarget = CalloutTargets[i];
                    var targetPathItems = calloutTarget.Split('/');
                    var calloutTargetThing = FindCubby(targetPathItems[0])?.GetToy();

                    //Is our callout target a cut of a CrossSectionAnalysis?
                    if (calloutTargetThing is CrossSectionAnalysis)
                    {
                        // This is a substring match, so any segment containing 'Sections' counts,
                        // and the first such segment wins.
                        int sectionsFolderIndex =
                            Array.FindIndex(targetPathItems, p => p.Contains("Sections"));

                        if (sectionsFolderIndex == -1)
                            throw new ScriptCommandException("Invalid Cross Section callout target",
                                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                        // Example: 'Analysis/Sections/Cut1/Point' splits into four segments with
                        // index 1, so j runs 0..2 and the path becomes 'Analysis/Sections/Cut1',
                        // dropping the rest.
                        string crossSectionCutPath = string.Empty;

                        //Build up the path to the cross section cut
                        for (int j = 0; j <= sectionsFolderIndex + 1; j++)
                        {
                            if (j < sectionsFolderIndex + 1)
                                crossSectionCutPath += $"{targetPathItems[j]}/";
                            else
                                crossSectionCutPath += targetPathItems[j];
                        }

                        var crossSectionCut = FindCubby(crossSectionCutPath)?.GetToy();

                        if (crossSectionCut == null)
                            throw new ScriptCommandException($"Cross Section cut {targetPathItems[sectionsFolderIndex + 1]}  not found!",
                                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                        // The parsed toy for the full target is the one called out; the cut only
                        // supplies the colour and the parent node.
                        var crossSectionPoint = calloutTargetItems[i];

                        calloutColor = ((CrossSectionCutToyViewModel)crossSectionCut.GetViewModel(CurrentFacade))
                            .GraphicSettings;

                        // Create a callout command with the cut callout target

                        var addCalloutWithNodeCommand =
                            new AddCalloutWithNodeCommand(CurrentFacade,
                                crossSectionPoint.YieldList(),
                                (GraphicSettings)calloutColor,
                                NVector3.Invalid,
                                crossSectionCut.GetFirstHolderOfMe());

                        // Runs at once, so each cut target gets its own callout under the cut's
                        // first holder instead of joining the returned command.
                        RunSync(addCalloutWithNodeCommand);
                    }
                    //Is our callout target something the Callout Can work with?
                    else if (calloutTargetThing != null)
                    {
                        validCalloutTargetItems.Add(FindCubby(CalloutTargets[i]).GetToy());
                    }
                    else
                    {
                        // An unresolvable first segment aborts mapping, though callouts for
                        // earlier cut targets have already run.
                        throw new ScriptCommandException($"Object {calloutTarget} does not support callouts.",
                                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }
                }

                //if there were no additional valid callout targets, then return.
                if (!validCalloutTargetItems.Any())
                    return null;

                // The workspace lookup runs inside IDispatcher.Invoke and hands its result out
                // through this captured local; a null anywhere in the chain leaves it null.
                IGraphicsPaneViewModel activePaneVm = null;
                IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
                {
                    activePaneVm = IoC.Current.Container.GetInstance<IWorkspaceManager>()?.GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel;
                });

                // Falls back to the main graphics view, so the grouped callout's colour still
                // comes from a pane.
                if (activePaneVm == null)
                {
                    activePaneVm = CurrentFacade.MainGraphicsViewModel.GraphicsPaneViewModel;
                }

                calloutColor = activePaneVm.GraphicSettings;

                // Otherwise create the command which contains our callout targets
                var command = new AddCalloutCommand(CurrentFacade, validCalloutTargetItems,
                    (GraphicSettings)calloutColor, NVector3.Invalid, parent);

                return command;
            }
        }

        /// <summary>
        /// Gets a name for the new node to be created based on the given node name, if a node already exists with
        /// that name, an incremented version will be returned
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="nodeParent"> parent node of callout </param>
        /// <param name="proposedName">Name we WANT it to be</param>
        /// <returns></returns>
        public static string GetProposedNodeName(IFacade facade, Toy nodeParent, string proposedName)
        {
            var proposedNode = new Node(true)
            {
                Name = proposedName
            };

            // Collects every descendant Node of the building's data node whose GetParent() equals
            // nodeParent, whatever its name.
            var allNodesInDataModel = facade.Building.DataNode.GetDescendentToysOfType<Node>()
                .Where(n => n.GetParent() == nodeParent).ToList();

            // Only checks whether the parent has any child nodes; when it has none, the proposed
            // name is returned unchanged.
            if (!allNodesInDataModel.Any()) //if no existing node with that name, return as is
                return proposedNode.Name;

            string nameToUse = proposedNode.Name;

            // When children are present, the name is incremented at least once with an argument of
            // 1, and again until no child has that name.
            do
            {
                StringHelper.IncrementName(ref nameToUse, 1);
            } while (allNodesInDataModel.Select(n => n.Name).Contains(nameToUse));

            return nameToUse;
        }

        /// <inheritdoc />
        protected override void HarvestResults()
        {
            // Reads the last cubby the mapped command created; a null mapped command gives null,
            // and NewCallout stays unset.
            var calloutToy = ((AddCalloutCommand)_mappedCommand)?.NewCubbiesCreated.Last().Data as CalloutToy;
            if (calloutToy == null)
                return;

            // Blocks until the new toy has a view model, which is cast to CriteriaCalloutViewModel
            // to build the output.
            var calloutVm = (CriteriaCalloutViewModel)_mappedCommand.Facade.ViewModelManager.WaitForToyToBeWrapped(calloutToy);

            NewCallout = new IN_Callout(calloutVm);
        }
    }
}
