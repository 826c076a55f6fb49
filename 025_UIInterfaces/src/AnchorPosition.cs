namespace UI.Interfaces
{
    /// <summary>
    /// A three by three grid read row by row, with Undefined last for no position.
    /// </summary>
    public enum AnchorPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        Center,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        Undefined,
        MiddleCenter,
        // The name the drawing panel gives no common position.
        Up = Undefined
    }
}
