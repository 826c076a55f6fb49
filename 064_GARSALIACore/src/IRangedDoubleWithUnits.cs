namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged double action parameter in units.
    /// </summary>
    public interface IRangedDoubleWithUnits : IActionParamDoubleWithRange, IHaveUnits, IScalableParameter
    {
    }
}
