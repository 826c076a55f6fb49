namespace GARSALIA.Graphics;

/// <summary>
/// Wraps an entity's user data so picking code can tell a shape drawn for a secondary part of an
/// object (such as a subtractive perimeter's edges) from the object's own shapes, which carry the
/// user data unwrapped.
/// </summary>
public class ShapeWithUserData
{
    public ShapeWithUserData(object userData, bool isSubtractive)
    {
        UserData = userData;
        IsSubtractive = isSubtractive;
    }

    /// <summary>The data the shape stands for, as an unwrapped entity would carry it.</summary>
    public object UserData { get; }

    public bool IsSubtractive { get; }
}
