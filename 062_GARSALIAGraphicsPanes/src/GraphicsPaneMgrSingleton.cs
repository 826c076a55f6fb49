/*
 * Holds shared declarations: a camera-change callback type, an internal reason flag and
 * update-level constants.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Graphics;

namespace GARSALIA.GraphicsPanes
{
    public delegate void CameraChangedHandler();

    internal enum GetGraphicsForObjectsReason
    {
        None,
        Autoscale
    }

    public static class GraphicsPaneUpdateLevels
    {
        public const int UPDATELEVEL_MIN = 0;
        public const int UPDATELEVEL_MAX = 100;
        /// <summary>
        /// Outside the 0 to 100 range, so it never equals a real level.
        /// </summary>
        public const int UPDATELEVEL_NOT_SPECIFIED = 999;
    }
}
