using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Provides an easy way to store and attach IRtbCustomField implementing toys to or
    /// from a measurable.
    /// </summary>
    [Blur("DataFieldsToy", 0)]
    public class DataFieldsToy : MetrologyBuildingToy, IUpdateWhenWalked
    {
        /// <summary>
        /// Holds no state of its own; the custom field toys live as its children.
        /// </summary>
        public DataFieldsToy() : base() { }

        protected DataFieldsToy(BlurSerializer s) : base(s) { }
    }
}
