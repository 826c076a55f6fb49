/*
 * Anchors a linear dimension's callout on the offset dimension line reported by its length label
 * drag helper. By default it uses the line's midpoint, otherwise the custom anchor's bounded,
 * end-snapping projection onto that line. The static GetAnchorPosition holds this logic and takes
 * the drag helper as an argument.
 */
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
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.Models
{
    public class LinearDimensionToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public LinearDimensionToyCalloutInformation(LinearDimensionToyViewModel vm)
            : base(vm, "CalloutLinearDimension")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            // The direct cast throws if the view model is not a LinearDimensionToyViewModel, while
            // a helper of any other type becomes null.
            var dragHelper =
                ((LinearDimensionToyViewModel)this.ToyVm).LabelManager.GetDragHelper((int)DimensionableCharacteristicID.LengthID) as
                    LengthLabelDragHelper;

            return GetAnchorPosition(customAnchor, dragHelper);
        }

        public static NVector3 GetAnchorPosition(NVector3 customAnchor, LengthLabelDragHelper dragHelper)
        {

            // The type pattern turns a null helper, a null line or a non-Line result into Invalid.
            if (dragHelper?.GetDimensionLineOffsetForLabel() is not Line offsetLine)
                return NVector3.Invalid;

            if (!customAnchor.IsValid())
                return offsetLine.GetMidPoint();

            return offsetLine.ProjectPointBoundedSnapToEnds(customAnchor);
        }
    }
}
