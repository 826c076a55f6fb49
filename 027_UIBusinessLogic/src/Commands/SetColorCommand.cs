/*
 * Applies one color to a set of colorable toys with undo and redo, and refuses to run while any of
 * them is locked. The constructor fills a map from each toy to a placeholder. Do replaces that map
 * with only the toys whose color differs from the new one. SwapColors then trades each toy's
 * current color with the stored one, so one swap serves Do, Undo and Redo. After every swap,
 * OnColorChanged gathers the affected view models, redraws the changed ones and asks the facade to
 * refresh them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using GARSALIA.GraphicsPanes;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Set color command
    /// Undo - reset colors
    /// Redo - DO again
    /// </summary>
    public class SetColorCommand : CommandBase
    {
        #region Properties

        /// <summary>
        /// Holds the color each toy gets on the next swap. Before Do it holds Transparent
        /// placeholders, and after each swap it holds the color the toy had just before.
        /// </summary>
        public Dictionary<IObjectColor, Color> OtherColors { get; private set; }

        public Color NewColor { get; }

        #endregion Properties

        public SetColorCommand(IFacade facade, List<IObjectColor> toysToChangeColor, Color newColor) :
            base(facade)
        {
            // ToDictionary throws if the same toy appears twice in the list.
            this.OtherColors = toysToChangeColor.ToDictionary(t => t, t => Color.Transparent);
            this.NewColor = newColor;
        }

        public override Exception CanExecuteException
        {
            get
            {
                // Every entry is cast to Toy, so a colorable that is not a Toy throws here.
                if (this.OtherColors.Keys.Any(t => ((Toy)t).Locked))
                {
                    return new CommandFailureException(CommandStrings
                        .CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            var newOtherColors = new Dictionary<IObjectColor, Color>();
            foreach (KeyValuePair<IObjectColor, Color> kvp in this.OtherColors)
            {
                IObjectColor colorable = kvp.Key;
                // Example: toys colored red, blue and blue with NewColor blue. Only the red toy is
                // kept, so Undo never touches the two that were already blue.
                if (colorable.ObjectColor != this.NewColor)
                {
                    newOtherColors.Add(colorable, this.NewColor);
                }
            }

            if (!newOtherColors.Any())
            {
                // When every toy already has the color, nothing changes and the command is marked
                // not undoable.
                this.CanUndo = false;
                return;
            }

            this.OtherColors = newOtherColors;
            this.SwapColors();
        }

        public override void Undo()
        {
            this.SwapColors();
        }

        public override void Redo()
        {
            this.SwapColors();
        }

        private void SwapColors()
        {
            // The keys are copied because the loop writes values back into the same dictionary.
            List<IObjectColor> changedColorables = this.OtherColors.Keys.ToList();
            foreach (var colorable in changedColorables)
            {
                // Trace: a red toy with NewColor blue. Do sets it blue and stores red; Undo sets
                // red and stores blue; Redo sets blue again.
                Color undoColor = colorable.ObjectColor;
                Color redoColor = this.OtherColors[colorable];

                colorable.ObjectColor = redoColor;
                this.OtherColors[colorable] = undoColor;
            }

            OnColorChanged(this.Facade, changedColorables);
        }

        /// <summary>
        /// This is static and public, so it can refresh any list of colorables, not only this
        /// command's own.
        /// </summary>
        public static void OnColorChanged(IFacade facade,
            IReadOnlyList<IObjectColor> changedColorables)
        {
            List<IToyViewModel> changedViewModels = new List<IToyViewModel>();
            List<IToyViewModel> changedConstructionViewModels = new List<IToyViewModel>();
            foreach (IObjectColor colorable in changedColorables)
            {
                Toy changedToy = (Toy)colorable;
                IToyViewModel changedVm = facade.ViewModelManager.ViewModelForToy(changedToy);
                if (changedVm != null)
                {
                    changedViewModels.Add(changedVm);
                }

                // A physical toy that serves as nominal or actual for a construction also has the
                // construction's view model refreshed. The else branch only runs for toys that do
                // not match this case.
                if (changedToy is PhysicalToy pt &&
                    pt.GetConstructionForWhichIAmTheNominalOrActual() is { } tol)
                {
                    IToyViewModel constructionVm = facade.ViewModelManager.ViewModelForToy(tol);
                    if (constructionVm != null)
                    {
                        changedConstructionViewModels.Add(constructionVm);
                    }
                }
                else if (changedToy is PointGroupToy group)
                {
                    HashSet<PointToy> hs = group.GetChildToysOfTypeAndDrillContainers<PointToy>();
                    // The child view models are cast to PointToyViewModel, and missing ones are
                    // filtered out.
                    changedViewModels.AddRange(hs.Select(childPt =>
                        (PointToyViewModel)facade.ViewModelManager
                            .ViewModelForToy(childPt)).Where(vm => vm != null));
                }
            }

            // Only the changed toys' own view models are redrawn; construction view models are
            // refreshed but not redrawn.
            facade.GraphicsPaneMgr.UpdateGraphicsForObjects(changedViewModels, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            facade.RequestRefresh(changedViewModels);
            facade.RequestRefresh(changedConstructionViewModels);
        }

        public override string Description { get => CommandStrings.SetColorText; set { } }
    }
}
