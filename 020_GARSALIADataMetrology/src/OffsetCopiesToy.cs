using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public class OffsetCopies
    {
        public OffsetCopies()
        {
            
        }


    }
    /// <summary>
    /// Settings for making a number of offset copies of OriginToy along a chosen plane direction at
    /// a fixed spacing.
    /// </summary>
    public class OffsetCopySettings
    {
        public PhysicalToy OriginToy { get; set; }

        public int NumberOfCopies { get; set; }

        public NTransform StartingTransform { get; set; }

        public double StartingOffset { get; set; }

        public PlaneDirection SelectedDirection { get; set; }

        public double OffsetSpacing { get; set; }

        public bool ReverseTransform { get; set; }

        public OffsetCopySettings()
        {
        }
    }
}
