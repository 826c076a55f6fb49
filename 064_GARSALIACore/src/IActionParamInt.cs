namespace GARSALIA.Core
{
    /// <summary>
    /// An integer action parameter.
    /// </summary>
    public interface IActionParamInt : IActionParameter<int>
    {
        int defaultValue { get; }
    }
}
