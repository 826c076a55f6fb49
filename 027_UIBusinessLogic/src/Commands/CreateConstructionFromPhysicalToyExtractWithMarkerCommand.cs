/*
 * Extends the CAD extraction command so each new construction also gets a CAD location marker
 * drawn in a target graphics pane. Extraction runs with projection to cloud off, the projection
 * plane on and single-point mode on. One marker is then added per construction, and Undo removes
 * them again.
 */
#nullable enable

using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Commands;

public class CreateConstructionFromPhysicalToyExtractWithMarkerCommand(
    IFacade facade,
    List<ICadComponentSelection> cadSelections,
    IGraphicsPane targetGraphicsPane,
    GARSALIA.Data.Framework.Thing parent,
    CadExtractionMode extractMode,
    string? customName = null,
    Cubby? refParentCubby = null,
    int index = -1,
    bool isGuidePoint = false) : CreateConstructionFromPhysicalToyExtractCommand(facade, cadSelections, parent, extractMode, customName, refParentCubby, index, isGuidePoint, false, true, true)
{
    private IGraphicsPane _targetGraphicsPane = targetGraphicsPane;
    private HashSet<IComponentSelection> _addedTargets = [];

    public override void Do(CancellationToken cancelToken = default)
    {
        base.Do(cancelToken);

        // Construction i is matched to CadSelections[i], so this relies on each selection
        // producing exactly one construction, in the same order.
        for (int i = 0; i < NewConstructions.Count; i++)
        {
            var sel = CadSelections![i];
            var mark = CadOperations.GenerateCadMarker(sel, ExtractMode, LocationMarkerType.InitialFeatureMarker);
            CadHelper.AddTargetToCad(mark, _targetGraphicsPane);

            // The marker reaches the construction's view model through the OnToyWrapped callback,
            // which sets it as TemporaryCadMarker when the view model is a construction view
            // model.
            Facade.ViewModelManager.OnToyWrapped(NewConstructions[i], toyVm =>
            {
                if (toyVm is IConstructionToyVmBase conToyVm)
                    conToyVm.TemporaryCadMarker = mark;
            });

            _addedTargets.Add(sel);
        }
    }

    public override void Undo()
    {
        base.Undo();
        foreach (var sel in _addedTargets)
        {
            CadHelper.RemoveTarget(sel);
        }
        // The set is cleared so a later Undo does not try to remove the same targets again.
        _addedTargets.Clear();
    }

    public override string Description { get => Localization.CommandStrings.Extract_Features_from_CAD; set { } }
}
