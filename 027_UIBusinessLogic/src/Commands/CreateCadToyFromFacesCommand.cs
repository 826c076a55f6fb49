/*
 * Builds a new CAD model from selected faces and adds it to the building as a named CADToy, with
 * undo support. Do asks the CAD analysis provider for a model made from the faces' entities. A
 * failure becomes a CommandFailureException, with the message chosen by error code. When all faces
 * come from one source model, the result is named after it. The source toys can be hidden through
 * a nested visibility command.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using CommandStrings = UI.Localization.CommandStrings;
using System.Linq;
using System;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Fitting;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using System.Collections.Generic;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Threading;

namespace UI.BusinessLogic.Commands;

public class CreateCadToyFromFacesCommand : CommandWithCubbyResultsBase
{
    public List<SelectedObCADModelInfo> FacesToCopy { get; set; }
    public override Exception CanExecuteException => null;
    public override string Description { get; set; } = CommandStrings.Create_CAD_from_Faces;

    /// <summary>
    /// The faces are copied into a new list here, so later changes to the passed sequence do not
    /// affect Do.
    /// </summary>
    public CreateCadToyFromFacesCommand(IFacade facade, IEnumerable<SelectedObCADModelInfo> faces, bool hideOriginCadToys = true) :
        base(facade)
    {
        FacesToCopy = faces.ToList();
        HideOriginCadToys = hideOriginCadToys;
    }

    public bool HideOriginCadToys { get; set; } = true;

    public override void Do(CancellationToken cancelToken = default)
    {
        // With no faces there is no work to do: LastResult is set to false and nothing is thrown.
        if (!FacesToCopy.HasElements())
        {
            LastResult = false;
            return;
        }

        var cad = ProviderStubHub.CADAnalysis.CreateCADModelFromFaces(FacesToCopy.Select(ftc => ftc.SubEntity.Entity), out CADAnalysisErrorCode error);

        if (cad is null)
        {
            string errorString = CommandStrings.Failed_to_create_CAD_model_from_faces;
            switch (error)
            {
                case CADAnalysisErrorCode.ModelsHaveDifferentUnits:
                    errorString = CommandStrings.Selected_faces_belong_to_models_having_different_units;
                    break;
                case CADAnalysisErrorCode.CannotLoadExtractedModel:
                    errorString = CommandStrings.Failed_to_load_newly_created_CAD_model_from_faces;
                    break;
            }
            throw new CommandFailureException(errorString);
        }

        string customName = CommandStrings.CadFromFacesText;
        // Collects the distinct non-null names of the CADToys behind the faces. Faces taken only
        // from model A give one name, so the result is named A followed by FromFacesText. Faces
        // from models A and B give two names, so the generic CadFromFacesText is kept.
        var names = FacesToCopy.Select(f => (f.Ob as IExposeToy)?.GetToy() as CADToy).Select(c => c?.Name).Where(n => n is not null).Distinct().ToList();
        if (names.HasElements() && names.Count is 1)
        {
            customName = $"{names[0]} {CommandStrings.FromFacesText}";
        }

        var newCadToy = new CADToy(cad);
        var newCadToyCubby = Building.AddCADModel(customName, newCadToy);
        AddToUndo(newCadToyCubby, cancelToken, DeletionMode.Default);

        if (HideOriginCadToys)
        {
            var command = new SetVisibilityCommand(Facade, FacesToCopy.Select(f => (f.Ob as IExposeToy)?.GetToy()).ToHashSet(), VisibilityState.Hidden);
            DoNestedCommand(command, cancelToken);
        }

        RequestDirtSweep();
    }
}
