using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    /// <summary>
    /// The quadrants offered for a circle from tangent lines, shown by their numerals.
    /// </summary>
    public static class QuadrantHelper
    {
        public static List<Quadrant> Options { get; } = EnumExtensionMethods.GetEnumValues<Quadrant>().ToList();

        public static string Namer(Quadrant quadrant) => quadrant.ToString();
    }
}
