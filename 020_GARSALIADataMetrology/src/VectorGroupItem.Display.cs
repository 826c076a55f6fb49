using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public partial class VectorGroupItem
    {
        /// <summary>Colour the vector is drawn in (not saved).</summary>
        public Color Color { get; set; }

        /// <summary>Where the vector starts: another name for <see cref="Origin"/>.</summary>
        public NVector3 BasePoint
        {
            get => Origin;
            set => Origin = value;
        }

        /// <summary>Where the drawn vector starts: another name for <see cref="Origin"/>.</summary>
        public NVector3 StartPosition => Origin;

        /// <summary>Where the vector ends: its origin plus its delta.</summary>
        public NVector3 GetEndPoint() => Origin + Delta;

        /// <summary>The same vector drawn backwards, from its tip to its origin.</summary>
        public VectorGroupItem Opposite => new VectorGroupItem(this) { Origin = Origin + Delta, Delta = Delta * -1, IsDeltaPositive = !IsDeltaPositive };

        /// <summary>The vector drawn from <see cref="BasePoint"/>: another name for <see cref="Delta"/>.</summary>
        public NVector3 Point
        {
            get => Delta;
            set => Delta = value;
        }
    }
}
