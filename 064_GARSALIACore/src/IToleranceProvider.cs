namespace GARSALIA.Core
{
    /// <summary>
    /// Gives a tolerance of kind <typeparamref name="TTolerance"/>; covariant, so a deviation
    /// provider also serves callers that ask for a plain deviation.
    /// </summary>
    public interface IToleranceProvider<out TTolerance>
    {
        TTolerance GetTolerance();
    }
}
