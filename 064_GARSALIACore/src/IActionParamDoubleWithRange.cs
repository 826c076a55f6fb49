namespace GARSALIA.Core
{
    /// <summary>
    /// A double action parameter with a range.
    /// </summary>
    public interface IActionParamDoubleWithRange : IActionParameter<double>, IRangedDouble
    {
    }
}
