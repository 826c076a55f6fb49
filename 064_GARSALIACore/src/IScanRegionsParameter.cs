namespace GARSALIA.Core
{
    /// <summary>
    /// A set of scan areas.
    /// </summary>
    public interface IScanRegionsParameter : IScanInstructionSet, IScalableParameter, ITransformableParameter
    {
        List<IScanAreaParameter> regions { get; set; }
    }
}
