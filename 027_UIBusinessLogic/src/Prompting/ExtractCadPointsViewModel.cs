/*
 * Holds the points picked by ExtractCadPointsStep, one per step, each pairing the point's view
 * model with the CAD selection it came from. Added points are coloured fuchsia, made unselectable
 * and shown through the target pane's object filter, and removing a step's point takes it back
 * out. CleanUp hides all points at once but keeps them in the dictionary. It also sets a flag, so
 * a later RemovePoint for a step with no point re-shows them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using IGraphicsPane = GARSALIA.GraphicsPanes.IGraphicsPane;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Clicking on a CAD point to extract a construction for further CAD fitting.
    /// </summary>
    public class ExtractCadPointsViewModel
    {
        private readonly IFacade _facade;
        private readonly IGraphicsPane _targetGraphicsPane;

        /// <summary>
        /// Builds a new set from the current keys on every read.
        /// </summary>
        public HashSet<SelectionStep> AssociatedSteps => new(PointVms.Keys);

        /// <summary>
        /// Keyed by the step that picked the point; Dictionary.Add throws if the same step adds a
        /// second point.
        /// </summary>
        public readonly Dictionary<SelectionStep, (PointToyBaseViewModel ptVm, CadComponentSelection Cadselection)> PointVms = new();
        private bool _isCleanedUp; // applies to all point vms

        public ExtractCadPointsViewModel(IFacade facade, IGraphicsPane targetGraphicsPane)
        {
            _facade = facade;
            _targetGraphicsPane = targetGraphicsPane;
        }

        public void AddPoint(CadComponentSelection cadSelection, ExtractCadPointsStep step)
        {
            // Only the first extracted toy is used; if extraction yields none, nothing is recorded
            // or shown.
            var cadPoint = CadOperations.CreatePhysicalToysFromCadExtraction(_facade, cadSelection.Yield(), step.ExtractionMode).FirstOrDefault();
            if (cadPoint != null)
            {
                // The toy goes into the picking step's own ghosting exclusions, so RemovePoint can
                // take it out of that same step's set.
                step.ToysToExcludeFromGhosting.Add(cadPoint);
                cadPoint.ObjectColor = Color.Fuchsia;
                cadPoint.WasExtractedFromCad = true;
                var cadVm = (PointToyBaseViewModel)ToyViewModelFactory.CreateNewToyVm(cadPoint, _facade);
                cadVm.IsSelectable = false;
                cadVm.UsingSpecialColor = false;
                PointVms.Add(step, (cadVm, cadSelection));
                _targetGraphicsPane.AddToObjectFilter(cadVm.Yield());
            }
        }

        public void RemovePoint(SelectionStep step)
        {
            if (PointVms.ContainsKey(step))
            {
                var vm = PointVms[step];
                // Removing the entry and the graphics together keeps the dictionary and the pane
                // in step.
                PointVms.Remove(step);
                step.ToysToExcludeFromGhosting.Remove(vm.ptVm.Toy);
                _targetGraphicsPane.RemoveGraphicsForObjects(vm.ptVm.Yield());
            }
            else if (_isCleanedUp)
            {
                // Reached when undoing a step that has no point after CleanUp; the flag is cleared
                // so the points are recoloured and re-shown only once.
                _isCleanedUp = false;
                PointVms.Values.ForEach(vm => vm.ptVm.Toy.ObjectColor = Color.Fuchsia);
                _targetGraphicsPane.AddToObjectFilter(PointVms.Values.Select(v => v.ptVm));
            }
        }

        public void CleanUp()
        {
            _isCleanedUp = true;
            // Only the graphics are removed, and PointVms keeps every entry so the step can still
            // read the toys afterwards.
            _targetGraphicsPane.RemoveGraphicsForObjects(PointVms.Values.Select(v => v.ptVm));
        }
    }
}
