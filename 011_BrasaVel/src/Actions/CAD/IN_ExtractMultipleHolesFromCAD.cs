/*
 * Base script command for bulk hole extraction from CAD, mapping between script inputs and an
 * extract command in both directions. Going to a command, model paths and face selections are
 * parsed and packed into a face holder, and the concrete subclass (circles or cylinders) decides
 * which extraction flag and bounds are set. Going from a command, the selection is split into
 * whole models and individual faces, and a matching subclass instance becomes the mapped command.
 * After execution, new geometry constructions are collected as output features.
 */
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Settings.Base;
using UI.Settings;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.CAD;

[Category("CAD")]
[ExposeToScripting(HideFromUI = true, Description = "Extracts holes from CAD of a specific type.  Hide from UI Script Editor.")]
public class IN_ExtractMultipleHolesFromCAD : ScriptingCommandWithFacade<ExtractManyHolesFromCadCommand>
{
    [Output("Newly extracted features.")]
    public List<IN_Feature> NewFeatures { get; private set; }

    /// <summary>
    /// Whole models given by path. They are excluded from automatic validation because a missing
    /// list is allowed as long as faces are supplied.
    /// </summary>
    [CanBeNull]
    [ListInput("List of CAD models for extraction.", typeof(string), typeof(CADToy), ExcludeFromValidation = true)]
    public List<string> CADModelInputs { get; set; } = new();
    
    [CanBeNull]
    [CADSelectionListInput("List of CAD faces for extraction", "", null, 1, ExcludeFromValidation = true)]
    public List<IN_CADSelectionDetails> CADFacesInputs { get; set; } = new();
    
    public IN_ExtractMultipleHolesFromCAD()
    {
    }
    
    public IN_ExtractMultipleHolesFromCAD(List<string> cadModelInputs, List<IN_CADSelectionDetails> faces)
    {
        CADModelInputs = cadModelInputs;
        CADFacesInputs = faces;
    }

    protected override void OnSetThisFromCommand(ExtractManyHolesFromCadCommand cmd)
    {
        // A selection entry with a null value means the whole model was picked, so only its path
        // is kept. Entries with face data are expanded face by face below.
        CADModelInputs = cmd.CadToExtractFrom.Selection.Where(row => row.Value == null).Select(row => row.Key.GetPath(false)).ToList();
        CADFacesInputs = [];
        foreach (var kvp in cmd.CadToExtractFrom.Selection.Where(row => row.Value != null))
        {
            foreach (var faceData in kvp.Value)
            {
                CADFacesInputs.Add(new IN_CADSelectionDetails(faceData));
            }
        }

        // Both flags are checked independently. If both are set, the cylinder command assigned
        // second is the one that stays mapped.
        if (cmd.ExtractCircles)
        {
            MappedSetCommand = new IN_ExtractMultipleCirclesFromCAD(CADModelInputs, CADFacesInputs, cmd.CircleMinDia,cmd.CircleMaxDia);
        }
        
        if (cmd.ExtractCylinders)
        {
            MappedSetCommand = new IN_ExtractMultipleCylindersFromCAD(CADModelInputs, CADFacesInputs, cmd.CylinderMinDia, cmd.CylinderMaxDia, cmd.CylinderMinLength, cmd.CylinderMaxLength);
        }
        
        base.OnSetThisFromCommand(cmd);
    }

    /// <summary>
    /// Only cubbies whose toy is a GeometryConstruction become features. NewFeatures stays null,
    /// not empty, when none qualify or no command ran.
    /// </summary>
    protected override void HarvestResults()
    {
        NewFeatures = null;
        if (_command == null) { return;}
        
        foreach (var cubby in _command.NewCubbiesCreated)
        {
            if (cubby.GetToy() is not GeometryConstruction)
            {
                continue;
            }

            var featureToReturn = new IN_Feature(_command.Facade, cubby.GetPath(false));
            NewFeatures ??= [];
            NewFeatures.Add(featureToReturn);
        }
    }

    protected override ExtractManyHolesFromCadCommand OnGetCommandFromThis()
    {
        InputValidator.Parse(() => CADModelInputs, out List<CADToy> cadModels);
        InputValidator.Parse(() => CADFacesInputs, out List<ICadComponentSelection> faces);

        // Only a completely absent pair is rejected. Empty lists pass this check and simply add
        // nothing to the holder.
        if (cadModels == null && faces == null)
        {
            throw new ScriptCommandException("At least one model or one face must be provided",ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        var cadFaceHolder = new CadFacesHolder();
        if (cadModels != null && cadModels.Any())
        {
            cadFaceHolder.AddFullModels(cadModels);
        }

        if (faces != null && faces.Any())
        {
            cadFaceHolder.AddFaces(faces);
        }


        if (this is IN_ExtractMultipleCirclesFromCAD circleScriptCommand)
        {
            return new ExtractManyHolesFromCadCommand(CurrentFacade, cadFaceHolder, extractCircles: true, circleMinDia: circleScriptCommand.ExtractionMin, circleMaxDia: circleScriptCommand.ExtractionMax);
        }
        
        if (this is IN_ExtractMultipleCylindersFromCAD cylinderScriptCommand)
        {
            return new ExtractManyHolesFromCadCommand(CurrentFacade, cadFaceHolder, extractCylinders: true, cylinderMinDia: cylinderScriptCommand.ExtractionMin, cylinderMaxDia: cylinderScriptCommand.ExtractionMax, cylinderMinLength: cylinderScriptCommand.ExtractionMinLength, cylinderMaxLength: cylinderScriptCommand.ExtractionMaxLength);
        }
        
        // Instances that are neither the circle nor the cylinder subtype reach this point, and
        // they produce no command.
        return null;
    }
}
