using GARSALIA.Core;

namespace UI.BusinessLogic.Helpers
{
    public static class ViewHelper
    {
        /// <summary>
        /// Maps window coordinates in (-1, 1) to pixels with the y axis flipped; for width 800 and
        /// height 600, (0.5, 0.5) gives (600, 150).
        /// </summary>
        public static NVector2D ConvertWindowPosToViewCoordinates(GARSALIA.Graphics.WindowPos windowPos, double width,
                                                                  double height)
        {
            // Convert windowPos.x in the range (-1, 1) to a double that is in the range (0, Width)
            // ie: -1 --> 0, 0 --> Width / 2, 1 --> Width
            var x = width * (windowPos.x + 1) / 2;

            // Convert windowPos.y in the range (-1, 1) to a double that is in the range (0, height)
            // ie: -1 --> Height, 0 --> Height / 2, 1 --> 0
            var y = -height * (windowPos.y - 1) / 2;

            // Create a point from the x and y coordinates.
            var result = new NVector2D(x, y);

            return result;
        }
    }
}
