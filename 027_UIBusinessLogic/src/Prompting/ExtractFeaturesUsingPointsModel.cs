/*
 * Collects points, either clicked on CAD surfaces or given directly, one per selection step, and
 * refits geometry to all current points after every add or removal. The first MultiFit result
 * becomes a temporary preview feature in the filtered pane. MultiFit uses either its default
 * candidate types or the types passed to the constructor. Before display, the fit's normals are
 * turned to agree with the normal of the point just added or removed. CleanUp hides the points and
 * the preview, and a later RemovePoint for a step with no point shows them again. ProxyPhysicalToy
 * exposes the preview's toy, or null when the latest fit failed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using Prism.Events;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Prompting;

public class ExtractFeaturesUsingPointsModel
{
    /// <summary>
    /// Replaced on every refit and set to null when a fit produces no geometry.
    /// </summary>
    private IPhysicalToyViewModel _temporaryFeatureVm;
    public PhysicalToy ProxyPhysicalToy => (PhysicalToy)_temporaryFeatureVm?.GetToy();

    private readonly Dictionary<SelectionStep, PointToyViewModel> _pointVms = new();
    /// <summary>
    /// Rebuilt from the dictionary on every read, so each fit sees exactly the points present at
    /// that moment.
    /// </summary>
    public List<NVector3> Points => _pointVms.Values.Select(p => p.Toy.Point).ToList();

    private readonly IFacade _facade;
    private readonly IGraphicsPane _filteredGraphicsPane;
    /// <summary>
    /// Null means MultiFit chooses from its own default candidate types.
    /// </summary>
    private readonly List<GeometryBase> _explicitTypesToFit;

    public HashSet<SelectionStep> AssociatedSteps => new(_pointVms.Keys);

    public ExtractFeaturesUsingPointsModel(IFacade facade, IGraphicsPane filteredPane, List<GeometryBase> typesToFit = null)
    {
        _facade = facade;
        _filteredGraphicsPane = filteredPane;
        _explicitTypesToFit = typesToFit;
    }

    public void AddPoint(CadComponentSelection cadSelection, SelectionStep step)
    {
        // Always extracts surface points; if the first extracted toy is not a PointToy, nothing is
        // added.
        var cadPoints = CadOperations.CreatePhysicalToysFromCadExtraction(_facade, cadSelection.Yield().ToList(), CadExtractionMode.SurfacePoints);
        if (cadPoints.Any())
        {
            var cadPoint = cadPoints.First();
            if (cadPoint is PointToy point)
            {
                AddPoint(point, step);
            }
        }
    }

    public void AddPoint(PointToy point, SelectionStep step)
    {
        step.ToysToExcludeFromGhosting.Add(point);
        point.ObjectColor = Color.Fuchsia;
        point.WasExtractedFromCad = true;
        var cadVm = (PointToyViewModel)ToyViewModelFactory.CreateNewToyVm(point, _facade);
        cadVm.IsSelectable = false;
        cadVm.UsingSpecialColor = false;
        _filteredGraphicsPane.AddToObjectFilter(cadVm.Yield());
        // The point is stored before the fit so that Points already includes it.
        _pointVms.Add(step, cadVm);
        // Passing false lets a failed fit raise an error toast when points are added.
        DoFitAndUpdateGraphics(step, point, false);
    }

    private void DoFitAndUpdateGraphics(SelectionStep step, PointToy clickedPointOnCad, bool suppressFitErrorToast)
    {
        // The previous preview leaves the filter before any new one is made, so at most one
        // preview is shown.
        _filteredGraphicsPane.RemoveFromObjectFilter(_temporaryFeatureVm.Yield());
        var fitResults = _explicitTypesToFit == null ? new MultiFit(Points).RunFits() : new MultiFit(Points, _explicitTypesToFit).RunFits();
        _temporaryFeatureVm = null;
        var fit = fitResults.FirstOrDefault()?.fittedGeometry;
        if (fit != null)
        {
            // Use the clicked point normal as rough guide for inward/outward pointing normals of the fitted feature
            var userClickNormal = clickedPointOnCad?.Normal ?? NVector3.Invalid;
            // The clicked normal serves as the guide, and lines are never reoriented.
            if (userClickNormal.IsValid() && fit is not Line)
            {
                // A plane facing away from the click is reversed. For example, a plane direction
                // of (0,0,1) and a click normal of (0,0,-1) give a dot of -1, so the plane is
                // reversed.
                if (fit is IPlanar planar && planar.GetPlane().GetDirection().Dot(ref userClickNormal) < 0)
                    planar.ReverseNormalDirection();

                var normalAtClick = fit.ProjectPoint(clickedPointOnCad.Point).normal;
                // Projects the clicked point onto the fit; if the surface normal there opposes the
                // click normal, the listed shape types flip their inward-normal flag, and other
                // types are left as they are.
                if (normalAtClick.Dot(ref userClickNormal) < 0)
                {
                    switch (fit)
                    {
                        case Circle circle:
                            circle.InwardPositiveNormals = !circle.InwardPositiveNormals;
                            break;
                        case Ellipse ellipse:
                            ellipse.InwardPositiveNormals = !ellipse.InwardPositiveNormals;
                            break;
                        case Slot slot:
                            slot.InwardPositiveNormals = !slot.InwardPositiveNormals;
                            break;
                        case Sphere sphere:
                            sphere.InwardPositiveNormals = !sphere.InwardPositiveNormals;
                            break;
                        case Cylinder cylinder:
                            cylinder.InwardPositiveNormals = !cylinder.InwardPositiveNormals;
                            break;
                        case Paraboloid paraboloid:
                            paraboloid.InwardPositiveNormals = !paraboloid.InwardPositiveNormals;
                            break;
                        case Cone cone:
                            cone.InwardPositiveNormals = !cone.InwardPositiveNormals;
                            break;
                        case Torus torus:
                            torus.InwardPositiveNormals = !torus.InwardPositiveNormals;
                            break;
                    }
                }
            }
            var typedPhysicalToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(fit);
            SetPhysicalToyColor(typedPhysicalToy);
            typedPhysicalToy.WasExtractedFromCad = true;
            // The preview is excluded from ghosting on the step that triggered this fit;
            // RemovePoint takes it out of the removed step's set.
            step.ToysToExcludeFromGhosting.Add(typedPhysicalToy);
            _temporaryFeatureVm = ToyViewModelFactory.CreateNewToyVm(typedPhysicalToy, _facade) as IPhysicalToyViewModel;
            _temporaryFeatureVm.VisibilityState = VisibilityState.FilterHidden;
            _temporaryFeatureVm.IsSelectable = false;
            _temporaryFeatureVm.UsingSpecialColor = false;
            _filteredGraphicsPane.AddToObjectFilter(_temporaryFeatureVm.Yield());
        }
        else
        {
            // The toast appears only with more than two points and without suppression, so a
            // failure with two points, or any failure on removal, stays silent.
            if (Points.Count > 2 && !suppressFitErrorToast)
            {
                var toastVm = new ShowToastPayload(PropertyStrings.UnableToFitToCurrentPoints, ToastSeverity.Error);
                // If there is no container or no event aggregator, the toast is skipped.
                var ea = IoC.Current?.Container.GetInstance<IEventAggregator>();
                ea?.GetEvent<ShowToastEvent>().Publish(toastVm);
            }
        }
    }

    public void RemovePoint(SelectionStep step)
    {
        if (_pointVms.ContainsKey(step))
        {
            var vm = _pointVms[step];
            _pointVms.Remove(step);
            step.ToysToExcludeFromGhosting.Remove(vm.Toy);
            _filteredGraphicsPane.RemoveFromObjectFilter(vm.Yield());
            if (_temporaryFeatureVm != null)
            {
                // Drops the old preview from this step's exclusions before the refit adds the new
                // preview to the same step.
                step.ToysToExcludeFromGhosting.Remove(_temporaryFeatureVm.GetToy());
            }
            // The removed point's normal guides the orientation of the refit, and true suppresses
            // the error toast.
            DoFitAndUpdateGraphics(step, (PointToy)vm.Toy, true);
        }
        else if (_temporaryFeatureVm != null && _isCleanedUp)
        {
            _isCleanedUp = false;
            SetPhysicalToyColor(_temporaryFeatureVm.GetToy() as PhysicalToy);
            var allVms = _pointVms.Values.Concat(_temporaryFeatureVm.Yield()).ToList();
            _filteredGraphicsPane.AddToObjectFilter(allVms);
        }
    }

    private static void SetPhysicalToyColor(IObjectColor colorableToy)
    {
        if (colorableToy != null)
        {
            // Planar toys and line toys get solid chartreuse, and every other toy gets chartreuse
            // at alpha 125 of 255.
            colorableToy.ObjectColor = colorableToy is IPlanar or LineToy
                ? Color.Chartreuse
                : Color.FromArgb(125, Color.Chartreuse);
        }
    }

    private bool _isCleanedUp;

    public void CleanUp()
    {
        // When no filtered pane was given, the facade's graphics pane manager removes the graphics
        // instead.
        var allVms = _pointVms.Values.Concat(_temporaryFeatureVm.Yield()).ToList();
        if (_filteredGraphicsPane != null)
        {
            _filteredGraphicsPane.RemoveFromObjectFilter(allVms);
        }
        else
        {
            _facade.GraphicsPaneMgr.RemoveGraphicsForObjects(allVms);
        }
        // Set after hiding, so RemovePoint knows to restore the graphics rather than remove a
        // point.
        _isCleanedUp = true;
    }
}
