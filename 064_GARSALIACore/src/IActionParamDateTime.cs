namespace GARSALIA.Core
{
    /// <summary>
    /// A date and time action parameter.
    /// </summary>
    public interface IActionParamDateTime : IActionParameter<DateTime>
    {
    }
}
