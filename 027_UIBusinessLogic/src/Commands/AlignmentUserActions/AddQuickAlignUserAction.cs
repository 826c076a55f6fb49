/*
 * Adds a quick alignment through AlignmentUserActionBase, supplying an AlignmentQuickAlign
 * factory, three input steps and a measurement target. The input steps come from a public static
 * method, so any caller with a facade and an alignment getter can append the same steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.Localization;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public class AddQuickAlignUserAction : AlignmentUserActionBase
  {
    public AddQuickAlignUserAction(IFacade facade) : base(facade, () => new AlignmentQuickAlign()) 
    {
    }

    /// <summary>
    /// Appends steps that fit the view to the CADToy descendants of the alignment's metrology
    /// building data node, select the quick-alignment input and add a point group; each step calls
    /// the alignment getter again when it runs.
    /// </summary>
    public static void GetInputPromptSteps(IFacade facade, Func<Alignment> alignment, ref List<IPromptStep> steps)
    {
      steps.Add(new FitViewToToysStep(facade, () => alignment().GetMetrologyBuilding().DataNode.GetDescendentToysOfType<CADToy>().Cast<Toy>().ToList()));
      steps.Add(new SelectQuickAlignmentInputStep (facade, alignment));
      steps.Add(new AddPointGroupStep (facade, alignment));
    }

    protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
    {
      AddQuickAlignUserAction.GetInputPromptSteps(Facade, () => holder.Alignment, ref steps);
    }

    /// <summary>
    /// Targets the actual input bucket; the null-conditional returns null when the holder has no
    /// alignment yet.
    /// </summary>
    protected override Func<AlignmentHolder, InputBucket> SetOptionalMeasurementTarget => alignmentHolder => alignmentHolder.Alignment?.GetActualInputBucket(false);
    public override string MenuTitle => CommandStrings.Add_Quick_Alignment;
    public override string IconResource => "QuickAlignmentIcon";
    public override string Tooltip => TooltipStrings.AddQuickAlignTooltip;
  }
}
