/*
 * Detaches toys being deleted from the visible and hidden toy sets of drawing view models, and
 * records per drawing which toys came from which set. Do checks every drawing graphical view model
 * against each deleted toy. Undo and Redo both go through Update, which either unions the recorded
 * toys back or removes them again. Each path ends by refreshing the graphics filter once per
 * affected view model.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands.DeletionImpacts
{
    public class DeletingToysReferencedByDrawingVisCommand : CommandBase
    {
        #region Properties
        /// <inheritdoc />
        public override Exception CanExecuteException { get { return null; } }
        #endregion

        #region Fields
        /// <summary>
        /// Copied to a list at construction, so later changes to the caller's set do not affect Do.
        /// </summary>
        private readonly List<Toy> _toysBeingDeleted;
        /// <summary>
        /// Drawing toy to the toys removed from its visible set; filled only by Do and replayed by
        /// Update.
        /// </summary>
        private readonly Dictionary<DrawingItemBase, HashSet<Toy>> _visToys = new Dictionary<DrawingItemBase, HashSet<Toy>>();
        /// <summary>
        /// Same as _visToys but for the hidden set.
        /// </summary>
        private readonly Dictionary<DrawingItemBase, HashSet<Toy>> _hiddenToys = new Dictionary<DrawingItemBase, HashSet<Toy>>();
        #endregion

        #region Constructors
        public DeletingToysReferencedByDrawingVisCommand(IFacade facade, HashSet<Toy> toysBeingDeleted) : base(facade)
        {
            _toysBeingDeleted = toysBeingDeleted.ToList();
        }
        #endregion

        #region CommandBase Implementations
        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            // A set, so a drawing that loses several toys is refreshed only once.
            var affectedDrawingVms = new HashSet<DrawingGraphicalBaseToyViewModel>();
            //Get all drawing graphical toys and their VMs, specifically if they reference the toys being deleted
            var drawingVms = Facade.ViewModelManager.AllToyViewModelsOfType<DrawingGraphicalBaseToyViewModel>().ToList();
            foreach (var toy in _toysBeingDeleted)
            {
                foreach (var drawingVm in drawingVms)
                {
                    // Visible is checked first; when a toy is found there, the hidden set of that
                    // drawing is not touched for that toy.
                    if (drawingVm.VisibleToys.Contains(toy))
                    {
                        var drawingToy = drawingVm.Toy;
                        // The per-drawing set is created lazily on the first toy removed from it.
                        if (!_visToys.ContainsKey(drawingToy))
                        {
                            _visToys[drawingToy] = new HashSet<Toy>();
                        }
                        _visToys[drawingToy].Add(toy);
                        drawingVm.VisibleToys.Remove(toy);
                        affectedDrawingVms.Add(drawingVm);
                    }
                    else if (drawingVm.HiddenToys.Contains(toy))
                    {
                        var drawingToy = drawingVm.Toy;
                        if (!_hiddenToys.ContainsKey(drawingToy))
                        {
                            _hiddenToys[drawingToy] = new HashSet<Toy>();
                        }
                        _hiddenToys[drawingToy].Add(toy);
                        drawingVm.HiddenToys.Remove(toy);
                        affectedDrawingVms.Add(drawingVm);
                    }
                }
            }
            // Filters are refreshed after all removals, not after each toy.
            UpdateDrawingGraphics(affectedDrawingVms);
        }

        /// <inheritdoc />
        public override void Undo()
        {
            Update(true);
        }

        /// <inheritdoc />
        public override void Redo()
        {
            Update(false);
        }

        /// <summary>
        /// true restores the recorded toys (Undo); false removes them again (Redo).
        /// </summary>
        private void Update(bool addBack)
        {
            var affectedDrawingVms = new HashSet<DrawingGraphicalBaseToyViewModel>();

            foreach (var vis in _visToys)
            {
                var drawingToy = vis.Key;
                // View models are found from the stored drawing toy, since only toys are kept as
                // keys.
                var drawingVm = (DrawingGraphicalBaseToyViewModel)Facade.ViewModelManager.ViewModelForToy(drawingToy);
                affectedDrawingVms.Add(drawingVm);
                if (addBack)
                {
                    // UnionWith adds only missing toys, so restoring twice adds no duplicates.
                    drawingVm.VisibleToys.UnionWith(vis.Value);
                }
                else
                {
                    // ExceptWith ignores toys that are already absent.
                    drawingVm.VisibleToys.ExceptWith(vis.Value);
                }
            }

            foreach (var hidden in _hiddenToys)
            {
                var drawingToy = hidden.Key;
                var drawingVm = (DrawingGraphicalBaseToyViewModel)Facade.ViewModelManager.ViewModelForToy(drawingToy);
                affectedDrawingVms.Add(drawingVm);
                if (addBack)
                {
                    drawingVm.HiddenToys.UnionWith(hidden.Value);
                }
                else
                {
                    drawingVm.HiddenToys.ExceptWith(hidden.Value);
                }
            }

            // Every drawing with a recorded entry is refreshed, whether it gained or lost toys.
            UpdateDrawingGraphics(affectedDrawingVms);
        }

        private void UpdateDrawingGraphics(HashSet<DrawingGraphicalBaseToyViewModel> affectedDrawingVms)
        {
            foreach (var drawingGraphicalToy in affectedDrawingVms)
            {
                // Re-applies each drawing's graphics filter after its visible or hidden toys
                // change.
                drawingGraphicalToy.UpdateGraphicsFilter();
            }
        }

        /// <inheritdoc />
        public sealed override string Description { get; set; }
        #endregion
    }
}
