/*
 * Draws a bounded plane toy either as one mesh entity or as one plane entity per boundary loop,
 * held in slots keyed by EntityId. When the view model is outlined, the mesh case builds a
 * separate list of highlighted, non-hit-testable boundary planes. The analytic case instead
 * highlights its own plane entities. Every entity in the set is updated at the end, then the base
 * translator and the dimension update run.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class PlaneToyViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(PlaneToyViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (PlaneToyViewModel)obj;
        var toy = vm.Toy;

        if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet))
            return;

        if (toy.GraphicalMesh != null)
        {
            // The mesh lives in the Plane slot, the same slot the analytic branch uses as a list.
            var gfx = gfxSet.GetOrCreateEntity((int)EntityId.Plane, gPro.AddMesh);
            ((IGraphicsMesh)gfx).SetMesh(toy.GraphicalMesh);

            GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
            GiveEntityNormalToySettings(toy, vm, gfx);
        }
        else
        {
            // Analytic planes are rebuilt on every pass: old entities are removed and the list is
            // emptied, so a change in the number of boundaries leaves no stale planes.
            var planes = gfxSet.GetOrAddEntityList((int)EntityId.Plane);

            foreach (var gfxObj in planes)
                gfxObj.Remove();
            planes.Clear();

            var plane = toy.BoundedPlaneGeom;
            if (plane.BoundingXYSetsInPlaneFrame != null)
            {
                foreach (var boundary in plane.BoundingXYSetsInPlaneFrame)
                {
                    // Each boundary loop is copied into a new list of points before it is given to
                    // its own plane entity.
                    var thisBoundary = new List<NVector3>(boundary.Count);
                    boundary.ForEach(pt => thisBoundary.Add(pt));

                    var gfxPlane = gPro.AddPlane();
                    gfxPlane.Frame = plane.Frame;
                    gfxPlane.BoundingPoints = thisBoundary;
                    planes.Add(gfxPlane);

                    GiveEntityNormalPhysicalToySettings(toy, vm, gfxPlane);
                    GiveEntityNormalToySettings(toy, vm, gfxPlane);
                }
            }
        }

        var outlines = gfxSet.GetEntityList((int)EntityId.Outline);
        if (vm.IsOutlined)
        {
            if (toy.GraphicalMesh != null)
            {
                // Mesh outlines are built only when the list is missing or empty; an existing
                // outline list is kept as is on later passes.
                if (outlines == null || outlines.Count == 0)
                {
                    outlines = gfxSet.GetOrAddEntityList((int)EntityId.Outline);
                    var plane = toy.BoundedPlaneGeom;
                    if (plane.BoundingXYSetsInPlaneFrame != null)
                    {
                        foreach (var boundary in plane.BoundingXYSetsInPlaneFrame)
                        {
                            var thisBoundary = new List<NVector3>(boundary.Count);
                            boundary.ForEach(pt => thisBoundary.Add(pt));

                            var gfxPlane = gPro.AddPlane();
                            gfxPlane.Frame = plane.Frame;
                            gfxPlane.BoundingPoints = thisBoundary;

                            // Outline planes use the toy's colour but are highlighted and not
                            // hit-testable, so picks go to the mesh.
                            SetColorOnGraphics(toy, gfxPlane, vm);

                            gfxPlane.Highlighted = true;
                            gfxPlane.HitTestable = false;
                            gfxPlane.Update();

                            outlines.Add(gfxPlane);
                        }
                    }
                }
            }
            else
            {
                // Without a mesh, the plane entities themselves carry the outline by being
                // highlighted.
                var planes = gfxSet.GetOrAddEntityList((int)EntityId.Plane);
                foreach (var gfxPlane in planes)
                    gfxPlane.Highlighted = true;
            }
        }
        else if (toy.GraphicalMesh != null && outlines != null)
        {
            foreach (var outline in outlines)
                outline.Remove();
            outlines.Clear();
            // Emptying the slot makes the next outlined pass find no outline list and build it
            // again.
            gfxSet.SetEntity((int)EntityId.Outline, null);
        }

        // A single Update pass covers the mesh, the planes and the outlines, none of which were
        // all updated above.
        foreach (var gfxPlane in gfxSet.GetAllEntities())
            gfxPlane.Update();

        base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }

    /// <summary>
    /// Slot ids for the set's entities; Plane holds either the mesh or the list of analytic planes.
    /// </summary>
    private enum EntityId
    {
        Plane,
        Outline
    }
}
