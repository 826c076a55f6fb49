namespace GARSALIA.Core
{
    /// <summary>
    /// An integer action parameter with a range.
    /// </summary>
    public interface IActionParamIntWithRange : IActionParamInt
    {
        int MinRange { get; }
        int MaxRange { get; }
    }
}
