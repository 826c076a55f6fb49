/*
 * Takes a screenshot through AddScreenShotCommand and exposes the result as NewSnapshot, which can
 * also be written to disk. The command is built from a name and the parent cubby's toy. After it
 * runs, HarvestResults waits for changes, wraps the first new cubby's toy, and saves it when a
 * path is given. Save can also be called from a script after Run.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Take a screenshot of the view window.")]
    [Deprecated(UI.BusinessLogic.Scripting.DeprecationReason.Replaced, "07/24/2023", DeprecationType.Soft, "IN_TakePaneScreenShot")]
    public class IN_TakeScreenShot : ScriptingCommandWithFacade<AddScreenShotCommand>
    {
        public IN_TakeScreenShot() { }

        public IN_TakeScreenShot(string screenShotName = null, string parent = null, bool saveShot = false, string saveFilePath = null)
        {
            Name = screenShotName;
            Parent = parent;
            SaveScreenShot = saveShot;
            SaveFilePath = saveFilePath;
        }

        [Input("The name for the screenshot.", 0, defaultBlankValue: "None")]
        public string Name { get; set; }

        [Input("Parent of the screenshot.", 1, defaultBlankValue: "None")]
        public string Parent { get; set; }

        [Input("Save screenshot", 2, defaultBlankValue: "False")]
        public bool SaveScreenShot { get; set; }

        [Input("Screenshot file path.", 3)]
        public string SaveFilePath { get; set; }


        /// <summary>
        /// The parent path is recorded only when the command's toy has a view model in the current
        /// facade; otherwise Parent keeps its earlier value.
        /// </summary>
        protected override void OnSetThisFromCommand(AddScreenShotCommand cmd)
        {
            Name = cmd.Name;
            if (cmd.Toy?.GetViewModel(CurrentFacade) != null)
            {
                Parent = cmd.Toy.GetPath();
            }
        }

        protected override AddScreenShotCommand OnGetCommandFromThis()
        {
            // Parent must resolve to a cubby before anything runs. FindCubby is called again below
            // to get the toy.
            if (FindCubby(Parent) == null) 
            {
                throw new ScriptCommandException($"Parent \"{Parent}\" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // When SaveScreenShot is true, a path is required. HarvestResults decides whether to
            // save only by whether SaveFilePath is non-blank.
            if (SaveScreenShot && string.IsNullOrWhiteSpace(SaveFilePath))
            {
                throw new ScriptCommandException($"SaveScreenShot set to True with no SaveFilePath.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            return new AddScreenShotCommand(CurrentFacade)
            {
                Name = Name,
                Toy = FindCubby(Parent)?.GetToy(),
            };
        }

        protected override void HarvestResults()
        {
            // Waits for changes first, so FirstNewCubbyCreated refers to the cubby this command
            // created.
            WaitForChanges();
            
            NewSnapshot = _command.FirstNewCubbyCreated.GetToy().Wrap(CurrentFacade);
            if (!string.IsNullOrWhiteSpace(SaveFilePath))
            {
                // A failed save only adds a warning; the action itself still succeeds.
                if (!Save())
                {
                    AddWarning($"Error saving screenshot at path {SaveFilePath}");
                }
            }
        }

        /// <summary>
        /// Snapshot taken.
        /// </summary>
        [Output("Snapshot created - set after Run().")]
        public IN_Data NewSnapshot { get; private set; }

        /// <summary>
        /// Save the snapshot to the SaveFilePath defined earlier.
        /// </summary>
        [ScriptableMethod("Save Snapshot to disk. Use after Run().")]
        public bool Save()
        {
            bool returnValue = false;
            ImageToy imageToy = NewSnapshot?.Object?.GetToy() as ImageToy;
            // Any exception thrown while saving the image is caught here, and Save then returns
            // false.
            try
            {
                imageToy?.TheImage.Save(SaveFilePath);
                returnValue = true;
            }
            catch (Exception)
            {
            }

            return returnValue;
        }
    }
}
