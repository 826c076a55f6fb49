namespace GARSALIA.Core
{
    /// <summary>
    /// A point action parameter.
    /// </summary>
    public interface IActionParamNVector : IActionParameter<NVector3>, ITransformableParameter
    {
    }
}
