/*
 * Script command for extracting circle features from CAD. It only carries a diameter window. The
 * inherited holes command recognises an instance of this type and builds an extract command with
 * circle extraction turned on and these two bounds. Built without arguments, it keeps the
 * initializer defaults; the argument constructor overwrites both bounds.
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
[ExposeToScripting(Description = "Extracts multiple circle features from CAD.")]
public class IN_ExtractMultipleCirclesFromCAD : IN_ExtractMultipleHolesFromCAD
{
    [Input("Extraction minimum diameter.", 2, false, "0.25 in.", MappedArgument = "CircleMinDia")]
    public double ExtractionMin { get; set; } = 0.25;
    [Input("Extraction maximum diameter.", 3, false, "5 in.", MappedArgument = "CircleMaxDia")]
    public double ExtractionMax { get; set; } = 5.0;
    
    public IN_ExtractMultipleCirclesFromCAD()
    {
    }

    /// <summary>
    /// The holes command calls this with explicit bounds when it maps a circle extract command back
    /// into script form. A caller that omits the upper bound gets 2.0 here, not the 5.0
    /// initializer.
    /// </summary>
    public IN_ExtractMultipleCirclesFromCAD(List<string> cadModelInputs, List<IN_CADSelectionDetails> faces, double extractMinDiameter = 0.25, double extractMaxDiameter = 2.0) : base(cadModelInputs, faces)
    {
        ExtractionMin = extractMinDiameter;
        ExtractionMax = extractMaxDiameter;
    }
}
