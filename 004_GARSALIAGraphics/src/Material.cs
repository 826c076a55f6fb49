namespace GARSALIA.Graphics;

/// <summary>
/// The surface material a graphics provider shades its solid entities with, as handed out by
/// <see cref="IGraphicsProvider.GetMaterial"/>; the provider owns it, callers only hold it.
/// </summary>
public sealed class Material
{
}
