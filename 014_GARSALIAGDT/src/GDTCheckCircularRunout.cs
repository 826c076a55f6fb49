using GARSALIA.Core;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks that check circular runout.  
    /// </summary>
    public class GDTCheckCircularRunout : GDTCheckBasicTol
    {
        /// <summary>
        /// Gets/Sets the CrossSectionCriteria. Used as the unbounded height from the interval
        /// to be evaluated (should be present when 'FIM' is the evaluation method.
        /// </summary>
        public double? CrossSectionCriteria { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckCircularRunout() : base(){}

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckCircularRunout(GDTCheckCircularRunout source) : base() { Set(source); }

        // ===================================================================================
        // GDTCheckBasicTol overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            // A source of another type clears CrossSectionCriteria to null.
            base.Set(source, reuseMgr);
            GDTCheckCircularRunout? valSrc = source as GDTCheckCircularRunout;

            CrossSectionCriteria = valSrc?.CrossSectionCriteria;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {            
            // Null is printed literally as "null" so the field always appears in the string.
            return base.ToString() + ", CrossSectionCriteria: " + (CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}");
        }

        /// <summary>
        /// See <see cref="GDTBase.Scale"/>. 
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            // Tolerance scaling happens in the base; only the optional length criterion is added
            // here.
            base.Scale(sLength, sAngle, reuseMgr);

            // Length-valued: multiplied by sLength; sAngle does not affect it. Example: 2.0 with
            // 25.4 gives 50.8.
            if (CrossSectionCriteria.HasValue) { CrossSectionCriteria = CrossSectionCriteria * sLength; }
        }

        /// <summary>
        /// See <see cref="GDTBase.Dump"/>.  Write output via the provided <paramref name="logger"/>.
        /// </summary> 
        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";

            // Always logs the field, writing "null" when unset.
            logger(indent + $"CrossSectionCriteria: " + (CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}"));
        }
    }
}
