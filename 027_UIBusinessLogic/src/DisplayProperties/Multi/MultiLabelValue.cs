/*
 * Label display property that stands for several LabelValue items at once. The first item supplies
 * the label, and the enabled and visible checks are built from the whole set.
 */
using UI.BusinessLogic.DisplayProperties.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties.Multi
{
    public class MultiLabelValue : LabelValue, IMultiValue
    {
        public MultiLabelValue(IFacade facdade, IEnumerable<LabelValue> valuesIn, IEnumerable<object?> data, Func<IMultiPanel?> panel
            ) : base(() => valuesIn.FirstOrDefault()?.Label)
        {
            // A list input is reused as it is; any other sequence is copied once, so it is not
            // enumerated again.
            var vals = valuesIn as IList<LabelValue> ?? valuesIn.ToList();
            // First() throws on an empty input, so callers must pass at least one value.
            var first = vals.First();

            // This replaces the label function set through the base constructor, so the label now
            // comes from the first item captured here.
            _labelFunc = () => first.Label;

            Panel = panel;

            EnabledCheck = MultiHelperMethods.IsEnabled(vals);
            VisibilityCheck = MultiHelperMethods.IsVisible(vals);
        }

        public Func<IMultiPanel?> Panel { get; }
    }
}
