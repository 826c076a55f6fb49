/*
 * Holds the selected point indices of one cloud and can reduce them to a single best point. When
 * the settings enable it and the cloud stores directions, the constructor drops every point whose
 * direction is too far from the reversed camera view. The best index is cached in _bestIndex.
 * GetBestIndex fills the cache lazily from the first selection ray, or from the point nearest the
 * selection's centroid when that ray is null. InvertSelection resets the cache so it is computed
 * again.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic;

public class CloudSelection : IndexBasedComponentSelection, ICloudSelection
{
    /// <summary>
    /// A value of -1 means the best point is not computed yet or none exists; ReduceToBestPoint,
    /// SelectedPoint and SelectedPointNormal all read this cache.
    /// </summary>
    private int _bestIndex = -1;

    public CloudSelection(Cloud cloud, List<int> indices, NVector3f camDirection, List<Ray> selectionRays) : base(cloud, indices, selectionRays)
    {
        if (ApplicationSettings.Instance.FilterSelectionBasedOnViewDirection && camDirection.IsValid() && cloud.Metadata.HasFlag(CloudMetadata.ContainsDirections))
        {
            var transform = !cloud.Transform;
            // The camera direction is rotated with the `!` of the cloud transform and then
            // reversed, so it can be compared with the per-point directions, which are read in the
            // cloud frame.
            camDirection = transform.MultiplyRot(camDirection).Reverse();
            // The read lock is held for as long as the cloud's direction array is used by
            // reference.
            using (new ScopedReadLock(cloud.GetLockObject()))
            {
                var cloudDirs = cloud.GetAllDirectionsInCloudFrameAsReference();
                var angThreshold = ApplicationSettings.Instance.SelectionAngleFilterThreshold;
                try
                {
                    // A point is kept only if its angle to the reversed view direction is at most
                    // the settings threshold; an angle exactly equal to the threshold is kept.
                    SelectedIndices.RemoveWhere(idx => cloudDirs[idx].AngleBetween(camDirection) > angThreshold);
                }
                catch
                {
                    // If filtering throws for any reason, the selection becomes empty rather than
                    // staying partially filtered.
                    SelectedIndices.Clear();
                }
            }
        }
    }

    public Cloud Cloud => (Cloud)Toy;

    public List<NVector3> SelectedPointsInCloudFrame => Cloud.GetPointsInCloudFrame(SelectedIndices);

    public List<NVector3> SelectedPointsInWorld => Cloud.GetPointsInWorldFrame(SelectedIndices);

    private List<NVector3f> SelectedDirectionsInWorld => Cloud.GetDirectionsInWorldFrame(SelectedIndices);
    

    public void InvertSelection(IFacade facade)
    {
        var vm = (CloudViewModel)facade.ViewModelManager.ViewModelForToy(Cloud);
        // Without a view model for the cloud, the selection is left unchanged.
        if (vm == null) return;
        // In boundary-only render mode the inversion uses only the boundary indices, otherwise
        // every index; e.g. all {0..4} minus selected {1,3} gives {0,2,4}.
        var newSelection = new GarsaliaThreadSafeHashSet<int>(vm.BoundaryMode == CloudViewModel.BoundaryRenderMode.Only ? Cloud.GetAllBoundaryIndices() : Cloud.GetAllIndices());
        newSelection.ExceptWith(SelectedIndices);
        SelectedIndices = newSelection;
        _bestIndex = -1;
    }

    public void ReduceToBestPoint()
    {
        // A selection that already has one point is kept as it is, and the cache is not touched.
        if (SelectedIndices.Count == 1) return;
        _bestIndex = GetBestIndex();
        // An empty selection yields -1 and is left untouched.
        if (_bestIndex < 0) return;
        SelectedIndices.Clear();
        SelectedIndices.Add(_bestIndex);
    }

    private int GetBestIndex()
    {
        if (_bestIndex < 0)
        {
            if (!SelectedIndices.Any()) return -1;
            var ray = SelectionRaysInWorld[0];
            if (ray != null)
            {
                // Picks the selected index nearest to the start of the first selection ray.
                _bestIndex = Cloud.GetClosestIndexToStartOfWorldRay(ray, SelectedIndices);
            }
            else
            {
                var selectedPoints = SelectedPointsInCloudFrame;
                var avgPoint = selectedPoints.Avg();
                var position = selectedPoints.FindClosestPoint(avgPoint, out _);
                // Maps the list position back to an index with ElementAt, which relies on the set
                // enumerating in the same order as the point list built from it.
                _bestIndex = position >= 0 ? SelectedIndices.ElementAt(position) : -1;
                
            }
        }
        return _bestIndex;
    }

    public NVector3 SelectedPoint
    {
        get
        {
            var i = GetBestIndex();
            // Returns NVector3.Invalid when there is no best point.
            return i >= 0 ? Cloud.GetPointInWorldFrameAtIndex(i) : NVector3.Invalid;
        }
    }

    public NVector3 SelectedPointNormal
    {
        get
        {
            // A cloud without stored directions has no normal to report.
            if (!Cloud.Metadata.HasFlag(CloudMetadata.ContainsDirections)) return NVector3.Invalid;
            var i = GetBestIndex();
            return i >= 0 ? Cloud.GetDirectionInWorldFrameAtIndex(i).ToNVector3() : NVector3.Invalid;
        }
    }
}
