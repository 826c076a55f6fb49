namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged double in percent.
    /// </summary>
    public interface IPercentageParamDoubleWithRange : IActionParamDoubleWithRange
    {
    }
}
