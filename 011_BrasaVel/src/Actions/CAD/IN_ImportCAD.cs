/*
 * Script command that imports a CAD file into the document, optionally under an existing parent
 * cubby, and reports the imported models. The file path is parsed and checked against the CAD
 * importer before the parent is resolved, and then both go into an add command. After the command
 * runs, the shape of the results depends on the Preserve CAD Hierarchy application setting, and
 * the first item is also exposed on its own.
 */
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using UI.BusinessLogic;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments.Interface;

using GARSALIA.Logging;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;

namespace BrasaVel.Actions.CAD;

[Category("CAD")]
[ExposeToScripting(Description = "Imports a CAD file.")]
public class IN_ImportCAD : ScriptingCommandWithFacade<AddCadFileCommand>
{
    [Input("The absolute file path to CAD file.", 0, true, "", "CadFilePath")]
    public string FilePath { get; set; }
    
    [Input("Autoscale graphics after adding CAD.", 1, false, "True")]
    public bool AutoscaleAfterAdd { get; set; } = true;

    [CanBeNull]
    [CubbyInput("CAD Parent.", "Parent \"{0}\" not found.", 2, false, "None")]
    public string Parent { get; set; }
    
    [Output("Resultant CAD items.  If Preserve CAD Hierarchy setting is on (True), first imported CAD item is returned.")]
    public IN_Data CADItem { get; private set; }
    
    [Output("Resultant CAD items.  If Preserve CAD Hierarchy setting is on (True), list of imported CAD models is returned.")]
    public List<IN_Data> CADItems { get; private set; }

    public IN_ImportCAD()
    {
        
    }
    /// <summary>
    /// The defaults mirror the input defaults: autoscale on and a null parent.
    /// </summary>
    public IN_ImportCAD(string filePath, bool automaticallyAutoScale = true, string CADParent = null)
    {
        FilePath = filePath;
        AutoscaleAfterAdd = automaticallyAutoScale;
        Parent = CADParent;
    }

    protected override AddCadFileCommand OnGetCommandFromThis()
    {
        InputValidator.Parse(() => FilePath, out string newFilePath);
        
        // Support is checked before the parent is resolved, so an unsupported file fails before
        // any parent lookup. The check reads the FilePath property directly.
        if (!ProviderStubHub.CADImporter.FileIsSupported(FilePath))
        {
            throw new ScriptCommandException("Unsupported CAD file or path.",ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        
        InputValidator.Parse(() => Parent, out Cubby parentFound);
        
        return new AddCadFileCommand(CurrentFacade, newFilePath, AutoscaleAfterAdd, parentFound);
    }

    protected override void HarvestResults()
    {
        WaitForChanges();
        
        if (ApplicationSettings.Instance.PreserveCadHierarchy)
        {
            // With hierarchy preserved, every imported model is returned. If NewCadToys is null,
            // the list is empty and CADItem below is left null.
            CADItems = _command.NewCadToys?.Select(c => c.Wrap(CurrentFacade))?.ToList() ?? [];
        }
        else
        {
            // Without hierarchy, the list always holds one entry: the first new toy wrapped, or
            // null when NewCadToys is null. First throws if the collection exists but is empty.
            CADItems = [_command.NewCadToys?.First().Wrap(CurrentFacade)];
        }
        
        CADItem = CADItems.FirstOrDefault();
    }
    
    [ScriptableMethod("Returns true/false if Cad file path is supported.")]
    public bool IsSupportedCADFile(string filePath = null)
    {
        // A non-blank argument wins; otherwise the command's own FilePath is tested. If both are
        // blank, the call fails instead of returning false.
        var filePathToUse = string.IsNullOrWhiteSpace(filePath) ? FilePath : filePath;

        if (string.IsNullOrWhiteSpace(filePathToUse))
        {
            throw new ScriptCommandException("Set FilePath argument for IN_ImportCAD or provide file path to method.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        return ProviderStubHub.CADImporter.FileIsSupported(filePathToUse);
    }
}
