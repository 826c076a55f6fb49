namespace GARSALIA.Core
{
    /// <summary>
    /// A tolerance with an upper limit: a value above <see cref="Upper"/> is out of tolerance.
    /// </summary>
    public interface IHighTolerance
    {
        double Upper { get; }
    }
}
