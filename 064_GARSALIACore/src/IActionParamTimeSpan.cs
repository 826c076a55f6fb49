namespace GARSALIA.Core
{
    /// <summary>
    /// A time span action parameter.
    /// </summary>
    public interface IActionParamTimeSpan : IActionParameter<TimeSpan>
    {
        TimeSpan defaultValue { get; }
    }
}
