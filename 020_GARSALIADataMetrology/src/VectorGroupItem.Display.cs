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

        /// <summary>The vector drawn from <see cref="BasePoint"/>: another name for <see cref="Delta"/>.</summary>
        public NVector3 Point
        {
            get => Delta;
            set => Delta = value;
        }
    }
}
