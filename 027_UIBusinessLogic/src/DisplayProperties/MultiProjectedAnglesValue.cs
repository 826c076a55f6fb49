/*
 * Merges several projected-angle values into one three-component display value. DataSource takes
 * the first item's vector as the reference and returns an invalid vector when that reference is
 * invalid. Otherwise it sets one difference flag per component (RepresentsDifferentValues,
 * RepresentsDifferentValues2 and RepresentsDifferentValues3) whenever a valid item differs from
 * the reference within tolerance. The constructor assigns no command or change handler; it sets
 * only the label, the enabled and visibility checks and DataSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
public class MultiProjectedAnglesValue : ProjectedAnglesValue, IMultiValue
{
    public Func<IMultiPanel> Panel { get; }

    public MultiProjectedAnglesValue(IFacade facade, IEnumerable<ProjectedAnglesValue> valuesIn, IEnumerable<object> data, Func<IMultiPanel> panel)
    : base(facade, () => valuesIn.FirstOrDefault()?.Label, DisplayPropertyTooltip.None)
    {
        Panel = panel;
        IList<ProjectedAnglesValue> values = valuesIn as IList<ProjectedAnglesValue> ?? valuesIn.ToList();
        // First() throws on an empty list, so at least one item is required.
        ProjectedAnglesValue first = values.First();
        _labelFunc = () => first.Label;

        Func<NVector3> function = delegate
        {
            {
                // All three flags reset on every read, so an earlier mixed state does not carry
                // over.
                RepresentsDifferentValues3 = (RepresentsDifferentValues2 = (RepresentsDifferentValues = false));
                IEnumerable<NVector3> vectors = values.Select((ProjectedAnglesValue v) => v.DataSource());
                // If some item vectors are valid and others are invalid, all three components are
                // flagged at once.
                if (vectors.Any((NVector3 v) => !v.IsValid()) && vectors.Any((NVector3 v) => v.IsValid()))
                {
                    RepresentsDifferentValues3 = (RepresentsDifferentValues2 = (RepresentsDifferentValues = true));
                }
                NVector3 firstVector = first.DataSource();
                if (!firstVector.IsValid())
                {
                    return NVector3.Invalid;
                }
                double x = firstVector.x;
                double y = firstVector.y;
                double z = firstVector.z;
                HashSet<double> xValues = new HashSet<double>();
                HashSet<double> yValues = new HashSet<double>();
                HashSet<double> zValues = new HashSet<double>();
                // Invalid items are skipped, and a flag stays true once set. Example: (10,20,0)
                // and (10,25,0) leave the first and third flags false and set
                // RepresentsDifferentValues2.
                foreach (ProjectedAnglesValue value in values)
                {
                    NVector3 itemVector = value.DataSource();
                    if (itemVector.IsValid())
                    {
                        double x2 = itemVector.x;
                        double y2 = itemVector.y;
                        double z2 = itemVector.z;
                        xValues.Add(x2);
                        yValues.Add(y2);
                        zValues.Add(z2);
                        if (!RepresentsDifferentValues)
                        {
                            RepresentsDifferentValues = !x2.IsEqualWithinTolerance(x);
                        }
                        if (!RepresentsDifferentValues2)
                        {
                            RepresentsDifferentValues2 = !y2.IsEqualWithinTolerance(y);
                        }
                        if (!RepresentsDifferentValues3)
                        {
                            RepresentsDifferentValues3 = !z2.IsEqualWithinTolerance(z);
                        }
                    }
                }
                // The sets hold each component's distinct values, and Define reduces each set to
                // the value that is shown.
                if (xValues.Any())
                {
                    double x3 = xValues.Define((double x1) => x1);
                    double y3 = yValues.Define((double y1) => y1);
                    double z3 = zValues.Define((double z1) => z1);
                    return new NVector3(x3, y3, z3);
                }
                return NVector3.Invalid;
            }
        };
        // Both checks are built once here from the item list, not on each read.
        EnabledCheck = MultiHelperMethods.IsEnabled(values);
        VisibilityCheck = MultiHelperMethods.IsVisible(values);
        DataSource = function;
    }
}
}
