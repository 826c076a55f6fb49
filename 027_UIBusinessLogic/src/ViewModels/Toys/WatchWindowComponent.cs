using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Components in a vector.
    /// </summary>
    public enum WatchWindowComponent
    {
        /// <summary>The X component.</summary>
        X,

        /// <summary>The Y component.</summary>
        Y,

        /// <summary>The Z component.</summary>
        Z,

        /// <summary>The Mag component.</summary>
        Mag,

        /// <summary>The R component.</summary>
        R,

        /// <summary>The Theta component.</summary>
        Theta
    }
}
