/*
 * Keeps a retired script command name resolvable. The class adds nothing and inherits every input,
 * output and mapping step from the holes command, which its deprecation attribute names as the
 * fallback. It is hidden from the script editor UI.
 */
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Settings.Base;
using UI.Settings;
using System.Linq;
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
[Deprecated(type: DeprecationReason.Removed, since: "08/21/2023", fallback: nameof(IN_ExtractMultipleHolesFromCAD))]
[ExposeToScripting(HideFromUI = true, Description = "Extracts features from CAD of a specific type.  Hide from UI Script Editor.")]
public class IN_ExtractMultipleGeometriesFromCAD : IN_ExtractMultipleHolesFromCAD
{
    
}
