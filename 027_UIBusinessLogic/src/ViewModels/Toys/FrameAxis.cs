using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Axes to use when creating a frame, based on a location marker.
    /// </summary>
    public enum FrameAxis
    {
        /// <summary>Use the primary axis of the location marker.</summary>
        Primary,

        /// <summary>Use the secondary axis of the location marker.</summary>
        Secondary
    }
}
