/*
 * Makes one checkbox prop stand for several bool props, showing null when their values differ and
 * sending an edit to every source target in one command.
 */
using UI.BusinessLogic.DispProps2.Abstract;
using UI.BusinessLogic.DispProps2.SingleSelect;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DispProps2.MultiSelect;

public class MultiBoolProp : BoolProp
{
    public MultiBoolProp(IReadOnlyList<BoolProp> sourceProps) : base(null, null)
    {
        SetUpDataPropForMulti(sourceProps, this);
    }

    protected override ICommandBase GetCommand(bool value)
    {
        return OnUserChanged(value, (List<object>)Target());
    }
}
