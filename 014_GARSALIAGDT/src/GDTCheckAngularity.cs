using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks that check angluarility.  This class can be used to model the <see cref="AngularityCheck"/> class and
    /// or the 'surface profile' part of <see cref="AngularityCompositeCheck"/>
    /// </summary>
    public class GDTCheckAngularity : GDTCheckOrientation
    {
        /// <summary>
        /// Gets/Sets NominalAngleOverrideInDegrees.  This is used by the Angularity Composite GD&amp;T check by overriding the default angle
        /// to be relative to perpendicular (i.e. the surface profile in the composite callout).
        /// </summary>
        public double NominalAngleOverrideInDegrees { get; set; } = double.NaN; // NaN is the marker for NaN uninitialized.

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckAngularity(): base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckAngularity(GDTCheckAngularity source) : base() { Set(source); }        
    }
}
