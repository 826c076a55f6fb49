namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for composite classes that check multiple tiers.  The Composite GD&amp;T callout
    /// is comprised from a main/upper callout tier (<see cref="GDTCheckBasicTol.Tolerance" />) and one or more 'lower tier' callouts (<see cref="ToleranceLowerTiers"/>). This
    /// callout is normally used to provide better communication for the location tolerances in
    /// cases like <see cref="CircularPatternLocationCompositeTolerance"/>.  Each lower tier has a tolerance value that is accompanied with
    /// a set of bool flags to specify if datums (<see cref="GDTDatum"/>) are to be applied, or not.
    /// </summary>
    public abstract class GDTCheckComposite : GDTCheckBasicTol
    {
        /// <summary>
        /// Gets/Sets the list of Tolerances for the lower tiers of the <see cref="GDTCheckComposite"/>.
        /// </summary>
        public List<double> ToleranceLowerTiers { get; set; }

        /// <summary>
        /// Gets/Sets the list of flags for the lower tiers in the <see cref="GDTCheckComposite"/>, for specifying Primary datum application.  
        /// Aligned to the tiers specified by <see cref="ToleranceLowerTiers"/>.
        /// </summary>
        public List<bool> PrimaryDatumsLowerTiers { get; set; }

        /// <summary>
        /// Gets/Sets the list of flags for the lower tiers in the <see cref="GDTCheckComposite"/>, for specifying Secondary datum application. 
        /// Aligned to the tiers specified by <see cref="ToleranceLowerTiers"/>.
        /// </summary>
        public List<bool> SecondaryDatumsLowerTiers { get; set; }

        /// <summary>
        /// Gets/Sets the list of flags for the lower tiers in the <see cref="GDTCheckComposite"/>, for specifying Ternary datum application.  
        /// Aligned to the tiers specified by <see cref="ToleranceLowerTiers"/>.
        /// </summary>
        public List<bool> TertiaryDatumsLowerTiers { get; set; }   

        /// <summary>
        /// Add a lower tier with a zero tolerance and no datums applied to the <see cref="GDTCheckComposite"/>
        /// </summary>
        public virtual void AddLowerTier()
        {
            // The four lists are parallel by index; every tier must add to all four together or
            // later indexing in ToString, Scale and Dump goes out of step or out of range.
            ToleranceLowerTiers.Add(0);
            PrimaryDatumsLowerTiers.Add(false);
            SecondaryDatumsLowerTiers.Add(false);
            TertiaryDatumsLowerTiers.Add(false);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckComposite() : base()
        {
            // Lists start empty, meaning no lower tiers; the copy constructor instead gets its
            // lists from Set.
            ToleranceLowerTiers = new List<double>();
            PrimaryDatumsLowerTiers = new List<bool>();
            SecondaryDatumsLowerTiers = new List<bool>();
            TertiaryDatumsLowerTiers = new List<bool>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckComposite(GDTCheckComposite source) : base() { Set(source); }

        // ===================================================================================
        // GDTBase overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            GDTCheckComposite? valSrc = source as GDTCheckComposite;
            
            // ToList makes independent copies so editing one check's tiers does not change the
            // source; a non-composite source leaves these null despite the non-null declaration.
            ToleranceLowerTiers = valSrc?.ToleranceLowerTiers?.ToList()!;
            PrimaryDatumsLowerTiers = valSrc?.PrimaryDatumsLowerTiers?.ToList()!;
            SecondaryDatumsLowerTiers = valSrc?.SecondaryDatumsLowerTiers?.ToList()!;
            TertiaryDatumsLowerTiers = valSrc?.TertiaryDatumsLowerTiers?.ToList()!;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {
            string retVal = base.ToString();
            string formatStr = DoubleFormatString;
            // The loop count comes from ToleranceLowerTiers only; the flag lists are assumed at
            // least as long, otherwise indexing throws.
            for (int i = 0; i < (ToleranceLowerTiers?.Count ?? 0); i++)
            {
                retVal = retVal +
                    $", ToleranceLowerTier: {ToleranceLowerTiers![i].ToString(formatStr)}" +
                    $", PrimaryDatums: {PrimaryDatumsLowerTiers![i]}" +
                    $", SecondaryDatums: {SecondaryDatumsLowerTiers![i]}" +
                    $", TertiaryDatums: {TertiaryDatumsLowerTiers![i]}";
            }
            return retVal;
        }

        /// <summary>
        /// See <see cref="GDTBase.Scale"/>
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);

            // Only tier tolerances are length-scaled; datum flags are unitless. Example: tiers 0.2
            // and 0.05 with sLength 10 become 2 and 0.5.
            for (int i = 0; i < (ToleranceLowerTiers?.Count ?? 0); i++)
            {
                ToleranceLowerTiers![i] *= sLength;
            }
        }

        /// <summary>
        /// See <see cref="GDTBase.Dump"/> 
        /// </summary>
        public override void Dump(string indent, LogMethod logger)
        {
            string formatStr = DoubleFormatString;
            base.Dump(indent, logger);
            indent += "   ";
            // The header is logged even with zero tiers.
            logger(indent + "Lower Tier:");
            // Tier details go two levels deeper than the base dump.
            indent += "   ";
            for (int i = 0; i < (ToleranceLowerTiers?.Count ?? 0); i++)
            {
                logger(indent + "Tolerance Lower Tier: " + ToleranceLowerTiers![i].ToString(formatStr));
                logger(indent + "PrimaryDatums: " + PrimaryDatumsLowerTiers![i].ToString());
                logger(indent + "SecondaryDatums: " + SecondaryDatumsLowerTiers![i].ToString());
                logger(indent + "TertiaryDatums: " + TertiaryDatumsLowerTiers![i].ToString());
            }
        }
    }
}
