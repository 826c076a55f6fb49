/*
 * Defines a placeholder physical toy. It is invalid when made from scratch, can copy another
 * physical toy through Set, and reports one shared static transform that its setter ignores.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("UnknownToy", 0)]
    public class UnknownToy : PhysicalToy
    {
        #region Members

        /// <summary>
        /// One instance shared by all UnknownToy objects and never replaced, because the Transform
        /// setter discards assigned values.
        /// </summary>
        private static readonly NTransform _tranny = new NTransform();

        #endregion

        #region Construction and Serialization

        protected UnknownToy(BlurSerializer s)
            : base(s)
        {
        }

        #endregion
        
        public override string DescriptiveName
        {
            get
            {
                return Strings.Unknown;
            }
        }

        public UnknownToy() : base()
        {
            this.Valid = false;
        }

        /// <summary>
        /// State, including validity, comes only from what Set copies from the source.
        /// </summary>
        public UnknownToy(PhysicalToy source)
        {
            this.Set(source);
        }

        public override NTransform Transform { get { return _tranny; } set { } }
    }
}
