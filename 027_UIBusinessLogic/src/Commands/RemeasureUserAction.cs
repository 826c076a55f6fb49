/*
 * Re-measures, measures or clears measurements for the context toys, depending on whether a
 * primary HUD model exists and whether measured data is there to remove. It is added to a context
 * menu only when every toy view model is a measurement target, and it refreshes its state on
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// This class defines a USER ACTION TO Re-Measure the selected toy.
/// </summary>
public class RemeasureUserAction : SubscribingUserAction
{
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> cubbyVms, List<IToyViewModel> toyVms, List<Toy> toys)
    {
        // All is true for an empty list, so the action is added when toyVms is empty.
        if (toyVms.All(tvm => CanRemeasureToyVm(tvm))) 
            actionList.Add(new RemeasureUserAction(facade));
    }
    
                protected override Subscriptions Subscription { get; } = Subscriptions.Selection;

    public RemeasureUserAction(IFacade facade) : base(facade)
    {
        
    }

    protected override async Task OnExecute()
    {
        //clean up after call to backplane doesn't add measurment
        var userCmd = new RemeasureCommand(Facade, GetToySelection(), false, true, true);
        await userCmd.Run();
    }

		protected override bool IsSupportedInSpcSampleContext => true;

		protected override bool SelectionCanExecute()
    {
        // Enabled when a primary HUD model exists, or, without one, when the selection has
        // measured data to remove.
        return Facade.InstManager.PrimaryHudModel != null ||
               Facade.Building.PrepareListOfMeasuredDataToRemove(GetToySelection(), ApplicationSettings.Instance.DeleteFilterGeometriesOnRemeasure).Any();
    }

    public static Predicate<IToyViewModel> CanRemeasureToyVm => toyVm => toyVm is IMeasurementTargetViewModel && toyVm.Facade.State.RemeasureOutOfToleranceMode == false;

    /// <summary>
    /// With a HUD and existing data the title is Remeasure, with a HUD and no data it is Measure,
    /// and with no HUD it is RemoveMeasurements.
    /// </summary>
    public override string MenuTitle => Facade.InstManager.PrimaryHudModel != null
				? Facade.Building.PrepareListOfMeasuredDataToRemove(GetToySelection(), ApplicationSettings.Instance.DeleteFilterGeometriesOnRemeasure).Any()
						? CommandStrings.Remeasure
						: Localization.Strings.Measure
        : CommandStrings.RemoveMeasurements;

    public override string IconResource => "RemeasureIcon";

    public override string Tooltip => MenuTitle + TooltipStrings.RemeasureTooltip;

    public override int Priority => 320;

    protected virtual List<Toy> GetToySelection()
    {
        var toys = ContextToys;
        // An empty context gives null, not an empty list.
        return !toys.Any() ? null : toys;
    }
}
