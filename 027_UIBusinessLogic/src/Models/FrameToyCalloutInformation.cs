/*
 * Anchors a frame toy's callout at the frame's origin, which is the translation of its transform,
 * and forbids moving the anchor. Invalid frames or empty option lists give Invalid.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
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
    public class FrameToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public FrameToyCalloutInformation(FrameToyViewModel vm)
            : base(vm, "CalloutFrame")
        {

        }

        /// <summary>
        /// Because repositioning is off, the custom anchor passed to ComputeAnchorPosition is not
        /// used.
        /// </summary>
        public override bool CanAnchorPointBeRepositioned => false;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var frameToy = this.ToyVm.GetToy() as FrameToy;
            if (!frameToy.Valid)
                return NVector3.Invalid;

            // The same point is returned on every call with a valid frame and at least one option.
            return frameToy.Transform.GetTranslation();
        }
    }
}
