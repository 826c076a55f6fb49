using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// The two colours of a colour stop: the colour of the region just above its value and just below it.
    /// </summary>
    public interface IStopColor
    {
        Color Above { get; set; }
        Color Below { get; set; }
    }
}
