/*
 * Records which graphic settings each callout being deleted belonged to, so the deletion can be
 * undone, and asks the graphics pane to redraw. Do looks up each callout's view model and stores
 * its current graphic settings, or drops the callout if it has none. When auto-arrange is on, Do
 * also marks every callout in those settings dirty. Undo adds each stored callout's view model
 * back to its saved settings, so it relies on Do having run first to replace the null
 * placeholders.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands.DeletionImpacts;


public class DeletingCalloutsCommand : CommandBase
{
    private readonly Dictionary<CalloutToy, GraphicSettings> _deletedCallouts;

    public override Exception CanExecuteException => null;

    public DeletingCalloutsCommand(IFacade facade, IEnumerable<CalloutToy> calloutsBeingDeleted) : base(facade)
    {
        // Every callout starts with a null placeholder, which Do either fills in or removes. A
        // callout listed twice makes ToDictionary throw.
        _deletedCallouts = calloutsBeingDeleted.ToDictionary(c => c, c => (GraphicSettings)null);
    }
    public override void Do(CancellationToken cancelToken = default)
    {
        foreach (var calloutToy in _deletedCallouts.Keys.ToList())//I don't need to make this into a list, but I need something I can modify
        {
            var calloutVm = (CalloutToyViewModelBase)Facade.ViewModelManager.ViewModelForToy(calloutToy);
            var graphicSettings = calloutVm.GraphicSettings;
            if (graphicSettings == null)
            {
                _deletedCallouts.Remove(calloutToy);//don't put in unaffected settings!!
                continue;
            }
            _deletedCallouts[calloutToy] = graphicSettings;

            if (OverwriteSettingsProfile<UI.Settings.ApplicationSettings>.Instance.CalloutAutoArrangeMode != CalloutAutoArrangeMode.Off)
            {
                graphicSettings.Callouts.ForEach(calloutVm => calloutVm.Dirty = true);
            }
        }

        Facade.GraphicsPaneMgr.RequestSceneUpdate();
    }

    public override void Undo()
    {
        foreach (var kvp in _deletedCallouts)
        {
            var graphicSettings = kvp.Value;
            var calloutVm = (CalloutToyViewModelBase)Facade.ViewModelManager.ViewModelForToy(kvp.Key);
            graphicSettings.AddCallouts(calloutVm.Yield());
        }
        //From its graphic settings - that's where the pane gets them from.
        Facade.GraphicsPaneMgr.RequestSceneUpdate();
    }

    public override string Description { get; set; }
}
