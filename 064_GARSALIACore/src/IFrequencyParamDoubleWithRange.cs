namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged double in hertz.
    /// </summary>
    public interface IFrequencyParamDoubleWithRange : IActionParamDoubleWithRange
    {
    }
}
