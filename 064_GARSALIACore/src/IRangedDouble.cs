namespace GARSALIA.Core
{
    /// <summary>
    /// A double with a default and a range, all rescaled together.
    /// </summary>
    public interface IRangedDouble : IRangedValue<double>
    {
        void Scale(Func<double, double> convert);
    }
}
