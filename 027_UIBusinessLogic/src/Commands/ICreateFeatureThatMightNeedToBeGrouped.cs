using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// The thing about creating group features is we need to be awake before the Baselines or Active things are awake/alive. Lacking the ability to guarantee this at the Applet Layer,
/// this interface is the Command Layer fallback for that. 
/// </summary>
public interface ICreateFeatureThatMightNeedToBeGrouped
{
    /// <summary>
    /// Tells the command layer which group node the created feature belongs in.
    /// </summary>
    public GroupNodeName GroupType { get; }
}
