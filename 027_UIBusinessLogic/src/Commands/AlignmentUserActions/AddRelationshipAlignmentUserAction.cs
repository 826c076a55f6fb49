/*
 * Adds a relationship alignment through AlignmentUserActionBase, with an AlignmentRelationship
 * factory and one input step over the alignment's nominals bucket, which also serves as the
 * measurement target.
 */
using System;
using System.Collections.Generic;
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
  public class AddRelationshipAlignmentUserAction : AlignmentUserActionBase
  {
    public AddRelationshipAlignmentUserAction(IFacade facade) : base(facade, () => new AlignmentRelationship()) 
    {
    }
    public static void GetRelationshipAddInputs(IFacade facade, Func<Alignment> alignment, ref List<IPromptStep> steps)
    {
      // The nominals lookup and the cast to InputBucket happen when the step invokes the lambda,
      // not when the list is built; a child of another type would throw InvalidCastException at
      // that point.
      steps.Add(new AddRelationshipAlignmentInputStep(facade, () => (InputBucket)alignment().GetPrescribedChildsToy(PrescribedChild.Nominals)));
    }

    protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
    {
      AddRelationshipAlignmentUserAction.GetRelationshipAddInputs(Facade, () => holder.Alignment, ref steps);
    }

    /// <summary>
    /// Uses the same nominals bucket as the input step; a null alignment gives null, and casting
    /// null to InputBucket leaves it null.
    /// </summary>
    protected override Func<AlignmentHolder, InputBucket> SetOptionalMeasurementTarget => alignmentHolder => (InputBucket)alignmentHolder.Alignment?.GetPrescribedChildsToy(PrescribedChild.Nominals);

    public override string MenuTitle => CommandStrings.Add_Relationship_Alignment;
    public override string IconResource => "RelationshipAlignmentIcon";
    public override string Tooltip => TooltipStrings.AddRelationshipAlignmentTooltip;
  }
}
