namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks that check basic dimensions like length and diameter. 
    /// </summary>
    public abstract class GDTCheckDimensionLengthUnits : GDTCheckDimension
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckDimensionLengthUnits() : base(){}

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckDimensionLengthUnits(GDTCheckDimensionLengthUnits source) : base() { Set(source); }

        // ===================================================================================
        // GDTCheckDimension overrides

        /// <summary>
        /// See <see cref="GDTBase.Scale"/>. 
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
        {
            // Only length-based dimensions scale their tolerance by sLength; angle checks deriving
            // from GDTCheckDimension do not get this scaling.
            base.Scale(sLength, sAngle, reuseMgr);
            // Null tolerance is skipped.
            Tolerance?.Scale(sLength);
        }
    }
}
