namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks with a basic tolerance.  This class can also support Non-uniform tolerance
    /// if/when SetNonUniformTolerance() is utilized.   There is no "basic tolerance" in GD&amp;T.  Once a tolerance
    /// has 'modifiers' then it is no longer basic. In that context basic == 'just a tolerance' == no modifiers,
    /// (e.g. no matmod modifiers, etc).
    /// </summary>
    public abstract class GDTCheckBasicTol : GDTCheck, IHaveGDTIndicators, ICombinationSpecificationElement
    {
        /// <summary>
        /// Tolerance value for the GDT check.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Non-uniform tolerance value for supporting ASME 14.5 'NON-UNIFORM' annotation
        /// </summary>
        public double? NonUniformTolerance { get; set; }

        /// <summary>
        /// List of associated toleranced feature symbols.
        /// </summary>
        public IList<AssociatedTolerancedFeatureSymbol>? AssociatedTolerancedFeatures { get; set; }

        /// <summary>
        /// List of GD&amp;T combination specification elements. Used to associate two gdt checks with one another. It can only
        /// be set programmatically.  It can not be set as part of the deserialization process
        /// </summary>
        public IList<ISOCombinationSpecification.Element>? CombinationElements { get; set; }

        /// <summary>
        /// Gets the AvailableGDTIndicators. See <see cref="IHaveGDTIndicators"/>.
        /// </summary>
        public List<GDTIndicator>? Indicators { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckBasicTol() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckBasicTol(GDTCheckBasicTol source) : base() { Set(source); }

        // ===================================================================================
        // GDTBase overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            // Base state is set first; fields below fall back to defaults when source is not a
            // GDTCheckBasicTol.
            base.Set(source, reuseMgr);
            GDTCheckBasicTol? valSrc = source as GDTCheckBasicTol;

            Tolerance = valSrc?.Tolerance ?? 0.0;
            NonUniformTolerance = valSrc?.NonUniformTolerance;
            // These three lists are assigned by reference, so the copy and the source share and
            // can mutate the same list instances.
            AssociatedTolerancedFeatures = valSrc?.AssociatedTolerancedFeatures;
            CombinationElements = valSrc?.CombinationElements;
            Indicators = valSrc?.Indicators;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {
            string formatStr = DoubleFormatString;
            // Tolerance uses DoubleFormatString but NonUniformTolerance below uses default
            // formatting.
            string retVal = base.ToString() + $", Tolerance: {Tolerance.ToString(formatStr)}";
            if (NonUniformTolerance.HasValue)
            {
                retVal += $", NonUniformTolerance: {NonUniformTolerance}";
            }
            if (AssociatedTolerancedFeatures != null)
            {
                retVal += $", {AssociatedTolerancedFeatureSymbols.ToString(AssociatedTolerancedFeatures)}";
            }
            if (CombinationElements != null)
            {
                retVal += $", {ISOCombinationSpecification.ToString(CombinationElements)}";
            }
            if (Indicators != null)
            {
                retVal += $", {GDTIndicator.ToString(Indicators)}";
            }

            return retVal;
        }

        /// <summary>
        /// See <see cref="GDTBase.Scale"/> 
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            // Only lengths scale here; sAngle is left to the base. Example: Tolerance 0.5 with
            // sLength 25.4 becomes 12.7.
            Tolerance *= sLength;

            // A null non-uniform tolerance stays null rather than becoming zero.
            if (NonUniformTolerance.HasValue)
            {
                NonUniformTolerance = NonUniformTolerance * sLength;
            }
        }

        /// <summary>
        /// See <see cref="GDTBase.Dump"/> .  Writes output via the provided <paramref name="logger"/>.
        /// </summary> 
        public override void Dump(string indent, LogMethod logger)
        {
            string formatStr = DoubleFormatString;
            base.Dump(indent, logger);
            // Own fields are indented one level (three spaces) deeper than the base dump.
            indent += "   ";

            logger(indent + $"Tolerance: {Tolerance.ToString(formatStr)}");
            if (NonUniformTolerance.HasValue)
            {
                logger(indent + $"NonUniformTolerance: {NonUniformTolerance}");
            }
            // These helpers log nothing for null or empty lists.
            AssociatedTolerancedFeatureSymbols.Dump(AssociatedTolerancedFeatures, indent, logger);
            ISOCombinationSpecification.Dump(CombinationElements, indent, logger);
            GDTIndicator.Dump(Indicators, indent, logger);
        }
    }
}
