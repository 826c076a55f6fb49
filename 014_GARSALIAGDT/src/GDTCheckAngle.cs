using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Class GDTCheckAngle.  This class is the GDT check for the GDT callout for the angle. 
    /// </summary>
    public class GDTCheckAngle : GDTCheckDimension
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GDTCheckAngle() : base() { }
    }
}
