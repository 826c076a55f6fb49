namespace GARSALIA.Core
{
    /// <summary>
    /// A set of poly-line scans.
    /// </summary>
    public interface IPolyLinesCollectionParameter : IScanInstructionSet, IScalableParameter, ITransformableParameter
    {
        List<IScanLinesParameter> polyLinesCol { get; set; }
    }
}
