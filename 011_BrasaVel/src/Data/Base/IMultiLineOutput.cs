namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Marks script data whose Python form takes several lines (declarations before the use), so the
    /// recorder writes it out before the command that uses it.
    /// </summary>
    public interface IMultiLineOutput
    {
    }
}
