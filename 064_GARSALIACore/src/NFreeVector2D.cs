namespace GARSALIA.Core
{
    /// <summary>A 2D displacement or size (x = width, y = height), not tied to a position.</summary>
    public class NFreeVector2D
    {
        public double x;
        public double y;

        public NFreeVector2D() { }

        public NFreeVector2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }

        public override string ToString() => $"{x}, {y}";
    }
}
