/*
 * Callout auto-arrange choices: off, along edges, or near the anchor.
 */
namespace UI.Interfaces.Graphics;

public enum CalloutAutoArrangeMode
{
    Off,
    AlongEdges,
    NearAnchor,
}
