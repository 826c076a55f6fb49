namespace GARSALIA.Core
{
    /// <summary>
    /// A fixed upper-limit tolerance, e.g. a new value handed to a set-tolerance command.
    /// </summary>
    public class HighTolerance : IHighTolerance
    {
        public HighTolerance(double upper)
        {
            Upper = upper;
        }

        public double Upper { get; }

        public override bool Equals(object obj) => obj is HighTolerance h && h.GetType() == GetType() && h.Upper.Equals(Upper);

        public override int GetHashCode() => Upper.GetHashCode();

        public override string ToString() => Upper.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
