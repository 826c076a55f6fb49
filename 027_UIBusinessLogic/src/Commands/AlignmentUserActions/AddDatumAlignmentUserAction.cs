/*
 * Adds a datum alignment through the shared AlignmentUserActionBase workflow, supplying a factory
 * for a new AlignmentDatum and a single input step.
 */
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.DatumAlignment;
using UI.Localization;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  public class AddDatumAlignmentUserAction : AlignmentUserActionBase
  {
    public AddDatumAlignmentUserAction(IFacade facade) : base(facade, () => new AlignmentDatum()) 
    {
    }

    protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
    {
      // WorkflowInformation reads holder.Alignment through a lambda, so it sees the alignment
      // created by the base class's earlier add step, not a value fixed when the list is built.
      steps.Add(new SelectFeatureWithGdtChecksStep(Facade, new WorkflowInformation(() => holder.Alignment)));
    }

    public override string MenuTitle => Strings.Add_Datum_Alignment;
    public override string IconResource => "DatumAlignmentIcon";
    public override string Tooltip => TooltipStrings.AddDatumAlignmentTooltip;
  }
}
