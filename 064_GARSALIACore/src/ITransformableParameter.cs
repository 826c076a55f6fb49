namespace GARSALIA.Core
{
    /// <summary>
    /// A parameter whose points can be moved and rescaled.
    /// </summary>
    public interface ITransformableParameter
    {
        void TransformAndScale(Func<NVector3, NVector3> transformAndScale);
    }
}
