using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks that check circularity.  
    /// </summary>
    public class GDTCheckCircularity : GDTCheckBasicTol
    {
        /// <summary>
        /// Gets/Sets the CrossSectionCriteria. Used as the unbounded height from the interval
        /// to be evaluated (should be present when 'FIM' is the evaluation method.
        /// </summary>
        public double? CrossSectionCriteria { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckCircularity(): base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckCircularity(GDTCheckCircularity source) : base() { Set(source); }

        // ===================================================================================
        // GDTCheckBasicTol overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            // Non-circularity sources clear CrossSectionCriteria to null.
            base.Set(source, reuseMgr);
            GDTCheckCircularity? valSrc = source as GDTCheckCircularity;

            CrossSectionCriteria = valSrc?.CrossSectionCriteria;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {            
            // Prints "null" when unset so the field is always present.
            return base.ToString() + ", CrossSectionCriteria: " + (CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}");
        }

        /// <summary>
        /// See <see cref="GDTBase.Scale"/> 
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            // Base scales Tolerance and NonUniformTolerance; this adds the criterion.
            base.Scale(sLength, sAngle, reuseMgr);

            // Null stays null; otherwise multiplied by the length factor only.
            if (CrossSectionCriteria.HasValue) { CrossSectionCriteria = CrossSectionCriteria * sLength; }
        }

        /// <summary>
        /// See <see cref="GDTBase.Dump"/> .  Write output via the provided <paramref name="logger"/>.
        /// </summary> 
        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";

            // Logged at one level deeper than the base output.
            logger(indent + $"CrossSectionCriteria: " + (CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}"));
        }
    }
}
