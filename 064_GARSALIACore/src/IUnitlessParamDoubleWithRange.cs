namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged double without units.
    /// </summary>
    public interface IUnitlessParamDoubleWithRange : IActionParamDoubleWithRange
    {
    }
}
