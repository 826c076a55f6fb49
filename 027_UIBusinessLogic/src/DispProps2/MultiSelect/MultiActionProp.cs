/*
 * Combines several action props into one. It takes shared display settings and the activation
 * handler from the first source, shows the common content or "*" when contents differ, and
 * activates all targets at once.
 */
using UI.BusinessLogic.DispProps2.Abstract;
using UI.BusinessLogic.DispProps2.SingleSelect;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DispProps2.MultiSelect;

public class MultiActionProp : ActionProp
{
    /// <summary>
    /// The null target is replaced by SetUpDisplayPropForMulti on the next line.
    /// </summary>
    public MultiActionProp(IReadOnlyList<ActionProp> sourceProps) : base(null)
    {
        SetUpDisplayPropForMulti(sourceProps, this);
        var firstProp = sourceProps.First();
        OnUserActivated = firstProp.OnUserActivated;
        Content = () =>
        {
            var content = sourceProps[0].Content();
            var representsDifferentValues = false;
            for (var i = 1; i < sourceProps.Count; i++)
            {
                var sourceProperty = sourceProps[i];
                if (!sourceProperty.Content().Equals(content))
                {
                    representsDifferentValues = true;
                    break;
                }
            }

            if (!representsDifferentValues)
            {
                return content;
            }

            return "*";
        };
    }

    protected override ICommandBase GetCommand()
    {
        // The cast holds because SetUpDisplayPropForMulti sets Target to return a List<object>.
        return OnUserActivated((List<object>)Target());
    }
}
