using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks that check basic dimensions like the angle and the dimension.
    /// </summary>
    public abstract class GDTCheckDimension : GDTCheck
    {
        /// <summary>
        /// The tolerance associated with the GD&amp;T check.
        /// </summary>
        public GDTDimensionTol? Tolerance { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckDimension(): base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckDimension(GDTCheckDimension source) : base() { Set(source); }

        // ===================================================================================
        // GDTBase overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
        {
            // Tolerance is copied with MakeCopy rather than shared, so scaling the copy leaves the
            // source untouched.
            base.Set(source, reuseMgr);
            GDTCheckDimension? valSrc = source as GDTCheckDimension;

            // A null or non-dimension source leaves Tolerance null.
            Tolerance = valSrc?.Tolerance?.MakeCopy();
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {            
            // A null tolerance contributes an empty string after the label.
            return base.ToString() + ", Tolerance: " + Tolerance?.ToString();
        }


        /// <summary> See <see cref="GDTBase.Dump"/> .  Writes output via the provided <paramref name="logger"/>. </summary>
        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";                 
            // Nothing is logged when Tolerance is null.
            Tolerance?.Dump(indent, logger);
        }    
    }
}
