namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for GD&amp;T checks with a print style Matmod.  A class derived from this object
    /// (GDTCheckFlatness, GDTCheckCircularity, GDTCheckCylindricity) will support the 'regular' and
    /// 'composite' style GD&amp;T callouts. <see cref="PerpendicularityRegularCheck"/> and <see cref="PerpendicularityCompositeCheck"/>
    /// </summary>
    public abstract class GDTCheckBasicTolWithMatMod : GDTCheckBasicTol
    {
        /// <summary>
        /// Gets/Sets the GDT MatMod (Maximum Material Modifier in GD&amp;T). See also <see cref="GDTMatMod"/>.
        /// </summary> 
        public GDTMatMod Mod { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GDTCheckBasicTolWithMatMod(): base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckBasicTolWithMatMod(GDTCheckBasicTolWithMatMod source) : base() { Set(source); }

        // ===================================================================================
        // GDTBase overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            // A non-matching source resets Mod to None instead of keeping the current value.
            base.Set(source, reuseMgr);
            GDTCheckBasicTolWithMatMod? valSrc = source as GDTCheckBasicTolWithMatMod;

            Mod = valSrc?.Mod ?? GDTMatMod.None;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {
            // Mod prints as its enum name.
            return base.ToString() + $", Mod: {Mod}";
        }

        /// <summary> See <see cref="GDTBase.Dump"/> </summary>
        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";
            // Logged after the base dump, at the same deeper indent level.
            logger(indent + $"Mod: {Mod}");
        }
    }
}
