/*
 * Makes one text prop stand for several text props, showing "*" when their texts differ and
 * reusing the first source's ValidCheck.
 */
using UI.BusinessLogic.DispProps2.Abstract;
using UI.BusinessLogic.DispProps2.SingleSelect;

namespace UI.BusinessLogic.DispProps2.MultiSelect;

public class MultiTextProp : TextProp
{
    public MultiTextProp(IReadOnlyList<TextProp> sourceProps) : base(null, null)
    {
        SetUpDataPropForMulti(sourceProps, this);
        ValidCheck = sourceProps[0].ValidCheck;
    }
}
