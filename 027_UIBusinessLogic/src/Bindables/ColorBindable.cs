/*
 * Pairs a colour value with a flag for using an empty colour, both passed in by the caller. They
 * are exposed as read-only properties with the same intersectable Property mapping and order.
 */
using System.Drawing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Bindables
{
    public class ColorBindable : RefreshableVmBase
    {
        public ColorBindable(ColorValue colorValue, BoolValue useEmptyColorValue)
        {
            UseEmptyColor = useEmptyColorValue;
            Color = colorValue;
        }

        [Property(Mapping.Group.None, true, 1000, null, Order = 10, Intersectable = true)]
        public BoolValue UseEmptyColor { get; }

        [Property(Mapping.Group.None, true, 1000, null, Order = 10, Intersectable = true)]
        public ColorValue Color { get; }
    }
}
