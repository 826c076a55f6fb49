/*
 * Anchors the callout of a CAD toy by projecting a point onto the CAD model, and reports no
 * callout data. The point to project is the custom anchor taken into the model's frame. Without a
 * custom anchor it is the average vertex of a freshly tessellated mesh of the model. An invalid
 * CAD toy falls back to its transform's translation instead of Invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Framework;
using GARSALIA.CAD;
using GARSALIA.Meshing;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models
{
    public class CadToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public CadToyCalloutInformation(CadToyViewModel provider) : base(provider, "CalloutNone")
        {

        }

        public override bool HasCalloutData => false;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var cad = this.ToyVm.GetToy() as CADToy;

            if (!cad.Valid)
                return cad.Transform.GetTranslation();

            NVector3 pointInTool;
            if (customAnchor.IsValid())
            {
                // The world anchor is taken into the model's frame before projection. Both branches
                // feed ProjectPoint a point in that frame.
                pointInTool = cad.Transform.Inverse() * customAnchor;
            }
            else
            {
                var units = cad.GetMetrologyBuilding().Converter.BuildingUnits;
                // The tessellation is rebuilt on every call that has no custom anchor. It uses the
                // building's units and default parameters, and serves only to give a vertex
                // average.
                var mesh = cad.Model.CreateMeshFromCADTessellation(units, new CADTessellationParams(), false,
                    IntPtr.Zero, out _, true, out _);
                // A missing mesh, or one with no vertices, gives Invalid because no average point
                // exists.
                if (mesh == null)
                    return NVector3.Invalid;
                var vertices = mesh.Vertices.ToList();
                if (!vertices.Any())
                    return NVector3.Invalid;
                pointInTool = vertices.Avg();
            }
            // A null projection result becomes Invalid; a projected point is taken back to world.
            var projected = cad.ProjectPoint(pointInTool);
            return projected != null ? cad.Transform * projected.point : NVector3.Invalid;
        }
    }
}
