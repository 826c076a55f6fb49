using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties
{
/// <summary>
/// Combines projected-angle vectors from several items for display, with a per-component flag for
/// values that differ.
/// </summary>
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
                // All three flags are reset on every read so they reflect only the current item
                // values.
                RepresentsDifferentValues3 = (RepresentsDifferentValues2 = (RepresentsDifferentValues = false));
                IEnumerable<NVector3> enumerable = values.Select((ProjectedAnglesValue v) => v.DataSource());
                // Mixed valid and invalid vectors mark every component as differing, regardless of
                // agreement among the valid ones.
                if (enumerable.Any((NVector3 v) => !v.IsValid()) && enumerable.Any((NVector3 v) => v.IsValid()))
                {
                    RepresentsDifferentValues3 = (RepresentsDifferentValues2 = (RepresentsDifferentValues = true));
                }
                NVector3 nVector = first.DataSource();
                // An invalid first vector makes the combined value invalid, even when other items
                // hold valid vectors.
                if (!nVector.IsValid())
                {
                    return NVector3.Invalid;
                }
                double x = nVector.x;
                double y = nVector.y;
                double z = nVector.z;
                HashSet<double> hashSet = new HashSet<double>();
                HashSet<double> hashSet2 = new HashSet<double>();
                HashSet<double> hashSet3 = new HashSet<double>();
                foreach (ProjectedAnglesValue value in values)
                {
                    NVector3 nVector2 = value.DataSource();
                    if (nVector2.IsValid())
                    {
                        double x2 = nVector2.x;
                        double y2 = nVector2.y;
                        double z2 = nVector2.z;
                        hashSet.Add(x2);
                        hashSet2.Add(y2);
                        hashSet3.Add(z2);
                        // Once a component is flagged as differing it stays flagged for the rest
                        // of the loop; each item is compared within tolerance to the first vector.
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
                // The sets fill together, so a non-empty X set means at least one valid vector was
                // seen.
                if (hashSet.Any())
                {
                    double x3 = hashSet.Define((double x1) => x1);
                    double y3 = hashSet2.Define((double y1) => y1);
                    double z3 = hashSet3.Define((double z1) => z1);
                    return new NVector3(x3, y3, z3);
                }
                return NVector3.Invalid;
            }
        };
        EnabledCheck = MultiHelperMethods.IsEnabled(values);
        VisibilityCheck = MultiHelperMethods.IsVisible(values);
        DataSource = function;
    }
}
}
