/*
 * Adds an RPS alignment through AlignmentUserActionBase, using an AlignmentFeaturePoints factory,
 * two input steps, and the actual input bucket as the measurement target.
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
  public class AddRpsAlignUserAction : AlignmentUserActionBase
  {
    public AddRpsAlignUserAction(IFacade facade) : base(facade, () => new AlignmentFeaturePoints())
    {
    }

    /// <summary>
    /// Fits the view to the CAD toys under the alignment's metrology building, then prompts for RPS
    /// inputs in the actual input bucket; both steps read the alignment through the getter only
    /// when they run.
    /// </summary>
    public static void GetInputPrompts(IFacade facade, Func<Alignment> alignment, ref List<IPromptStep> steps)
    {
      steps.Add(new FitViewToToysStep(facade, () => alignment().GetMetrologyBuilding().DataNode.GetDescendentToysOfType<CADToy>().Cast<Toy>().ToList()));
      steps.Add(new AddRPSAlignmentInputsStep(facade, () => alignment().GetActualInputBucket(false)));
    }

    protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
    {
      AddRpsAlignUserAction.GetInputPrompts(Facade, () => holder.Alignment, ref steps);
    }

    /// <summary>
    /// Same target as the quick alignment; ?. gives null when no alignment has been created yet.
    /// </summary>
    protected override Func<AlignmentHolder, InputBucket> SetOptionalMeasurementTarget => alignmentHolder => alignmentHolder.Alignment?.GetActualInputBucket(false);
    public override string MenuTitle => CommandStrings.Add_RPS_Alignment;
    public override string IconResource => "RpsAlignmentIcon";
    public override string Tooltip => TooltipStrings.AddRpsAlignmentTooltip;
  }
}
