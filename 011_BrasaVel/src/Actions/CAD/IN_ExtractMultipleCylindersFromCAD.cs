/*
 * Script command for extracting cylinder features from CAD, holding a diameter window and a length
 * window. The inherited holes command recognises an instance of this type and builds an extract
 * command with cylinder extraction turned on, passing all four bounds. The parameterless path
 * keeps the initializer defaults; the argument constructor replaces all four.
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

namespace BrasaVel.Actions.CAD;

[Category("CAD")]
[ExposeToScripting(Description = "Extracts multiple cylinder features from CAD.")]
public class IN_ExtractMultipleCylindersFromCAD : IN_ExtractMultipleHolesFromCAD
{
    [Input("Extraction minimum diameter.", 2, false, "0.5 in.", MappedArgument = "CylinderMinDia")]
    public double ExtractionMin { get; set; } = 0.5;
    [Input("Extraction maximum diameter.", 3, false, "2 in.", MappedArgument = "CylinderMaxDia")]
    public double ExtractionMax { get; set; } = 2.0;
    /// <summary>
    /// The length bounds take argument slots 4 and 5, after the diameter bounds in slots 2 and 3.
    /// </summary>
    [Input("Extraction minimum length.", 4, false, "0.25 in.", MappedArgument = "CylinderMinLength")]
    public double ExtractionMinLength { get; set; } = 0.25;
    [Input("Extraction maximum length.", 5, false, "5 in.", MappedArgument = "CylinderMaxLength")]
    public double ExtractionMaxLength { get; set; } = 5.0;
    
    public IN_ExtractMultipleCylindersFromCAD()
    {
    }

    /// <summary>
    /// These parameter defaults (3.0 and 10.0 for the maxima) are separate from the property
    /// initializers (2.0 and 5.0), so the starting bounds depend on which constructor runs.
    /// </summary>
    public IN_ExtractMultipleCylindersFromCAD(List<string> cadInputs, List<IN_CADSelectionDetails> faces, double extractMinDiameter = 0.25, double extractMaxDiameter = 3.0, double extractMinLength = 0.25, double extractMaxLength = 10.0) : base(cadInputs, faces)
    {
        ExtractionMin = extractMinDiameter;
        ExtractionMax = extractMaxDiameter;
        ExtractionMinLength = extractMinLength;
        ExtractionMaxLength = extractMaxLength;      
    }
}
