/*
 * Display property that shows only a label; its base always gets DisplayPropertyTooltip.None.
 */
namespace UI.BusinessLogic.DisplayProperties.Base
{
    public class LabelValue : DisplayProperty
    {
        public LabelValue(Func<string?> label) : base(label, DisplayPropertyTooltip.None)
        { }
    }
}
