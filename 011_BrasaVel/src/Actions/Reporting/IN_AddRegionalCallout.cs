/*
 * Script action that adds regional callouts at given points for one or more owners. The target
 * vectors are converted to building coordinates once and shared by every command. Each owner whose
 * first path segment is a CrossSectionAnalysis gets its own AddRegionalCalloutCommand, run at once
 * and coloured from its section cut. The remaining owners are gathered into one command coloured
 * from the active graphics pane, and that command is returned. The cross-section handling and
 * colour lookup mirror IN_AddCallout.MappedCommand.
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
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Reports;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds regional callouts to the given parent for the provided vectors
    /// </summary>
    [Category("Reporting")]
    [ExposeToScripting(Description = "Adds a regional callout for the given vector(s).")]
    public class IN_AddRegionalCallout : ScriptingCommandWithFacade<AddRegionalCalloutCommand>
    {
        public IN_AddRegionalCallout()
        {
        }

        /// <summary>
        /// A null or blank folder means no Node is parsed, and every command receives a null
        /// folder.
        /// </summary>
        public IN_AddRegionalCallout(List<string> parents, List<IN_NVector> targetPoints, string calloutFolder = null)
        {
            Parents = parents;
            TargetPoints = targetPoints;
            Folder = calloutFolder;
        }

        #region Inputs

        [ListInput("Callout owner(s).", typeof(string), typeof(IRegionalValues),
            MappedArgument = nameof(Parents))]
        public List<string> Parents { get; set; }

        [VectorListInput("Vectors for target points.", VectorType.NVector,
            order: 1, MappedArgument = nameof(TargetPoints))]
        public List<IN_NVector> TargetPoints { get; set; }

        [ToyInput("Optional folder to contain the regional callout. If not provided, will be placed under the parent.", typeof(Node),
            order: 2, optional: false, defaultValue: "None", MappedArgument = nameof(AddRegionalCalloutCommand.CalloutFolder))]
        [CanBeNull] public string Folder { get; set; }

        #endregion Inputs

        /// <inheritdoc />
        protected override AddRegionalCalloutCommand OnGetCommandFromThis()
        {
            Node calloutFolder = null;

            if (!string.IsNullOrWhiteSpace(Folder))
                InputValidator.Parse(() => Folder, out calloutFolder);

            InputValidator.Parse(() => Parents, out List<MetrologyBuildingToy> calloutTargetItems);

            InputValidator.Parse(() => TargetPoints, out List<NVector3> calloutTargetPoints);

            // Conversion happens once, up front, so every regional command, for cuts or the group,
            // receives the same converted list.
            List<NVector3> convertedTargetPoints = calloutTargetPoints.Select(t => ConvertToBuildingCoordinate(t)).ToList();

            // Now map the input to a command(s)

            IGraphicSettings calloutColor;

            var validCalloutTargetItems = new List<Toy>();

            // Loops over the parsed owners but also reads Parents at the same index, so the parse
            // must yield one owner per path in order.
            for (int i = 0; i < calloutTargetItems.Count; i++)
            {
                var calloutTarget = Parents[i];
                var targetPathItems = calloutTarget.Split('/');
                var calloutTargetThing = FindCubby(targetPathItems[0])?.GetToy();

                //Is our callout target a cut of a CrossSectionAnalysis?
                if (calloutTargetThing is CrossSectionAnalysis)
                {
                    // Same substring search as IN_AddCallout: 'Owner/Sections/Cut2/X' gives index
                    // 1 and the cut path 'Owner/Sections/Cut2'.
                    int sectionsFolderIndex =
                        Array.FindIndex(targetPathItems, p => p.Contains("Sections"));

                    if (sectionsFolderIndex == -1)
                        throw new ScriptCommandException("Invalid Cross Section callout target",
                            ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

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

                    // The callout is attached to the parsed owner at this index; the cut supplies
                    // only the colour, and the folder stays the one from the input.
                    var crossSectionPoint = calloutTargetItems[i];

                    calloutColor = ((CrossSectionCutToyViewModel)crossSectionCut.GetViewModel(CurrentFacade))
                        .GraphicSettings;

                    // Each cut owner gets its own command carrying every converted target point.
                    var regionalCmd = new AddRegionalCalloutCommand(CurrentFacade,
                        crossSectionPoint.YieldList(), convertedTargetPoints,
                        (GraphicSettings)calloutColor,
                        calloutFolder);

                    // Executed synchronously during mapping, before the grouped command is even
                    // built.
                    RunSync(regionalCmd);
                }
                //Is our callout target something the Regional Callout Can work with?
                else if (calloutTargetThing != null)
                {
                    // The parsed target itself is kept, as in IN_AddCallout.
                    validCalloutTargetItems.Add(calloutTargetItems[i]);
                }
                else
                {
                    // Throws on the first unresolvable owner, after any earlier cut commands have
                    // already run.
                    throw new ScriptCommandException($"Object {calloutTarget} does not support callouts.",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }

            //if there were no additional valid callout targets, then return.
            if (!validCalloutTargetItems.Any())
                return null;

            // Reached only when at least one owner is not a cut. The colour comes from the active
            // graphics view, found through the dispatcher, or else from the main graphics view, as
            // in IN_AddCallout.
            IGraphicsPaneViewModel activePaneVm = null;
            IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
            {
                activePaneVm = IoC.Current.Container.GetInstance<IWorkspaceManager>()?.GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel;
            });

            if (activePaneVm == null)
            {
                activePaneVm = CurrentFacade.MainGraphicsViewModel.GraphicsPaneViewModel;
            }

            calloutColor = activePaneVm.GraphicSettings;

            // Otherwise create the command which contains our callout targets
            var command = new AddRegionalCalloutCommand(CurrentFacade, validCalloutTargetItems.OfType<MetrologyBuildingToy>().ToList(), convertedTargetPoints,
                (GraphicSettings)calloutColor, calloutFolder);

            // The OfType filter keeps every entry, since each one came from the
            // MetrologyBuildingToy parse; it only gives the constructor a typed list.
            return command;
        }

        protected override void OnSetThisFromCommand(AddRegionalCalloutCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            // A name is proposed only when the command has no folder. GetProposedNodeName then
            // receives that null as the parent, so it compares against nodes whose GetParent() is
            // null.
            if (cmd.CalloutFolder == null)
                Folder = IN_AddCallout.GetProposedNodeName(cmd.Facade, cmd.CalloutFolder, UI.Localization.Strings.Callouts);
        }
    }
}
