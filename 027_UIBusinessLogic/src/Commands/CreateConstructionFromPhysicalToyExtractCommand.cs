/*
 * Extracts features from CAD selections. CadOperations turns the selections into PhysicalToys for
 * the given CadExtractionMode, and each toy goes through the base helper to create a construction.
 * The created constructions are gathered in NewConstructions for callers and subclasses, and a
 * dirt sweep is requested at the end.
 */
#nullable enable

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UI.BusinessLogic.Commands;

public class CreateConstructionFromPhysicalToyExtractCommand(
                    IFacade facade,
                    List<ICadComponentSelection> cadSelections,
                    GARSALIA.Data.Framework.Thing parent,
                    CadExtractionMode extractMode,
                    string? customName = null,
                    Cubby? refParentCubby = null,
                    int index = -1,
                    bool isGuidePoint = false,
                    bool projectToCloud = false,
                    bool useProjPlane = true,
                    bool setSinglePointMode = false) : CreateConstructionFromPhysicalToyCommandBase(facade, parent, customName, refParentCubby, index, isGuidePoint, projectToCloud, useProjPlane)
{
    /// <summary>
    /// When this is true and the mode is SurfacePoints, each new construction is switched to the
    /// SinglePoint construction method by a nested command.
    /// </summary>
    private readonly bool _setSinglePointMode = setSinglePointMode;

    public override Exception? CanExecuteException => null;

    /// <summary>
    /// Do dereferences CadSelections with the null-forgiving operator, so it must be set before Do
    /// runs.
    /// </summary>
    public List<ICadComponentSelection>? CadSelections { get; set; } = cadSelections;
    public CadExtractionMode ExtractMode { get; set; } = extractMode;
    public List<Construction> NewConstructions { get; } = [];

    public override void Do(CancellationToken cancelToken = default)
    {
        var physToys = CadOperations.CreatePhysicalToysFromCadExtraction(Facade, CadSelections!, ExtractMode);
        // If extraction yields no toys, LastResult is set to false and the sweep is skipped.
        if (physToys.Count is 0)
        {
            LastResult = false;
            return;
        }

        foreach (var physToy in physToys)
        {
            var con = CreateConstructionForPhysicalToy(physToy, cancelToken);
            // A null result is skipped, so NewConstructions can hold fewer entries than physToys.
            if (con is null)
                continue;
            
            NewConstructions.Add(con);

            //  为了在 "Extract Features from CAD using Points" 功能下拉列表的 "Point Or Corner" 菜单功能下，使得用户可以共用当前代码，以创建 点 的 Construction 而不是 Corner 的 Construction.
            if (ExtractMode is CadExtractionMode.SurfacePoints && _setSinglePointMode)
                DoNestedCommand(new SetConstructionMethodCommand(Facade, con.Yield(), ConstructionMethod.SinglePoint), cancelToken);
        }

        RequestDirtSweep();
    }

    public override string Description { get => Localization.CommandStrings.Extract_Features_from_CAD; set { } }
}
