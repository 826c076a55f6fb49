/*
 * Scripting command that captures an application pane as a screenshot toy and can rename it and
 * save the image to disk. RunTask checks the target directory first and then parses Pane into a
 * PaneType; a name that does not parse makes the command do nothing. The Graphics pane is captured
 * after a fixed pause by AddScreenShotCommand alone. Other panes are captured on the UI dispatcher
 * once the building and graphics queues catch up, and the image is handed to the command. Renaming
 * and saving both use the command from whichever path ran, and the static Helper offers the
 * allowed panes for autocomplete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Managers;
using UI.Interfaces.Data;
using BrasaVel.Data;

namespace BrasaVel.Actions.Reporting;

/// <summary>
/// Take a screenshot of Inspire Pane, default is 3d Model pane
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Take a screenshot of Inspire dockable pane")]
public class IN_TakePaneScreenShot : ScriptingCommand
{
    /// <summary>
    /// Where is deferred, so validPaneTypes, declared further down, is read only when Helper
    /// enumerates, after all static initializers have run. The list is used only for autocomplete;
    /// RunTask accepts any name that parses to a PaneType.
    /// </summary>
    private static readonly IEnumerable<PaneType> _paneTypes = Enum.GetValues(typeof(PaneType)).OfType<PaneType>().Where(p => validPaneTypes.Contains(p));
    
    /// <summary>
    /// Gets / sets the pane name.
    /// </summary>
    [Input("Specifies the application pane type.", 0, false, "Graphics")]
    public string Pane { get; set; } = Enum.GetName(typeof(PaneType), PaneType.Graphics);

    /// <summary>
    /// Gets / sets the file name
    /// </summary>
    [Input("Save screenshot to Filename for export.", 1, false, "None")]
    public string FileName { get; set; }

    /// <summary>
    /// When blank, the screenshot keeps its default name and no rename command runs.
    /// </summary>
    [Input("Screenshot custom name.  Default name is 'ScreenShot' + screenshot instance number.", 2, false, "None")]
    public string ScreenShotName { get; set; }

    public IN_TakePaneScreenShot() { }
    /// <summary>
    /// Empty strings for fileName and screenShotName mean that no file is saved and no rename runs.
    /// </summary>
    public IN_TakePaneScreenShot(string pane = "Graphics", string fileName = "", string screenShotName = "")
    {
        Pane = pane;
        FileName = fileName;
        ScreenShotName = screenShotName;
    }

    /// <summary>
    /// Supplies entries only for the Pane input; any other property name gets null.
    /// </summary>
    [AutoComplete]
    public static AutoCompleteItems Helper(IFacade _, string propertyName)
    {
        switch (propertyName)
        {
            case "Pane":
                var panes = new AutoCompleteItem(typeof(PaneType));
                // Entries are sorted by enum name. string.Join with a single string returns that
                // string, so each description is the enum name passed through SplitTitleCase.
                panes.AddRange(_paneTypes.OrderBy(p => Enum.GetName(typeof(PaneType), p)).Select(p => new ValueDetail
                {
                    Value = Enum.GetName(typeof(PaneType), p),
                    Description = string.Join(" ", Enum.GetName(typeof(PaneType), p)).SplitTitleCase()
                }));
                return new AutoCompleteItems()
                {
                    panes,
                };
            default:
                return null;
        }
    }

    //the only valid pane types to screenshot
    private static List<PaneType> validPaneTypes = new List<PaneType>()
    {
        PaneType.Graphics,
        PaneType.ViewModel,
        PaneType.Tree,
        PaneType.Doc,
        PaneType.Plot3D,
    };

    protected override async Task RunTask()
    {
        //FilNamePath given, verify directory exists
        if (!string.IsNullOrWhiteSpace(FileName))
        {
            // The directory is the directory part of the path. A path with no directory part
            // refers to the current directory, so there is nothing to verify.
            var directory = global::System.IO.Path.GetDirectoryName(FileName);
            // This check runs before any capture, so a missing directory fails the command before
            // a screenshot toy is created.
            if (!string.IsNullOrEmpty(directory) && !global::System.IO.Directory.Exists(directory))
                throw new ScriptCommandException($"Directory \"{directory}\" does not exist.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // This TryParse overload is case-sensitive, and a name that fails to parse skips
        // everything below without an error.
        if (Enum.TryParse(Pane, out PaneType paneType))
        {
            // Resolved from the container on each run and used only on the non-graphics path.
            var uiDispatcher = IoC.Current.Container.GetInstance<IDispatcher>();
            // Held in a local so the dispatcher delegate uses the same facade as the rest of
            // RunTask.
            var currentFacade = CurrentFacade;

            AddScreenShotCommand createScreenShotCmd = null;
            global::System.Drawing.Image screenShot = null;
            
            //wait for queue to catch up, ui update to render, then screenshot the pane
            if (paneType.Equals(PaneType.Graphics))
            {
                // The pause lasts 1.5 seconds. On this path AddScreenShotCommand is built without
                // a PaneShot.
                await Task.Delay(1500);
                createScreenShotCmd = new AddScreenShotCommand(currentFacade);
                RunSync(createScreenShotCmd); 
            }
            else //non-graphics panes
                uiDispatcher.BeginInvoke(
                    async () =>
                    {
                        // The building change queue is waited on first and then the graphics pane
                        // queue, and only after both is the pane captured.
                        currentFacade.WaitForBuildingChangeQueueToCatchUp();
                        currentFacade.GraphicsPaneMgr.WaitForQueueToCatchUp();
                        screenShot = IoC.Current.Container.GetInstance<IWorkspaceManager>().TakeScreenshotOfPane(paneType);
                        createScreenShotCmd = new AddScreenShotCommand(currentFacade)
                        {
                            PaneShot = screenShot
                        };
                        RunSync(createScreenShotCmd); 
                    }).Wait();
            
            //user gave a name for screenshot, rename it
            if(!string.IsNullOrWhiteSpace(ScreenShotName) && createScreenShotCmd != null)
            {
                // NewToy is the screenshot toy created by whichever command ran above.
                var newScreenshot = createScreenShotCmd.NewToy;
                var renameCommand = new RenameToyCommand(currentFacade, newScreenshot, ScreenShotName, true);
                RunSync(renameCommand);
            }

            //save screenshot image
            if (!string.IsNullOrWhiteSpace(FileName) && createScreenShotCmd != null)
                createScreenShotCmd.PaneShot.Save(FileName);
        }
    }
}
