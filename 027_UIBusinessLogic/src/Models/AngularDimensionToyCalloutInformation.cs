/*
 * Computes the callout anchor for a single angular dimension toy, choosing the geometry by the
 * type of the view model's first dimensionable characteristic. A length characteristic goes
 * through a LengthLabelDragHelper and the linear dimension's anchor routine. An angle
 * characteristic places the anchor on an arc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class AngularDimensionToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public AngularDimensionToyCalloutInformation(AngularDimensionToyViewModel vm) : base(vm, "CalloutAngularDimension")
        {
        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
            {
                return NVector3.Invalid;
            }

            var dim = (AngularDimensionToy)ToyVm.GetToy();
            // The nominal is preferred, and the actual is used only when the nominal is null; with
            // neither, there is no anchor.
            var actDim = dim.Nominal ?? dim.Actual;

            if (actDim == null)
            {
                return NVector3.Invalid;
            }

            var vm = (AngularDimensionToyViewModel) ToyVm;
            // First() throws if GetDimensions returns nothing, and only the first characteristic
            // decides the anchor.
            var dto = vm.GetDimensions().First();
            var cdto = dto as DimensionableCharacteristicLength;
            if (cdto != null)
            {
                var helper = new LengthLabelDragHelper(vm.Facade, dim, (int)cdto.ID, cdto);
                return LinearDimensionToyCalloutInformation.GetAnchorPosition(customAnchor, helper);
            }

            var cdta = dto as DimensionableCharacteristicAngle;
            if (cdta != null)
            {
                if (!customAnchor.IsValid())
                {
                    // The default anchor sits at the characteristic's radius and at half of
                    // EndAngle minus StartAngle, mapped through its frame; for example, start 30
                    // and end 90 give an angle of 30.
                    return cdta.Frame*new NVectorCylindric(cdta.Radius, (cdta.EndAngle - cdta.StartAngle)*0.5, 0).GetCartesian();
                }


                // A custom anchor is projected onto an arc that uses the characteristic's radius
                // but the dimension's transform and span, and it snaps to an end of the span.
                double d = cdta.Radius;
                var assoc = new Arc() {Radius = d};
                assoc.Frame = actDim.Transform;
                assoc.SpanDeg = actDim.SpanDeg;
                return assoc.ProjectPointBoundedSnapToEnds(customAnchor).point;
            }

            // Characteristics other than length or angle throw.
            throw new ArgumentOutOfRangeException();
        }

    }
}
