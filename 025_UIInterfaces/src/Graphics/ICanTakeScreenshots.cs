/*
 * Lets a view hand back an image of what it currently shows.
 */
using System.Drawing;

namespace UI.Interfaces.Graphics;

public interface ICanTakeScreenshots
{
    Image TakeScreenshot();
}
