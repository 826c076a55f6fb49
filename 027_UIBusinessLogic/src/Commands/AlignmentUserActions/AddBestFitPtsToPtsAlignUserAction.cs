/*
 * Menu command that adds a best-fit points-to-points alignment. The base class gets a factory for
 * a new AlignmentBestFit, while this subclass supplies the input prompt steps, the
 * measurement-target rule and the menu title, icon and tooltip.
 */
namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
    using System;
    using System.Collections.Generic;
    using GARSALIA.Core;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.Prompting;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.Interfaces.Data;
    using UI.Interfaces.Managers;
    using UI.Interfaces.Prompting;
    using UI.Interfaces.UI;
    using UI.Injection;
    using UI.Localization;

    public class AddBestFitPtsToPtsAlignUserAction : AlignmentUserActionBase
    {
        public AddBestFitPtsToPtsAlignUserAction(IFacade facade) : base(facade, () => new AlignmentBestFit())
        {
        }

        protected override void GetAlignmentInputs(AlignmentHolder holder, ref List<IPromptStep> steps)
        {
            // The two steps differ only in their flag. Both read holder.Alignment lazily, when the
            // step runs rather than when the list is built.
            steps.Add(new SelectBestFitInputsStep(this.Facade, () => holder.Alignment.YieldList(), true));
            steps.Add(new SelectBestFitInputsStep(this.Facade, () => holder.Alignment.YieldList(), false));
        }

        /// <summary>
        /// The ?. gives a null target instead of an exception when the holder has no alignment.
        /// </summary>
        protected override Func<AlignmentHolder, InputBucket> SetOptionalMeasurementTarget => (alignmentHolder) => alignmentHolder.Alignment?.GetActualInputBucket();

        protected override bool SetMeasurementTargetIfNotInvalid => true;

        public override string MenuTitle { get { return CommandStrings.Add_Best_Fit_to_Points_Alignment; } }

        public override string IconResource { get { return "BestFitPointsToPointsIcon"; } }

        public override string Tooltip => TooltipStrings.Add_Best_Fit_Tooltip;
    }
}
